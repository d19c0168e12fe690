/*
 * Shows one controller's live state in a small tool window whose controls are built in code.
 * WireUp registers the window as an observer of the system, and each notification posts
 * UpdateInterface to the UI thread. UpdateInterface copies the model's fields into the value
 * labels and colours each flag label. Every write goes through SetText or SetBack, which skip
 * values that have not changed, so frequent refreshes cause few repaints. OnLoad and OnFormClosed
 * keep the model's StatusFormActive flag in step with the window, and Dispose or a repeated WireUp
 * drops the observer registration.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Valberio.Extensions;

namespace SMD3_Software
{
    /// <summary>
    /// Status widget of one device, hosted in the widgets window: connection, operation mode, motor
    /// temperature, positions, actual step frequency, and the status and error flags lit while set.
    /// WidgetsForm calls UpdateInterface about a hundred times a second on the UI thread.
    /// </summary>
    public class ViewStatus : Form, View
    {
        /// <summary>
        /// Status flags light green and error flags red; Unlit is the ordinary control background,
        /// so a clear flag looks like a plain framed label.
        /// </summary>
        private static readonly Color StatusLit = Color.LimeGreen;
        private static readonly Color ErrorLit = Color.Red;
        private static readonly Color Unlit = SystemColors.Control;

        /// <summary>
        /// smd is fixed by the constructor and is the only source of displayed values; smdSystem
        /// only delivers notifications, stays null until WireUp, and is what Dispose unregisters
        /// from.
        /// </summary>
        private SMD3model smd;
        private SMD3system smdSystem;
        private ControlMotorMotion controlMotorMotion;

        private Label lblConnection;
        private Label lblMode;
        private Label lblTemperature;
        private Label lblPosition;
        private Label lblRelativePosition;
        private Label lblStepFrequency;

        private Label lblStandby;
        private Label lblAtSpeed;
        private Label lblBake;
        private Label lblIdent;
        private Label lblJoystick;
        private Label lblExternalEnable;
        private Label lblLimitPositive;
        private Label lblLimitNegative;

        private Label lblSensorShorted;
        private Label lblSensorOpen;
        private Label lblOverTemperature;
        private Label lblMotorShort;
        private Label lblExternalInhibit;
        private Label lblEmergencyStop;
        private Label lblConfigError;

        public ViewStatus(SMD3model paramSmd)
        {
            smd = paramSmd;
            InitializeComponent();
            // UpdateInterface compares the title against this same format, so both must change
            // together or the title is rewritten on every refresh.
            Text = "Status [" + smd.nameSMD3 + "]";
        }

        /// <summary>
        /// The controller gets the model before the view, as ViewMain.WireUp does.
        /// </summary>
        public void WireUp(ControlMotorMotion paramControl, SMD3system paramSmdSystem)
        {
            // On a second WireUp this drops the registration with the previous system, so the view
            // is not notified twice or by a system it no longer belongs to.
            if (smdSystem != null)
            {
                smdSystem.RemoveObserver(this);
            }
            smdSystem = paramSmdSystem;
            controlMotorMotion = paramControl;
            controlMotorMotion.SetModel(paramSmdSystem);
            controlMotorMotion.SetView(this);
            // Update ignores which system notified it and always refreshes from smd, the model
            // given to the constructor.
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
                // Notifications that arrive before the window has a handle are dropped, not
                // queued.
                if (IsHandleCreated && !IsDisposed)
                {
                    // Each notification queues its own refresh, and each refresh reads the model's
                    // values when it runs, not when it was posted.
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
            // A refresh queued just before disposal can still run afterwards; returning here keeps
            // it away from disposed labels.
            if (IsDisposed)
            {
                return;
            }
            // The title follows a rename from the properties or a script.
            if (Text != "Status [" + smd.nameSMD3 + "]")
            {
                Text = "Status [" + smd.nameSMD3 + "]";
            }
            SetText(lblConnection, smd.smd3Connected ? "Connected" : "Disconnected");
            // Connection is the only value label that gets a colour.
            SetBack(lblConnection, smd.smd3Connected ? StatusLit : Unlit);
            SetText(lblMode, smd.mode.GetDescription());
            // F1 rounds to one decimal using the current culture, so 23.456 shows as "23.5 °C",
            // with a comma in some cultures.
            SetText(lblTemperature, smd.motorTemperature.ToString("F1") + " °C");
            SetText(lblPosition, smd.actualPosition_R.ToString());
            SetText(lblRelativePosition, smd.relativePosition_R.ToString());
            SetText(lblStepFrequency, smd.actualStepFrequency.ToString() + " Hz");

            Light(lblStandby, smd.standbyStatusFlag, StatusLit);
            Light(lblAtSpeed, smd.atSpeedStatusFlag, StatusLit);
            Light(lblBake, smd.bakeStatusFlag, StatusLit);
            Light(lblIdent, smd.identStatusFlag, StatusLit);
            Light(lblJoystick, smd.jsconStatusFlag, StatusLit);
            Light(lblExternalEnable, smd.extenStatusFlag, StatusLit);
            // The limit labels take their captions from the model on every refresh, replacing the
            // "Positive" and "Negative" set at construction.
            SetText(lblLimitPositive, smd.limitPositiveName);
            Light(lblLimitPositive, smd.limitPositiveStatusFlag, StatusLit);
            SetText(lblLimitNegative, smd.limitNegativeName);
            Light(lblLimitNegative, smd.limitNegativeStatusFlag, StatusLit);

            Light(lblSensorShorted, smd.tshortErrorFlag, ErrorLit);
            Light(lblSensorOpen, smd.topenErrorFlag, ErrorLit);
            Light(lblOverTemperature, smd.tovrErrorFlag, ErrorLit);
            Light(lblMotorShort, smd.motorShortErrorFlag, ErrorLit);
            Light(lblExternalInhibit, smd.externalDisableErrorFlag, ErrorLit);
            Light(lblEmergencyStop, smd.emergencyStopErrorFlag, ErrorLit);
            Light(lblConfigError, smd.configErrorFlag, ErrorLit);
        }

        /// <summary>
        /// Comparing first means an unchanged value causes no text change and no repaint.
        /// </summary>
        private static void SetText(Label label, string text)
        {
            if (label.Text != text)
            {
                label.Text = text;
            }
        }

        private static void SetBack(Label label, Color color)
        {
            if (label.BackColor != color)
            {
                label.BackColor = color;
            }
        }

        /// <summary>
        /// A clear flag always returns to Unlit, whatever colour it was lit with.
        /// </summary>
        private static void Light(Label label, bool set, Color lit)
        {
            SetBack(label, set ? lit : Unlit);
        }

        /// <summary>
        /// The flag sets the widgets window reads: it refreshes and records only open widgets, and
        /// the project file keeps which ones were open.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The flag is set as the window loads and cleared in OnFormClosed, so it stays true
            // only while the window is open.
            smd.StatusFormActive = true;
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            smd.StatusFormActive = false;
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            // smdSystem is null when WireUp was never called; the registration is only removed on
            // an explicit dispose.
            if (disposing && smdSystem != null)
            {
                smdSystem.RemoveObserver(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions are fixed pixels, and AutoScaleMode.None keeps them from scaling with font or
        /// DPI. Six value rows of 21 pixels from y=8 end at 134, so the Status group starts at 138.
        /// Its height of 122 fits four flag rows, the last ending at 18+75+21=114. The Errors group
        /// then starts at 138+122+4=264, giving a client height of 264+122+6=392.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            int y = 8;
            lblConnection = AddValue("Connection", ref y);
            lblMode = AddValue("Mode", ref y);
            lblTemperature = AddValue("Temperature", ref y);
            lblPosition = AddValue("Position", ref y);
            lblRelativePosition = AddValue("Relative position", ref y);
            lblStepFrequency = AddValue("Step frequency", ref y);

            var grpStatus = new GroupBox { Text = "Status", Location = new Point(6, y + 4), Size = new Size(236, 122) };
            lblStandby = AddFlag(grpStatus, "lblStandby", "Standby", 0);
            lblAtSpeed = AddFlag(grpStatus, "lblAtSpeed", "At speed", 1);
            lblBake = AddFlag(grpStatus, "lblBake", "Bake active", 2);
            lblIdent = AddFlag(grpStatus, "lblIdent", "Ident", 3);
            lblJoystick = AddFlag(grpStatus, "lblJoystick", "Joystick", 4);
            lblExternalEnable = AddFlag(grpStatus, "lblExternalEnable", "External enable", 5);
            lblLimitPositive = AddFlag(grpStatus, "lblLimitPositive", "Positive", 6);
            lblLimitNegative = AddFlag(grpStatus, "lblLimitNegative", "Negative", 7);

            var grpErrors = new GroupBox { Text = "Errors", Location = new Point(6, grpStatus.Bottom + 4), Size = new Size(236, 122) };
            lblSensorShorted = AddFlag(grpErrors, "lblSensorShorted", "Sensor shorted", 0);
            lblSensorOpen = AddFlag(grpErrors, "lblSensorOpen", "Sensor open", 1);
            lblOverTemperature = AddFlag(grpErrors, "lblOverTemperature", "Over-temperature", 2);
            lblMotorShort = AddFlag(grpErrors, "lblMotorShort", "Motor short", 3);
            lblExternalInhibit = AddFlag(grpErrors, "lblExternalInhibit", "External inhibit", 4);
            lblEmergencyStop = AddFlag(grpErrors, "lblEmergencyStop", "Emergency stop", 5);
            lblConfigError = AddFlag(grpErrors, "lblConfigError", "Config error", 6);

            Controls.Add(grpStatus);
            Controls.Add(grpErrors);

            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(248, grpErrors.Bottom + 6);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Name = "ViewStatus";
            ResumeLayout(false);
        }

        /// <summary>
        /// A caption on the left and its value on the right; the value label is returned.
        /// </summary>
        private Label AddValue(string caption, ref int y)
        {
            // The caption spans x 8 to 118 and the value spans 118 to 240, inside the client width
            // of 248.
            Controls.Add(new Label { Text = caption, Location = new Point(8, y), Size = new Size(110, 18) });
            // The name only drops spaces and keeps case, so "Relative position" becomes
            // "lblRelativeposition".
            var value = new Label
            {
                Name = "lbl" + caption.Replace(" ", ""),
                Location = new Point(118, y),
                Size = new Size(122, 18),
                BorderStyle = BorderStyle.FixedSingle,
                TextAlign = ContentAlignment.MiddleLeft
            };
            Controls.Add(value);
            // The row step is the 18-pixel label height plus a 3-pixel gap.
            y += 21;
            return value;
        }

        /// <summary>
        /// Flags sit in two columns of four rows.
        /// </summary>
        private static Label AddFlag(GroupBox group, string name, string text, int index)
        {
            // index/4 picks the column and index%4 the row, so index 5 lands at (120, 43). Indices
            // 0 to 7 fit the group; index 8 would start a third column at x=232, past its 236
            // width.
            var flag = new Label
            {
                Name = name,
                Text = text,
                Location = new Point(8 + (index / 4) * 112, 18 + (index % 4) * 25),
                Size = new Size(106, 21),
                BorderStyle = BorderStyle.FixedSingle,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = Unlit
            };
            // The flag belongs to the group box, so its location is measured from the group, not
            // from the form.
            group.Controls.Add(flag);
            return flag;
        }
    }
}
