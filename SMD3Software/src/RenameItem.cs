/*
 * Dialog for the system's name, seeded from the SMD3system passed to the constructor; the system
 * itself is never changed here.
 */
using System;
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// Renames the system. The box starts with the current SystemName; after OK, name holds the
    /// new one and ViewMain stores it.
    /// </summary>
    public class RenameItem : Form
    {
        public string name;

        private TextBox txtName;
        private Button btnOK;
        private Button btnCancel;

        public RenameItem(SMD3system paramSmdSystem)
        {
            InitializeComponent();
            // Name starts as the current name, so reading it after Cancel still gives that name;
            // OK takes the text as typed, empty included.
            name = paramSmdSystem.SystemName;
            txtName.Text = name;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            name = txtName.Text;
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.txtName = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(15, 15);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(255, 20);
            this.txtName.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(114, 50);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(195, 50);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // RenameItem
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(285, 90);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenameItem";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Rename system";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
