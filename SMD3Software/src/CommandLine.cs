using System;
using System.Drawing;
using System.Windows.Forms;
using Valberio.Extensions;
using WeifenLuo.WinFormsUI.Docking;

namespace SMD3_Software
{
    /// <summary>
    /// Read-only output of scripts and of the main window. Scripts write from their own thread, so
    /// every write runs on the UI thread and has landed when the call returns.
    /// </summary>
    public class CommandLine : DockContent, View
    {
        private RichTextBox output;
        private SMD3system _SMD3system;
        private bool _FormActive = false;

        public bool FormActive { get => _FormActive; set => _FormActive = value; }

        public event EventHandler<EventArgs> CommandLineClosed;

        public CommandLine()
        {
            output = new RichTextBox();
            output.ReadOnly = true;
            output.BackColor = SystemColors.Window;
            output.BorderStyle = BorderStyle.None;
            output.Dock = DockStyle.Fill;
            output.Font = new Font(FontFamily.GenericMonospace, 9F);

            Controls.Add(output);
            ClientSize = new Size(600, 150);
            Name = "CommandLine";
            Text = "Command line";
            Load += CommandLine_Load;
            FormClosing += CommandLine_FormClosing;
        }

        /// <summary>
        /// Makes this the system's command line; nothing else sets SMD3system.commandLine.
        /// </summary>
        public void WireUp(SMD3system paramSmdSystem)
        {
            if (_SMD3system != null)
            {
                _SMD3system.RemoveObserver(this);
            }
            _SMD3system = paramSmdSystem;
            paramSmdSystem.commandLine = this;
            paramSmdSystem.AddObserver(this);
        }

        /// <summary>
        /// The output holds no model state, so there is nothing to refresh.
        /// </summary>
        public void Update(SMD3system paramSmdSystem)
        {
        }

        /// <summary>
        /// Writes a plain line.
        /// </summary>
        public void WriteOutput(string text)
        {
            Write(text + "\n", SystemColors.WindowText, FontStyle.Regular);
        }

        /// <summary>
        /// Writes the entry's time and message, coloured by its level.
        /// </summary>
        public void WriteOutput(EventLogEntry entry)
        {
            string line = "[" + entry.Timestamp.ToString("HH:mm:ss") + "] " + entry.Message + "\n";
            switch (entry.Level)
            {
                case Level.Debug_Error:
                    Write(line, Color.Red, FontStyle.Regular);
                    break;
                case Level.Debug_Pause:
                    Write(line, Color.DarkOrange, FontStyle.Bold);
                    break;
                case Level.Debug_Resume:
                    Write(line, Color.Green, FontStyle.Bold);
                    break;
                default:
                    Write(line, SystemColors.WindowText, FontStyle.Regular);
                    break;
            }
        }

        /// <summary>
        /// Marks that the last action has ended and the next may start.
        /// </summary>
        public void WriteWaitNewAction()
        {
            Write("> ", Color.Gray, FontStyle.Regular);
        }

        public void ClearOutput()
        {
            if (IsDisposed)
            {
                return;
            }
            this.SafeInvoke(() => output.Clear());
        }

        private void Write(string text, Color color, FontStyle style)
        {
            if (IsDisposed)
            {
                return;
            }
            this.SafeInvoke(() =>
            {
                output.AppendText(text, color, output.BackColor, style);
                output.ScrollToCaret();
            });
        }

        private void CommandLine_Load(object sender, EventArgs e)
        {
            FormActive = true;
            CommandLineClosed?.Invoke(this, null);
        }

        private void CommandLine_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormActive = false;
            CommandLineClosed?.Invoke(this, null);
        }
    }
}
