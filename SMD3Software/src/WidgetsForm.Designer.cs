namespace SMD3_Software
{
    partial class WidgetsForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WidgetsForm));
            this.sp = new SMD3_Software.ShufflePanel();
            this.SuspendLayout();
            // 
            // sp
            // 
            this.sp.AutoScroll = true;
            this.sp.BackColor = System.Drawing.SystemColors.ControlDark;
            this.sp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.sp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sp.Location = new System.Drawing.Point(0, 0);
            this.sp.Margin = new System.Windows.Forms.Padding(2);
            this.sp.Name = "sp";
            this.sp.Size = new System.Drawing.Size(445, 244);
            this.sp.TabIndex = 0;
            // 
            // WidgetsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.ClientSize = new System.Drawing.Size(445, 244);
            this.Controls.Add(this.sp);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "WidgetsForm";
            this.Text = "System";
            this.Activated += new System.EventHandler(this.WidgetsForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WidgetsForm_FormClosing);
            this.Load += new System.EventHandler(this.WidgetsForm_Load);
            this.ResumeLayout(false);
        }

        private ShufflePanel sp;
    }
}
