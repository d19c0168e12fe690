using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SMD3.Tests
{
    /// <summary>
    /// Finding and clicking controls by name, answering modal dialogs, and waiting while this thread's messages are pumped so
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

        /// <summary>
        /// Runs open and answers the modal dialogs that it opens, one answer each in turn, from a
        /// timer that ticks inside their modal loops. Fails when an answer fails or fewer dialogs opened.
        /// </summary>
        public static void Answer(Action open, params Action<Form>[] answers)
        {
            var pending = new System.Collections.Generic.Queue<Action<Form>>(answers);
            Form answered = null;
            Exception failure = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                    if (dialog == null || dialog == answered || pending.Count == 0)
                        return;
                    answered = dialog;
                    try
                    {
                        pending.Dequeue()(dialog);
                    }
                    catch (Exception ex)
                    {
                        // Thrown out of the modal loop, it would open the unhandled exception dialog.
                        failure = ex;
                        dialog.Close();
                    }
                };
                timer.Start();
                open();
            }
            if (failure != null)
                throw new InvalidOperationException("an answer failed", failure);
            if (pending.Count > 0)
                throw new InvalidOperationException(pending.Count + " dialog(s) did not open");
        }

        /// <summary>
        /// An answer that fills the dialog, then presses the button that shows this text.
        /// </summary>
        public static Action<Form> Press(string button, Action<Form> fill = null)
        {
            return dialog =>
            {
                fill?.Invoke(dialog);
                dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
            };
        }

        /// <summary>
        /// A private field of the owner, such as a form's panel or menu item.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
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
