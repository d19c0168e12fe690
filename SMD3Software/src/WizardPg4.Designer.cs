namespace SMD3_Software
{
    partial class WizardPg4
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnManualAdd = new System.Windows.Forms.Button();
            this.datagrid = new System.Windows.Forms.DataGridView();
            this.NameDev = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SerialNo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Port = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Baud = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.datagrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnRemove);
            this.panel1.Controls.Add(this.btnManualAdd);
            this.panel1.Controls.Add(this.datagrid);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1108, 467);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(65, 407);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(979, 60);
            this.label1.TabIndex = 8;
            this.label1.Text = "To enable ident mode and flash the green status indicator on an SMD3 to aid in identifying it, left click the corresponding table row above. Click the header row to disable ident mode.";
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(255, 75);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(170, 40);
            this.btnRemove.TabIndex = 7;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnManualAdd
            // 
            this.btnManualAdd.Location = new System.Drawing.Point(70, 75);
            this.btnManualAdd.Name = "btnManualAdd";
            this.btnManualAdd.Size = new System.Drawing.Size(170, 40);
            this.btnManualAdd.TabIndex = 6;
            this.btnManualAdd.Text = "Manual add";
            this.btnManualAdd.UseVisualStyleBackColor = true;
            this.btnManualAdd.Click += new System.EventHandler(this.btnManualAdd_Click);
            // 
            // datagrid
            // 
            this.datagrid.AllowUserToAddRows = false;
            this.datagrid.AllowUserToDeleteRows = false;
            this.datagrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.datagrid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.datagrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.datagrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.NameDev,
            this.SerialNo,
            this.Port,
            this.Baud});
            this.datagrid.Location = new System.Drawing.Point(70, 138);
            this.datagrid.Margin = new System.Windows.Forms.Padding(100);
            this.datagrid.Name = "datagrid";
            this.datagrid.RowTemplate.Height = 31;
            this.datagrid.Size = new System.Drawing.Size(966, 256);
            this.datagrid.TabIndex = 5;
            this.datagrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.datagrid_CellMouseClick);
            this.datagrid.RowLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.datagrid_RowLeave);
            // 
            // NameDev
            // 
            this.NameDev.HeaderText = "Name";
            this.NameDev.Name = "NameDev";
            // 
            // SerialNo
            // 
            this.SerialNo.HeaderText = "Serial No.";
            this.SerialNo.Name = "SerialNo";
            this.SerialNo.ReadOnly = true;
            // 
            // Port
            // 
            this.Port.HeaderText = "Port";
            this.Port.Name = "Port";
            // 
            // Baud
            // 
            this.Baud.HeaderText = "Baud";
            this.Baud.Name = "Baud";
            // 
            // WizardPg4
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "WizardPg4";
            this.Size = new System.Drawing.Size(1108, 467);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.datagrid)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnManualAdd;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameDev;
        private System.Windows.Forms.DataGridViewTextBoxColumn SerialNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Port;
        private System.Windows.Forms.DataGridViewTextBoxColumn Baud;
        public System.Windows.Forms.DataGridView datagrid;
        private System.Windows.Forms.Label label1;
    }
}
