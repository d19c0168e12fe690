namespace SMD3_Software
{
    partial class ScriptingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptingForm));
            this.innerDock1 = new SMD3_Software.InnerDock();
            this.SuspendLayout();
            // 
            // innerDock1
            // 
            this.innerDock1.BackColor = System.Drawing.SystemColors.ButtonShadow;
            this.innerDock1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.innerDock1.Location = new System.Drawing.Point(0, 0);
            this.innerDock1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.innerDock1.Name = "innerDock1";
            this.innerDock1.Size = new System.Drawing.Size(1467, 831);
            this.innerDock1.TabIndex = 0;
            // 
            // ScriptingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1467, 831);
            this.Controls.Add(this.innerDock1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.Name = "ScriptingForm";
            this.Text = "Editor";
            this.Activated += new System.EventHandler(this.ScriptingForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScriptingForm_FormClosing);
            this.Load += new System.EventHandler(this.ScriptingForm_Load);
            this.ResumeLayout(false);
        }

        private InnerDock innerDock1;
    }
}
