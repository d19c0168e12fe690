/*
 * Modal form that collects a device name, a dummy flag, a port and a baud rate, then hands them to
 * its owner through the AddDevice event. Add copies the controls into the public fields and raises
 * AddDevice while the form is still open. Only then does it close with OK, so handlers see this
 * add's values. The form is reused, so the dummy check and the baud choice carry over between
 * showings, while OnVisibleChanged resets the name and the port list.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// Adds a device row by hand to the wizard's device list: a dummy device, or a real unit on a
    /// port and baud of the user's choice. WizardPg4 sets deviceNumber before each ShowDialog and reads name,
    /// dummy, port and baud when AddDevice is raised.
    /// </summary>
    public class ManualAdd : Form
    {
        public event EventHandler<EventArgs> AddDevice;
        public string name;
        public bool dummy;
        public string port;
        public int baud;
        /// <summary>
        /// Number for the default name, "Device" + deviceNumber.
        /// </summary>
        public int deviceNumber;

        private Label lblName;
        private TextBox txtName;
        private CheckBox chkDummy;
        private Label lblPort;
        private ComboBox cmbPort;
        private Label lblBaud;
        private ComboBox cmbBaud;
        private Button btnAdd;
        private Button btnCancel;

        public ManualAdd()
        {
            InitializeComponent();
            // The rates are boxed ints, which is what the cast in btnAdd_Click expects; 115200 is
            // preselected, and the list-only style keeps one of them selected.
            cmbBaud.Items.AddRange(new object[] { 9600, 19200, 38400, 57600, 115200 });
            cmbBaud.SelectedItem = 115200;
        }

        /// <summary>
        /// The same form is shown again for every add, so the default name and the port list are
        /// refreshed each time it appears.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                txtName.Text = "Device" + deviceNumber;
                cmbPort.Items.Clear();
                // Only port names containing "COM" are offered, as in the port search.
                cmbPort.Items.AddRange(SerialPort.GetPortNames().Distinct().Where(p => p.Contains("COM")).OrderBy(p => p).ToArray());
                // A port already typed or chosen is kept; only an empty box gets the first listed
                // port.
                if (cmbPort.Items.Count > 0 && cmbPort.Text == "")
                    cmbPort.SelectedIndex = 0;
            }
        }

        private void chkDummy_CheckedChanged(object sender, EventArgs e)
        {
            // A dummy device uses no port or baud, so both boxes are greyed out, though their
            // values are still copied on Add.
            cmbPort.Enabled = !chkDummy.Checked;
            cmbBaud.Enabled = !chkDummy.Checked;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            name = txtName.Text;
            dummy = chkDummy.Checked;
            // Text rather than SelectedItem, so a port typed by hand is taken as it stands, empty
            // included.
            port = cmbPort.Text;
            baud = (int)cmbBaud.SelectedItem;
            AddDevice?.Invoke(this, EventArgs.Empty);
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.lblName = new Label();
            this.txtName = new TextBox();
            this.chkDummy = new CheckBox();
            this.lblPort = new Label();
            this.cmbPort = new ComboBox();
            this.lblBaud = new Label();
            this.cmbBaud = new ComboBox();
            this.btnAdd = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(15, 18);
            this.lblName.Name = "lblName";
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(90, 15);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(180, 20);
            this.txtName.TabIndex = 0;
            // 
            // chkDummy
            // 
            this.chkDummy.AutoSize = true;
            this.chkDummy.Location = new System.Drawing.Point(90, 45);
            this.chkDummy.Name = "chkDummy";
            this.chkDummy.TabIndex = 1;
            this.chkDummy.Text = "Dummy device (no hardware)";
            this.chkDummy.CheckedChanged += new EventHandler(this.chkDummy_CheckedChanged);
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(15, 78);
            this.lblPort.Name = "lblPort";
            this.lblPort.Text = "Port:";
            // 
            // cmbPort
            // 
            this.cmbPort.Location = new System.Drawing.Point(90, 75);
            this.cmbPort.Name = "cmbPort";
            this.cmbPort.Size = new System.Drawing.Size(180, 21);
            this.cmbPort.TabIndex = 2;
            // 
            // lblBaud
            // 
            this.lblBaud.AutoSize = true;
            this.lblBaud.Location = new System.Drawing.Point(15, 108);
            this.lblBaud.Name = "lblBaud";
            this.lblBaud.Text = "Baud:";
            // 
            // cmbBaud
            // 
            this.cmbBaud.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBaud.Location = new System.Drawing.Point(90, 105);
            this.cmbBaud.Name = "cmbBaud";
            this.cmbBaud.Size = new System.Drawing.Size(180, 21);
            this.cmbBaud.TabIndex = 3;
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(109, 145);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 25);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(195, 145);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ManualAdd
            // 
            this.AcceptButton = this.btnAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(290, 185);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.chkDummy);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cmbPort);
            this.Controls.Add(this.lblBaud);
            this.Controls.Add(this.cmbBaud);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManualAdd";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Manual add";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
