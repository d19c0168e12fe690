using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SMD3.Tests
{
    /// <summary>
    /// Finding and clicking controls by name, and waiting while this thread's messages are pumped so
    /// that workers invoking onto the forms go on.
    /// </summary>
    internal static class FormTesting
    {
        public static T Find<T>(System.Windows.Forms.Control parent, string name) where T : System.Windows.Forms.Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(System.Windows.Forms.Control parent, string name)
        {
            Find<Button>(parent, name).PerformClick();
        }

        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    return false;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return true;
        }
    }
}
