/*
 * Builds one of two layouts in code, chosen by whether smd is set when InitializeComponent runs. A
 * device widget shows position, relative position and step frequency rows with their reset
 * buttons; a system widget lists the selected device names. WireUp must follow construction, since
 * until then controlMotorMotion is null. Observer notifications post UpdateInterface, which copies
 * the model into the controls under the updating flag, then enables each group from connection,
 * fault and mode. User actions go back through ControlMotorMotion, except clearing faults and
 * resetting positions on a device widget, which call the model directly.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Valberio.Equipment.SMD3_1;

namespace SMD3_Software
{
    /// <summary>
    /// Controller widget, hosted in the widgets window, for one device or (system constructor) for
    /// the selected devices. Requests go through ControlMotorMotion to SMD3system, whose calls take
    /// the device, or null for the selection, and act only on devices in the right mode; the
    /// widget offers what the mode allows. WidgetsForm calls UpdateInterface about a hundred times a
    /// second on the UI thread and disables the widget while a script runs.
    /// </summary>
    public class ViewMotorMotion : Form, View
    {
        /// <summary>
        /// The device, or null for the system controller.
        /// </summary>
        private SMD3model smd;
        /// <summary>
        /// Set by the system constructor or by WireUp; a device widget has none until WireUp, so
        /// UpdateInterface returns early before then.
        /// </summary>
        private SMD3system smdSystem;
        /// <summary>
        /// Null until WireUp; every request handler uses it.
        /// </summary>
        private ControlMotorMotion controlMotorMotion;
        /// <summary>
        /// Set while UpdateInterface copies the model into the controls, so their change handlers
        /// do not send the same values back.
        /// </summary>
        private bool updating;

        private Label lblPosition;
        private Label lblRelativePosition;
        private Label lblStepFrequency;
        private Label lblSelected;
        private Button btnResetPosition;
        private Button btnResetRelative;

        private GroupBox grpRemote;
        private RadioButton rbVelocity;
        private RadioButton rbPositioning;
        private RadioButton rbClockwise;
        private RadioButton rbCounterClockwise;
        private RadioButton rbAbsolute;
        private RadioButton rbRelative;
        private NumericUpDown numAbsolute;
        private NumericUpDown numRelative;
        private Button btnGo;

        private GroupBox grpBake;
        private Button btnBake;
        private GroupBox grpHome;
        private Button btnHomePlus;
        private Button btnHomeMinus;

        private Button btnStop;
        private Button btnQuickStop;
        private Button btnEmergencyStop;
        private Button btnClearFaults;

        public ViewMotorMotion(SMD3model paramSmd)
        {
            // smd must be set before InitializeComponent, which reads it to pick the device
            // layout.
            smd = paramSmd;
            InitializeComponent();
            Text = "Controller [" + smd.nameSMD3 + "]";
        }

        public ViewMotorMotion(SMD3system paramSmdSystem)
        {
            smdSystem = paramSmdSystem;
            InitializeComponent();
            Text = "Controller [System]";
            // The system controller keeps its own choices and hands them to the selection on Go.
            updating = true;
            rbPositioning.Checked = true;
            rbClockwise.Checked = true;
            rbAbsolute.Checked = true;
            updating = false;
        }

        public void WireUp(ControlMotorMotion paramControl, SMD3system paramSmdSystem)
        {
            // Drops the registration with the previous system, including one passed to the
            // constructor, so the widget is not notified twice.
            if (smdSystem != null)
            {
                smdSystem.RemoveObserver(this);
            }
            smdSystem = paramSmdSystem;
            controlMotorMotion = paramControl;
            controlMotorMotion.SetModel(paramSmdSystem);
            controlMotorMotion.SetView(this);
            paramSmdSystem.AddObserver(this);
        }

        /// <summary>
        /// Notifications may come from the script thread; the refresh is only posted to the UI
        /// thread, never waited for.
        /// </summary>
        public void Update(SMD3system paramSmdSystem)
        {
            try
            {
                if (IsHandleCreated && !IsDisposed)
                {
                    BeginInvoke((MethodInvoker)UpdateInterface);
                }
            }
            catch (InvalidOperationException)
            {
                // The handle went away between the check and the call; the widget is closing.
            }
        }

        public void UpdateInterface()
        {
            if (IsDisposed || smdSystem == null)
            {
                return;
            }
            if (smd != null)
            {
                UpdateDevice();
            }
            else
            {
                UpdateSystem();
            }
        }

        private void UpdateDevice()
        {
            // The title follows a rename from the properties or a script.
            if (Text != "Controller [" + smd.nameSMD3 + "]")
            {
                Text = "Controller [" + smd.nameSMD3 + "]";
            }
            // SetText writes only changed text, so the many refreshes per second do not repaint
            // labels needlessly.
            SetText(lblPosition, smd.actualPosition_R.ToString());
            SetText(lblRelativePosition, smd.relativePosition_R.ToString());
            SetText(lblStepFrequency, smd.actualStepFrequency.ToString() + " Hz");

            updating = true;
            // Both radios of each pair are set, so a value matching neither leaves both unchecked
            // and Go disabled.
            rbVelocity.Checked = smd.motion == SMD3model.MotionType.Velocity;
            rbPositioning.Checked = smd.motion == SMD3model.MotionType.Positioning;
            rbClockwise.Checked = smd.velocity == SMD3model.VelocityType.ClockWise;
            rbCounterClockwise.Checked = smd.velocity == SMD3model.VelocityType.CounterClockWise;
            rbAbsolute.Checked = smd.position == SMD3model.PositionType.Absolute;
            rbRelative.Checked = smd.position == SMD3model.PositionType.Relative;
            // A target being typed in is left alone until the user leaves the box.
            if (!numAbsolute.Focused)
            {
                // NumericUpDown.Value throws outside Minimum and Maximum, so the model value is
                // clamped first: an absolute target of 9000000 is shown as 8388607.
                numAbsolute.Value = Math.Max(numAbsolute.Minimum, Math.Min(numAbsolute.Maximum, smd.absolute));
            }
            if (!numRelative.Focused)
            {
                numRelative.Value = Math.Max(numRelative.Minimum, Math.Min(numRelative.Maximum, smd.relative));
            }
            updating = false;

            bool connected = smd.smd3Connected;
            bool fault = smd.GetFault();
            // Stop needs only a connected device in Remote, Bake or Home, fault or not; quick
            // stop, emergency stop and both resets need only a connection; Clear faults needs a
            // fault.
            EnableControls(
                connected,
                connected && !fault && smd.mode == Mode.Remote,
                connected && !fault && smd.mode == Mode.Bake,
                connected && !fault && smd.mode == Mode.Home,
                connected && (smd.mode == Mode.Remote || smd.mode == Mode.Bake || smd.mode == Mode.Home),
                connected && fault,
                connected);
        }

        /// <summary>
        /// A group is offered while at least one selected, connected device without a fault is in
        /// its mode; SMD3system skips the others. Emergency stop and clear faults reach every
        /// device, the other requests the selection only.
        /// </summary>
        private void UpdateSystem()
        {
            // selected keeps only connected devices, while the label below names every selected
            // device, connected or not.
            var selected = smdSystem.smd3SelectedArray.Where(m => m.smd3Connected).ToList();
            SetText(lblSelected, string.Join(", ", smdSystem.smd3SelectedArray.Select(m => m.nameSMD3)));

            EnableControls(
                smdSystem.smd3Array.Any(m => m.smd3Connected),
                selected.Any(m => !m.GetFault() && m.mode == Mode.Remote),
                selected.Any(m => !m.GetFault() && m.mode == Mode.Bake),
                selected.Any(m => !m.GetFault() && m.mode == Mode.Home),
                selected.Any(m => m.mode == Mode.Remote || m.mode == Mode.Bake || m.mode == Mode.Home),
                smdSystem.smd3Array.Any(m => m.smd3Connected && m.GetFault()),
                selected.Any(m => m.mode == Mode.Remote));
        }

        private void EnableControls(bool any, bool remote, bool bake, bool home, bool stop, bool clear, bool reset)
        {
            // Disabling grpRemote also greys out its children; the lines after it still set the
            // children by the checked radios, which shows once the group is enabled again.
            SetEnabled(grpRemote, remote);
            SetEnabled(rbClockwise, rbVelocity.Checked);
            SetEnabled(rbCounterClockwise, rbVelocity.Checked);
            SetEnabled(rbAbsolute, rbPositioning.Checked);
            SetEnabled(rbRelative, rbPositioning.Checked);
            SetEnabled(numAbsolute, rbPositioning.Checked && rbAbsolute.Checked);
            SetEnabled(numRelative, rbPositioning.Checked && rbRelative.Checked);
            // Go stays disabled when no motion radio is checked.
            SetEnabled(btnGo, rbVelocity.Checked || rbPositioning.Checked);
            SetEnabled(grpBake, bake);
            SetEnabled(grpHome, home);
            SetEnabled(btnStop, stop);
            SetEnabled(btnQuickStop, any);
            SetEnabled(btnEmergencyStop, any);
            SetEnabled(btnClearFaults, clear);
            SetEnabled(btnResetPosition, reset);
            SetEnabled(btnResetRelative, reset);
        }

        private static void SetText(Label label, string text)
        {
            if (label.Text != text)
            {
                label.Text = text;
            }
        }

        private static void SetEnabled(System.Windows.Forms.Control control, bool enabled)
        {
            // Null is skipped because the system layout has no btnResetRelative.
            if (control != null && control.Enabled != enabled)
            {
                control.Enabled = enabled;
            }
        }

        private SMD3model.MotionType Motion
        {
            // With neither radio checked these three properties fall back to Positioning,
            // ClockWise and Absolute.
            get { return rbVelocity.Checked ? SMD3model.MotionType.Velocity : SMD3model.MotionType.Positioning; }
        }

        private SMD3model.VelocityType Velocity
        {
            get { return rbCounterClockwise.Checked ? SMD3model.VelocityType.CounterClockWise : SMD3model.VelocityType.ClockWise; }
        }

        private SMD3model.PositionType Position
        {
            get { return rbRelative.Checked ? SMD3model.PositionType.Relative : SMD3model.PositionType.Absolute; }
        }

        /// <summary>
        /// The choices are kept on the model (on the selected devices for the system controller).
        /// </summary>
        private void Choice_CheckedChanged(object sender, EventArgs e)
        {
            // Each switch within a pair raises CheckedChanged twice, for the radio being cleared
            // and the one being checked; only the checked one is acted on, so each choice is sent
            // once.
            if (updating || !((RadioButton)sender).Checked)
            {
                return;
            }
            if (sender == rbVelocity || sender == rbPositioning)
            {
                controlMotorMotion.requestMotionType(Motion, smd);
            }
            else if (sender == rbClockwise || sender == rbCounterClockwise)
            {
                controlMotorMotion.requestVelocityType(Velocity, smd);
            }
            else
            {
                controlMotorMotion.requestPositionType(Position, smd);
            }
            // Refreshes at once so the direction, target boxes and Go follow the new choice
            // without waiting for the next notification.
            UpdateInterface();
        }

        private void Target_ValueChanged(object sender, EventArgs e)
        {
            // The system controller stores no targets on a model; Go reads them from the boxes.
            if (updating || smd == null)
            {
                return;
            }
            // Both targets are written on every change, whichever box moved.
            smd.absolute = (int)numAbsolute.Value;
            smd.relative = (int)numRelative.Value;
        }

        private void BtnGo_Click(object sender, EventArgs e)
        {
            // The three choices are sent first so the device, or each selected device, runs with
            // the widget's configuration rather than whatever it held.
            controlMotorMotion.requestMotionType(Motion, smd);
            controlMotorMotion.requestVelocityType(Velocity, smd);
            controlMotorMotion.requestPositionType(Position, smd);
            if (rbVelocity.Checked)
            {
                // "+" for clockwise and "-" for counter-clockwise, the same strings the home
                // buttons send.
                controlMotorMotion.requestRunVelocity(smd, rbClockwise.Checked ? "+" : "-");
            }
            else if (rbAbsolute.Checked)
            {
                controlMotorMotion.requestRunAbsolute(smd, (int)numAbsolute.Value);
            }
            else
            {
                controlMotorMotion.requestRunRelative(smd, (int)numRelative.Value);
            }
        }

        private void BtnBake_Click(object sender, EventArgs e)
        {
            controlMotorMotion.requestRunBake(smd);
        }

        private void BtnHome_Click(object sender, EventArgs e)
        {
            // Both home buttons share this handler; the sender picks the direction.
            controlMotorMotion.requestRunHome(smd, sender == btnHomePlus ? "+" : "-");
        }

        private void BtnStop_Click(object sender, EventArgs e)
        {
            controlMotorMotion.requestStop(smd);
        }

        private void BtnQuickStop_Click(object sender, EventArgs e)
        {
            controlMotorMotion.requestQuickStop(smd);
        }

        private void BtnEmergencyStop_Click(object sender, EventArgs e)
        {
            controlMotorMotion.requestEmergencyStop(smd);
        }

        /// <summary>
        /// A device widget clears its own device only; the system controller clears every device.
        /// </summary>
        private void BtnClearFaults_Click(object sender, EventArgs e)
        {
            if (smd != null)
            {
                smd.Clearfaults();
            }
            else
            {
                controlMotorMotion.requestClearFaults();
            }
        }

        private void BtnResetPosition_Click(object sender, EventArgs e)
        {
            if (smd != null)
            {
                smd.AbsoluteReset();
            }
            else
            {
                controlMotorMotion.requestResetOriginPosition();
            }
        }

        private void BtnResetRelative_Click(object sender, EventArgs e)
        {
            // Only the device layout creates this button, so smd is set whenever this runs.
            smd.RelativeReset();
        }

        /// <summary>
        /// The flag sets the widgets window reads: it refreshes and records only open widgets, and
        /// the project file keeps which ones were open.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            SetActive(true);
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            SetActive(false);
            base.OnFormClosed(e);
        }

        private void SetActive(bool active)
        {
            // A device widget sets its device's flag and the system widget the system's.
            if (smd != null)
            {
                smd.ControllerFormActive = active;
            }
            else if (smdSystem != null)
            {
                smdSystem.ControllerSystemFormActive = active;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unregisters so the system stops posting refreshes to a disposed form.
            if (disposing && smdSystem != null)
            {
                smdSystem.RemoveObserver(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out rows top to bottom with y as the running offset; the Reset buttons sit at y -
        /// 22 because AddValue has already moved y past their row. Radios are split over grpRemote,
        /// pnlVelocity and pnlPosition because WinForms treats radio buttons sharing a container as
        /// one exclusive group, which keeps the motion, direction and position choices independent.
        /// The client height y + 62 covers the two button rows below the Bake and Home groups.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            int y = 8;
            if (smd != null)
            {
                lblPosition = AddValue("Position", ref y);
                btnResetPosition = AddButton(this, "btnResetPosition", "Reset", new Point(204, y - 22), 44, BtnResetPosition_Click);
                lblRelativePosition = AddValue("Relative position", ref y);
                btnResetRelative = AddButton(this, "btnResetRelative", "Reset", new Point(204, y - 22), 44, BtnResetRelative_Click);
                lblStepFrequency = AddValue("Step frequency", ref y);
            }
            else
            {
                // The system controller names the devices it acts on instead of one device's values.
                lblSelected = AddValue("Selected", ref y);
                btnResetPosition = AddButton(this, "btnResetPosition", "Reset position", new Point(118, y), 130, BtnResetPosition_Click);
                y += 28;
            }

            grpRemote = new GroupBox { Name = "grpRemote", Text = "USB remote control", Location = new Point(6, y), Size = new Size(242, 150) };
            rbVelocity = AddRadio(grpRemote, "rbVelocity", "Velocity", new Point(8, 18));
            rbPositioning = AddRadio(grpRemote, "rbPositioning", "Positioning", new Point(122, 18));
            var pnlVelocity = new Panel { Location = new Point(8, 42), Size = new Size(228, 24) };
            rbClockwise = AddRadio(pnlVelocity, "rbClockwise", "CW (+)", new Point(0, 0));
            rbCounterClockwise = AddRadio(pnlVelocity, "rbCounterClockwise", "CCW (-)", new Point(114, 0));
            var pnlPosition = new Panel { Location = new Point(8, 68), Size = new Size(228, 50) };
            rbAbsolute = AddRadio(pnlPosition, "rbAbsolute", "Absolute", new Point(0, 0));
            rbRelative = AddRadio(pnlPosition, "rbRelative", "Relative", new Point(0, 26));
            numAbsolute = AddTarget(pnlPosition, "numAbsolute", new Point(114, 0));
            numRelative = AddTarget(pnlPosition, "numRelative", new Point(114, 26));
            grpRemote.Controls.Add(pnlVelocity);
            grpRemote.Controls.Add(pnlPosition);
            btnGo = AddButton(grpRemote, "btnGo", "Go", new Point(8, 120), 226, BtnGo_Click);

            grpBake = new GroupBox { Name = "grpBake", Text = "Bake", Location = new Point(6, grpRemote.Bottom + 4), Size = new Size(80, 50) };
            btnBake = AddButton(grpBake, "btnBake", "Start", new Point(8, 18), 64, BtnBake_Click);
            grpHome = new GroupBox { Name = "grpHome", Text = "Home", Location = new Point(90, grpRemote.Bottom + 4), Size = new Size(158, 50) };
            btnHomePlus = AddButton(grpHome, "btnHomePlus", "Home +", new Point(8, 18), 68, BtnHome_Click);
            btnHomeMinus = AddButton(grpHome, "btnHomeMinus", "Home -", new Point(82, 18), 68, BtnHome_Click);
            Controls.Add(grpRemote);
            Controls.Add(grpBake);
            Controls.Add(grpHome);

            y = grpBake.Bottom + 6;
            btnStop = AddButton(this, "btnStop", "Stop", new Point(6, y), 118, BtnStop_Click);
            btnQuickStop = AddButton(this, "btnQuickStop", "Quick stop", new Point(130, y), 118, BtnQuickStop_Click);
            btnClearFaults = AddButton(this, "btnClearFaults", "Clear faults", new Point(6, y + 28), 118, BtnClearFaults_Click);
            btnEmergencyStop = AddButton(this, "btnEmergencyStop", "EMERGENCY STOP", new Point(130, y + 28), 118, BtnEmergencyStop_Click);
            btnEmergencyStop.BackColor = Color.Red;
            btnEmergencyStop.ForeColor = Color.White;

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(254, y + 62);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Name = "ViewMotorMotion";
            ResumeLayout(false);
        }

        /// <summary>
        /// A caption on the left and its value on the right; the value label is returned.
        /// </summary>
        private Label AddValue(string caption, ref int y)
        {
            Controls.Add(new Label { Text = caption, Location = new Point(8, y + 2), Size = new Size(110, 18) });
            // The name drops the spaces, so "Relative position" becomes lblRelativeposition. The
            // device layout uses an 82-wide value box ending at 200 to leave room for its Reset
            // button at 204.
            var value = new Label
            {
                Name = "lbl" + caption.Replace(" ", ""),
                Location = new Point(118, y + 2),
                Size = new Size(smd != null ? 82 : 130, 18),
                BorderStyle = BorderStyle.FixedSingle,
                TextAlign = ContentAlignment.MiddleLeft
            };
            Controls.Add(value);
            // Each row takes 24 pixels, and y comes back already past this row.
            y += 24;
            return value;
        }

        private static Button AddButton(System.Windows.Forms.Control parent, string name, string text, Point location, int width, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, Location = location, Size = new Size(width, 24) };
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        private RadioButton AddRadio(System.Windows.Forms.Control parent, string name, string text, Point location)
        {
            var radio = new RadioButton { Name = name, Text = text, Location = location, Size = new Size(108, 22) };
            radio.CheckedChanged += Choice_CheckedChanged;
            parent.Controls.Add(radio);
            return radio;
        }

        private NumericUpDown AddTarget(System.Windows.Forms.Control parent, string name, Point location)
        {
            // Targets are limited to plus or minus 8388607; UpdateDevice clamps model values into
            // this range before showing them.
            var target = new NumericUpDown
            {
                Name = name,
                Location = location,
                Size = new Size(110, 22),
                Minimum = -8388607,
                Maximum = 8388607,
                ThousandsSeparator = false
            };
            // Changes made by UpdateDevice are ignored through the updating flag in
            // Target_ValueChanged.
            target.ValueChanged += Target_ValueChanged;
            parent.Controls.Add(target);
            return target;
        }
    }
}
