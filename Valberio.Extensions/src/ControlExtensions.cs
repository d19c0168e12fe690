/*
 * Runs a callback on the control's UI thread, using a blocking Invoke only when the caller is on a
 * different thread.
 */
using System.Windows.Forms;

namespace Valberio.Extensions
{
    public static class ControlExtensions
    {
        public delegate void InvokeHandler();

        public static void SafeInvoke(this Control control, InvokeHandler handler)
        {
            if (control.InvokeRequired)
            {
                control.Invoke(handler);
            }
            else
            {
                handler();
            }
        }
    }
}
