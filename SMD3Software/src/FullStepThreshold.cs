/*
 * Lets a property grid edit the full step transition frequency through a modal
 * FullStepThresholdForm, and computes the upper threshold that the form shows beside it. EditValue
 * puts the current value into the form's text box. Only an OK with text that parses as a number
 * replaces the value; every other outcome returns the old value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace SMD3_Software
{
    /// <summary>
    /// Edits the full step transition in a dialog that also shows the upper threshold the device
    /// derives from it (see SMD3model.microstepTransition_UpperThreshold).
    /// </summary>
    public class FullStepThreshold : UITypeEditor
    {
        /// <summary>
        /// The device's upper threshold for a transition frequency, computed as
        /// SMD3model.microstepTransition_UpperThreshold does.
        /// </summary>
        public static double UpperThreshold(double transition)
        {
            const double Fclk = 12000000;
            // Worked for 1000 Hz: 12000000 / 1000 / 256 = 46.875, cut to 46; 46 * 31 / 32 - 1 =
            // 43.5625, floored to 43; 12000000 / 43 / 256 = 1090.116..., returned as 1090.12.
            double tmp = (int)(Fclk / transition / 256);
            tmp = Math.Floor(tmp * 31 / 32 - 1);
            // For high transitions the divisor reaches 0 or below (20000 Hz: 2 becomes
            // floor(0.9375) = 0), giving an infinite or negative result; FullStepThresholdForm
            // shows "-" for those.
            tmp = Fclk / tmp / 256;
            // Rounds to two decimals by formatting and parsing back in the current culture.
            return Convert.ToDouble(tmp.ToString("F2"));
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService editorService = provider?.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Without the editor service no dialog can be shown, so the value is left as it was.
            if (editorService == null)
            {
                return value;
            }
            using (FullStepThresholdForm form = new FullStepThresholdForm())
            {
                if (value != null)
                {
                    form.txtTransition.Text = Convert.ToDouble(value).ToString(CultureInfo.CurrentCulture);
                }
                double transition;
                // The parsed number is returned even if it is zero or negative; the form only
                // declines to show a threshold for those.
                if (editorService.ShowDialog(form) == DialogResult.OK &&
                    double.TryParse(form.txtTransition.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out transition))
                {
                    return transition;
                }
            }
            return value;
        }
    }
}
