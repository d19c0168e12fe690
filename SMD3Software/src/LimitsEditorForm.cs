using System;
using System.Drawing;
using System.Windows.Forms;
using Valberio.Equipment.SMD3_1;
using Valberio.Extensions;

namespace SMD3_Software
{
    /// <summary>
    /// Dialog of LimitsEditor: enable, polarity (by its label) and tag of one limit switch.
    /// </summary>
    public class LimitsEditorForm : Form
    {
        public CheckBox chkEnable;
        public ComboBox cmbPolarity;
        public TextBox txtTag;

        public LimitsEditorForm()
        {
            chkEnable = new CheckBox() { Text = "Enable", Location = new Point(12, 12), AutoSize = true };
            cmbPolarity = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(90, 40), Width = 150 };
            txtTag = new TextBox() { Location = new Point(90, 70), Width = 150 };
            foreach (Polarity p in Enum.GetValues(typeof(Polarity)))
            {
                cmbPolarity.Items.Add(p.GetDescription());
            }
            cmbPolarity.SelectedIndex = 0;

            Controls.Add(chkEnable);
            Controls.Add(new Label() { Text = "Polarity", Location = new Point(12, 43), AutoSize = true });
            Controls.Add(cmbPolarity);
            Controls.Add(new Label() { Text = "Tag", Location = new Point(12, 73), AutoSize = true });
            Controls.Add(txtTag);
            AddOkCancel(this, 110);
            Text = "Limit";
        }

        /// <summary>
        /// "enable, polarity, tag" with the polarity's member name, as the model parses it. Spaces
        /// and commas are left out of the tag. A part that does not parse keeps its default.
        /// </summary>
        public string Value
        {
            get
            {
                string tag = txtTag.Text.Replace(",", "").Replace(" ", "");
                return chkEnable.Checked.ToString() + ", " + ((Polarity)cmbPolarity.SelectedIndex).ToString() + ", " + tag;
            }
            set
            {
                string[] parts = (value ?? "").Split(',');
                bool enable;
                chkEnable.Checked = bool.TryParse(parts[0].Trim(), out enable) && enable;
                Polarity polarity = Polarity.ActiveHigh;
                if (parts.Length > 1)
                {
                    Enum.TryParse(parts[1].Trim(), true, out polarity);
                }
                cmbPolarity.SelectedIndex = (int)polarity;
                txtTag.Text = parts.Length > 2 ? parts[2].Trim() : "";
            }
        }

        /// <summary>
        /// OK and Cancel buttons at this height, as accept and cancel buttons of a fixed dialog.
        /// </summary>
        internal static void AddOkCancel(Form form, int top)
        {
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(84, top), Width = 75 };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(165, top), Width = 75 };
            form.Controls.Add(ok);
            form.Controls.Add(cancel);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.ClientSize = new Size(252, top + 35);
            form.FormBorderStyle = FormBorderStyle.FixedDialog;
            form.MaximizeBox = false;
            form.MinimizeBox = false;
            form.ShowInTaskbar = false;
            form.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
