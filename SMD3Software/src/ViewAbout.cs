/*
 * Small dialog that shows a logo image from the resources and the version of the running assembly.
 * Its single OK button is both accept and cancel button, so Enter and Esc both close it.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// The program's name and version, and the logo.
    /// </summary>
    public class ViewAbout : Form
    {
        private PictureBox picLogo;
        private Label lblName;
        private Button btnOK;

        public ViewAbout()
        {
            InitializeComponent();
            picLogo.Image = Properties.Resources.VALBERIO_Logo_Name;
            lblName.Text = "SMD3 Software\r\nVersion " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void InitializeComponent()
        {
            this.picLogo = new PictureBox();
            this.lblName = new Label();
            this.btnOK = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Location = new System.Drawing.Point(15, 15);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(290, 80);
            this.picLogo.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(15, 105);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(290, 35);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(230, 150);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            // 
            // ViewAbout
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(320, 190);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About";
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
