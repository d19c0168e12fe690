using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Valberio.Equipment.SMD3_1;
using Valberio.Extensions;

namespace SMD3_Software
{
    /// <summary>
    /// Shows an enum property by the [Description] labels of its members (e.g. "USB remote control")
    /// and reads those labels back; a member name is accepted too.
    /// </summary>
    public class EnumConvMode : EnumConverter
    {
        public EnumConvMode(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum)
            {
                return ((Enum)value).GetDescription() ?? value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (Enum item in Enum.GetValues(EnumType))
                {
                    if (string.Equals(item.GetDescription(), text.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Offers the serial port names of this computer as a drop-down; another name may be typed.
    /// </summary>
    public class StringPortListConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(SerialPort.GetPortNames().Distinct().OrderBy(p => p).ToArray());
        }
    }

    /// <summary>
    /// Offers the usual baud rates as a drop-down; another rate may be typed.
    /// </summary>
    public class IntBaudListConverter : Int32Converter
    {
        private static readonly int[] Rates = { 9600, 19200, 38400, 57600, 115200 };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Rates);
        }
    }

    /// <summary>
    /// Edits a limit switch given as "enable, polarity, tag" (the format of SMD3model.limitPositive
    /// and limitNegative) in a small dialog.
    /// </summary>
    public class LimitsEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService == null)
            {
                return value;
            }
            using (LimitsEditorForm form = new LimitsEditorForm())
            {
                form.Value = value as string;
                if (context?.PropertyDescriptor != null)
                {
                    form.Text = context.PropertyDescriptor.DisplayName;
                }
                if (editorService.ShowDialog(form) == DialogResult.OK)
                {
                    return form.Value;
                }
            }
            return value;
        }
    }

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

    /// <summary>
    /// Edits the full step transition in a dialog that also shows the upper threshold the device
    /// derives from it (see SMD3model.microstepTransition_UpperThreshold).
    /// </summary>
    public class FullStepThreshold : UITypeEditor
    {
        /// <summary>
        /// The device's upper threshold for a transition frequency, computed as
        /// SMD3model.microstepTransition_UpperThreshold does.
        /// </summary>
        public static double UpperThreshold(double transition)
        {
            const double Fclk = 12000000;
            double tmp = (int)(Fclk / transition / 256);
            tmp = Math.Floor(tmp * 31 / 32 - 1);
            tmp = Fclk / tmp / 256;
            return Convert.ToDouble(tmp.ToString("F2"));
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            if (editorService == null)
            {
                return value;
            }
            using (FullStepThresholdForm form = new FullStepThresholdForm())
            {
                if (value != null)
                {
                    form.txtTransition.Text = Convert.ToDouble(value).ToString(CultureInfo.CurrentCulture);
                }
                double transition;
                if (editorService.ShowDialog(form) == DialogResult.OK &&
                    double.TryParse(form.txtTransition.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out transition))
                {
                    return transition;
                }
            }
            return value;
        }
    }

    /// <summary>
    /// Dialog of FullStepThreshold.
    /// </summary>
    public class FullStepThresholdForm : Form
    {
        public TextBox txtTransition;
        public Label lblUpper;

        public FullStepThresholdForm()
        {
            Label info = new Label()
            {
                Text = "Below the full step transition the motor runs in microsteps, above the upper threshold in full steps. In between it keeps its stepping mode.",
                Location = new Point(12, 9),
                Size = new Size(228, 56)
            };
            txtTransition = new TextBox() { Location = new Point(150, 70), Width = 90 };
            lblUpper = new Label() { Location = new Point(150, 100), AutoSize = true };
            txtTransition.TextChanged += TxtTransition_TextChanged;

            Controls.Add(info);
            Controls.Add(new Label() { Text = "Full step transition [Hz]", Location = new Point(12, 73), AutoSize = true });
            Controls.Add(txtTransition);
            Controls.Add(new Label() { Text = "Upper threshold [Hz]", Location = new Point(12, 100), AutoSize = true });
            Controls.Add(lblUpper);
            LimitsEditorForm.AddOkCancel(this, 130);
            Text = "Full step transition";
        }

        private void TxtTransition_TextChanged(object sender, EventArgs e)
        {
            double transition;
            double upper = double.NaN;
            if (double.TryParse(txtTransition.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out transition) && transition > 0)
            {
                upper = FullStepThreshold.UpperThreshold(transition);
            }
            lblUpper.Text = upper > 0 && !double.IsInfinity(upper) ? upper.ToString("F2") : "-";
        }
    }
}
