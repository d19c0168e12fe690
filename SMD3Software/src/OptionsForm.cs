/*
 * Holds one check box tied by hand to Settings.Default.ProfileMirror. The constructor reads the
 * stored value into it, and only btnOK_Click writes it back, calling Save so the change outlives
 * the session.
 */
using System;
using System.Windows.Forms;
using SMD3_Software.Properties;

namespace SMD3_Software
{
    /// <summary>
    /// The user settings that the program reads. OK stores them in the user's settings file;
    /// Cancel leaves them as they were.
    /// </summary>
    public class OptionsForm : Form
    {
        private CheckBox chkProfileMirror;
        private Button btnOK;
        private Button btnCancel;

        public OptionsForm()
        {
            InitializeComponent();
            chkProfileMirror.Checked = Settings.Default.ProfileMirror;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Settings.Default.ProfileMirror = chkProfileMirror.Checked;
            // Without Save the change would hold for this run only.
            Settings.Default.Save();
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.chkProfileMirror = new CheckBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // chkProfileMirror
            // 
            this.chkProfileMirror.Location = new System.Drawing.Point(15, 15);
            this.chkProfileMirror.Name = "chkProfileMirror";
            this.chkProfileMirror.Size = new System.Drawing.Size(330, 35);
            this.chkProfileMirror.TabIndex = 0;
            this.chkProfileMirror.Text = "Mirror profile: stop frequency follows start frequency, deceleration follows acceleration";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(189, 65);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(270, 65);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // OptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(360, 105);
            this.Controls.Add(this.chkProfileMirror);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
        }
    }
}
