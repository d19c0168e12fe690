/*
 * Two linked boxes edit one ramp rate. Typing Hz/s fills the seconds box, and typing seconds fills
 * the Hz/s box, both through Span, while the public value field carries the Hz/s figure. The
 * caller sets the frequencies, propertyName and value before ShowDialog. Load then titles the form
 * and writes value into the Hz/s box, which in turn fills the seconds box. OK closes only while
 * value holds a usable number, and the caller reads value afterwards.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// Dialog of VelocityEditor: acceleration or deceleration in Hz/s, or as the seconds taken to
    /// ramp from the start frequency (deceleration: stop frequency) to the step frequency.
    /// Hz/s = (step frequency - start or stop frequency) / seconds.
    /// </summary>
    public class VelocityEditorForm : Form
    {
        public double Stepfrequency;
        public double StartFrequency;
        public double StopFrequency;
        /// <summary>
        /// Name of the edited property: "acceleration" or "deceleration".
        /// </summary>
        public string propertyName;
        /// <summary>
        /// The value in Hz/s; NaN while nothing valid is entered.
        /// </summary>
        public double value = double.NaN;
        public TextBox txtSec;
        public Label lblInfo;

        private TextBox txtHz;
        private Label lblHz;
        private Label lblSec;
        /// <summary>
        /// True while one box is filled from the other, so the second box does not answer back.
        /// </summary>
        private bool _converting = false;

        public VelocityEditorForm()
        {
            lblInfo = new Label()
            {
                Text = "Enter the value in Hz/s, or the time in seconds to ramp between the start (or stop) frequency and the step frequency.",
                Location = new Point(12, 9),
                Size = new Size(300, 45)
            };
            lblHz = new Label() { Location = new Point(12, 63), AutoSize = true };
            txtHz = new TextBox() { Location = new Point(232, 60), Width = 80 };
            lblSec = new Label() { Location = new Point(12, 93), AutoSize = true };
            txtSec = new TextBox() { Location = new Point(232, 90), Width = 80 };
            Button ok = new Button() { Text = "OK", Location = new Point(156, 125), Width = 75 };
            Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 125), Width = 75 };

            txtHz.TextChanged += TxtHz_TextChanged;
            txtSec.TextChanged += TxtSec_TextChanged;
            ok.Click += Ok_Click;

            Controls.AddRange(new System.Windows.Forms.Control[] { lblInfo, lblHz, txtHz, lblSec, txtSec, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            ClientSize = new Size(324, 160);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Load += VelocityEditorForm_Load;
        }

        private bool IsDeceleration
        {
            // Any other name, null included, is treated as acceleration.
            get { return propertyName == "deceleration"; }
        }

        /// <summary>
        /// Frequency span of the ramp in Hz.
        /// </summary>
        private double Span
        {
            // Example: step frequency 1000 and start frequency 200 give 800 Hz for acceleration;
            // with stop frequency 400 a deceleration spans 600 Hz.
            get { return Stepfrequency - (IsDeceleration ? StopFrequency : StartFrequency); }
        }

        private void VelocityEditorForm_Load(object sender, EventArgs e)
        {
            // Runs at Load rather than in the constructor because propertyName and value are only
            // set after construction.
            Text = IsDeceleration ? "Deceleration" : "Acceleration";
            lblHz.Text = Text + " [Hz/s]";
            lblSec.Text = IsDeceleration ? "Time from step to stop frequency [s]" : "Time from start to step frequency [s]";
            if (!double.IsNaN(value))
            {
                txtHz.Text = value.ToString("0.###", CultureInfo.CurrentCulture);
            }
        }

        private void TxtHz_TextChanged(object sender, EventArgs e)
        {
            if (_converting)
            {
                return;
            }
            double hz;
            // Text that does not parse, or a value of zero or less, makes value NaN and leaves the
            // seconds box as it was.
            value = double.TryParse(txtHz.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out hz) && hz > 0 ? hz : double.NaN;
            // The seconds box is filled only while enabled; with value 400 and a span of 800 it
            // shows 2.
            if (txtSec.Enabled && !double.IsNaN(value))
            {
                // Without the flag the seconds box would recompute value from its rounded text:
                // for a span of 800 Hz and 300 Hz/s, 2.667 s would give back 299.96 Hz/s.
                _converting = true;
                txtSec.Text = (Span / value).ToString("0.###", CultureInfo.CurrentCulture);
                _converting = false;
            }
        }

        private void TxtSec_TextChanged(object sender, EventArgs e)
        {
            double seconds;
            // Unparsable or non-positive seconds are ignored and value keeps its last figure.
            // Example: 4 s over a span of 800 Hz gives 200 Hz/s.
            if (_converting || !double.TryParse(txtSec.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out seconds) || seconds <= 0)
            {
                return;
            }
            value = Span / seconds;
            _converting = true;
            txtHz.Text = value.ToString("0.###", CultureInfo.CurrentCulture);
            _converting = false;
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // NaN covers an empty or invalid Hz/s entry.
            if (double.IsNaN(value) || value < 0)
            {
                MessageBox.Show("Enter a positive value in Hz/s or in seconds.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
