/*
 * Dialog that FullStepThreshold.EditValue fills and reads. Its public text box holds the
 * transition in Hz, and each change to that box recomputes the upper threshold shown in lblUpper.
 * Because the handler is attached in the constructor, the editor's setting of the initial text
 * already fills the label before the dialog appears.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace SMD3_Software
{
    /// <summary>
    /// Dialog of FullStepThreshold.
    /// </summary>
    public class FullStepThresholdForm : Form
    {
        public TextBox txtTransition;
        public Label lblUpper;

        public FullStepThresholdForm()
        {
            Label info = new Label()
            {
                Text = "Below the full step transition the motor runs in microsteps, above the upper threshold in full steps. In between it keeps its stepping mode.",
                Location = new Point(12, 9),
                Size = new Size(228, 56)
            };
            txtTransition = new TextBox() { Location = new Point(150, 70), Width = 90 };
            lblUpper = new Label() { Location = new Point(150, 100), AutoSize = true };
            txtTransition.TextChanged += TxtTransition_TextChanged;

            Controls.Add(info);
            Controls.Add(new Label() { Text = "Full step transition [Hz]", Location = new Point(12, 73), AutoSize = true });
            Controls.Add(txtTransition);
            Controls.Add(new Label() { Text = "Upper threshold [Hz]", Location = new Point(12, 100), AutoSize = true });
            Controls.Add(lblUpper);
            LimitsEditorForm.AddOkCancel(this, 130);
            Text = "Full step transition";
        }

        private void TxtTransition_TextChanged(object sender, EventArgs e)
        {
            double transition;
            double upper = double.NaN;
            // Text that does not parse, or a transition of zero or less, leaves upper as NaN,
            // which fails the upper > 0 test below, so the label shows "-".
            if (double.TryParse(txtTransition.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out transition) && transition > 0)
            {
                upper = FullStepThreshold.UpperThreshold(transition);
            }
            // Negative or infinite thresholds, which UpperThreshold gives for high transitions,
            // also show "-".
            lblUpper.Text = upper > 0 && !double.IsInfinity(upper) ? upper.ToString("F2") : "-";
        }
    }
}
