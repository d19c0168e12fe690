/*
 * One wizard page with a single text box, pre-filled with "System". projectname returns whatever
 * the box holds at the moment it is read, with no trimming or check, so it may be empty or
 * whitespace.
 */
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// First page of the new-project wizard: the name of the new system.
    /// </summary>
    public class WizardPg1 : UserControl
    {
        private Panel panel1;
        private Label label1;
        private TextBox txtProjectName;

        /// <summary>
        /// The system name typed on this page; ViewMain.CreateNewProject makes it SMD3system.SystemName.
        /// </summary>
        public string projectname
        {
            get { return txtProjectName.Text; }
        }

        public WizardPg1()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.txtProjectName = new TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtProjectName);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(604, 253);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(35, 42);
            this.label1.Name = "label1";
            this.label1.Text = "System name:";
            // 
            // txtProjectName
            // 
            this.txtProjectName.Location = new System.Drawing.Point(38, 62);
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.Size = new System.Drawing.Size(300, 20);
            this.txtProjectName.TabIndex = 0;
            this.txtProjectName.Text = "System";
            // 
            // WizardPg1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "WizardPg1";
            this.Size = new System.Drawing.Size(604, 253);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
