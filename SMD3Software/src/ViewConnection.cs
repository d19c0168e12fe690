using System;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// The serial port and baud of one device. OK moves the device there: its connection is
    /// dropped, and its background loop connects again on the new port.
    /// </summary>
    public class ViewConnection : Form
    {
        private SMD3model _SMD3model;
        private ControlOverview _ControlOverview;
        private SMD3system _SMD3system;

        private Label lblPort;
        private ComboBox cmbPort;
        private Label lblBaud;
        private ComboBox cmbBaud;
        private Button btnOK;
        private Button btnCancel;

        public ViewConnection(SMD3model paramSMD3)
        {
            InitializeComponent();
            _SMD3model = paramSMD3;
            Text = "Connection - " + paramSMD3.nameSMD3;

            // Only port names containing "COM" are offered, as in the port search. The device's
            // own port stays in the list even when it is absent now.
            cmbPort.Items.AddRange(SerialPort.GetPortNames().Distinct().Where(p => p.Contains("COM")).OrderBy(p => p).ToArray());
            if (!string.IsNullOrEmpty(paramSMD3.comPort) && !cmbPort.Items.Contains(paramSMD3.comPort))
                cmbPort.Items.Insert(0, paramSMD3.comPort);
            cmbPort.SelectedItem = paramSMD3.comPort;

            cmbBaud.Items.AddRange(new object[] { 9600, 19200, 38400, 57600, 115200 });
            if (!cmbBaud.Items.Contains(paramSMD3.baudrate))
                cmbBaud.Items.Add(paramSMD3.baudrate);
            cmbBaud.SelectedItem = paramSMD3.baudrate;
        }

        public void WireUp(ControlOverview paramControl, SMD3system paramSmdSystem)
        {
            _ControlOverview = paramControl;
            _SMD3system = paramSmdSystem;
        }

        /// <summary>
        /// DisconnectSMD3 sets the state back to Connect_Device, so the device's loop connects to
        /// the new comPort on its next pass. It keeps the loop's pause as it is, so a device that
        /// was disconnected by the user stays disconnected until it is connected again. A device
        /// whose serial number is known must answer with it there, otherwise the loop looks for it
        /// on every port (SMD3model.Connect).
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (cmbPort.SelectedItem != null)
            {
                _SMD3model.comPort = (string)cmbPort.SelectedItem;
                _SMD3model.baudrate = (int)cmbBaud.SelectedItem;
                _SMD3model.DisconnectSMD3();
            }
            DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.lblPort = new Label();
            this.cmbPort = new ComboBox();
            this.lblBaud = new Label();
            this.cmbBaud = new ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(15, 18);
            this.lblPort.Name = "lblPort";
            this.lblPort.Text = "Port:";
            // 
            // cmbPort
            // 
            this.cmbPort.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPort.Location = new System.Drawing.Point(70, 15);
            this.cmbPort.Name = "cmbPort";
            this.cmbPort.Size = new System.Drawing.Size(200, 21);
            this.cmbPort.TabIndex = 0;
            // 
            // lblBaud
            // 
            this.lblBaud.AutoSize = true;
            this.lblBaud.Location = new System.Drawing.Point(15, 48);
            this.lblBaud.Name = "lblBaud";
            this.lblBaud.Text = "Baud:";
            // 
            // cmbBaud
            // 
            this.cmbBaud.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbBaud.Location = new System.Drawing.Point(70, 45);
            this.cmbBaud.Name = "cmbBaud";
            this.cmbBaud.Size = new System.Drawing.Size(200, 21);
            this.cmbBaud.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(114, 85);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 25);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(195, 85);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ViewConnection
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(285, 125);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.cmbPort);
            this.Controls.Add(this.lblBaud);
            this.Controls.Add(this.cmbBaud);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewConnection";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
