/*
 * Hosts the script editors and drives script runs through one Scripting instance. Editors open as
 * tabbed documents in innerDock1, and the active one becomes scriptFocused. Start copies the
 * focused editor's text and breakpoints and queues the run for a background worker, so the UI
 * thread stays free while sc.Execute blocks. The other controls (stop, pause, step, continue) only
 * set flags or actions on sc, and which of them take effect depends on sc.DebuggingState. Events
 * from sc come back here to update the editor's highlight and read-only state, write to the
 * command line and notify the SMD3 system, so WireUp must run before any of them fire.
 */
using System;
using System.Collections.Concurrent;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WeifenLuo.WinFormsUI.Docking;
using System.ComponentModel;
using System.Threading;
using SMD3_Software.Properties;

namespace SMD3_Software
{
    public partial class ScriptingForm : DockContent
    {
        //Form for the scripting area
        private ScriptEditorForm scriptFocused;
        /// <summary>
        /// The editor whose script is being executed. It can differ from scriptFocused once the
        /// user switches tabs, and it is null when the user has closed the running editor.
        /// </summary>
        private ScriptEditorForm scriptRunning;
        private Scripting sc;
        private BackgroundWorker bgw;
        /// <summary>
        /// Holds work for the background worker. Each item runs to completion before the next one
        /// starts.
        /// </summary>
        private ConcurrentQueue<Action> q;

        //SMD3 system
        private SMD3system _SMD3System;
        public event EventHandler<EventArgs> ScriptingClosed;
        public bool FormActive { get => _active; set => _active = value; }

        public List<ScriptEditorForm> scripts = new List<ScriptEditorForm>();

        private bool _active = false;

        public ScriptingForm()
        {
            InitializeComponent();
            DockAreas = DockAreas.Document | DockAreas.Float;

            innerDock1.dockPanel1.ActiveDocumentChanged += DockPanel1_ActiveDocumentChanged;

            // Both fields start as new editors that are never shown. This lets the handlers below
            // run before any real editor exists.
            scriptFocused = new ScriptEditorForm();
            scriptRunning = new ScriptEditorForm();

            sc = new Scripting();
            sc.NewLogEntry += Sc_NewLogEntry;
            sc.BreakpointLine += Sc_BreakpointLine;
            sc.NotifyChanges += Sc_NotifyChanges;

            // Reopens the last script path from the user settings. If the file no longer exists,
            // the form starts with no editors.
            string path = Settings.Default.LastScriptPath;
            if (File.Exists(path))
            {
                AddScript(File.ReadAllText(path), path);
                this.Text = "Editor - " + path;
            }


            q = new ConcurrentQueue<Action>();

            bgw = new BackgroundWorker();
            bgw.DoWork += Bgw_DoWork;
            bgw.WorkerSupportsCancellation = true;
            // The worker starts polling the queue right away and keeps running until BgwStop.
            BgwStart();
        }

        /// <summary>
        /// Fires when sc reports a change. While a run is not Idle, the running editor is locked so
        /// its text cannot drift from the code being executed.
        /// </summary>
        private void Sc_NotifyChanges(object sender, EventArgs e)
        {
            _SMD3System.NotifyObservers();
            if (scriptRunning != null)
            {
                if (sc.DebuggingState != Scripting.DebuggingStatus.Idle)
                {
                    scriptRunning.TextReadOnly(true);
                }
                else
                {
                    scriptRunning.TextReadOnly(false);
                }

            }

        }

        private void Sc_BreakpointLine(object sender, EventArgs e)
        {
            //sets the line of script currently being executed inside the script editor
            if (scriptRunning != null)
            {
                // The line number arrives as the event sender, not in the event args.
                scriptRunning.SetHighlightLine((int)sender);
            }
            _SMD3System.NotifyObservers();
        }

        /// <summary>
        /// Wires up the parent SMD3 system to the needed objects
        /// </summary>
        public void WireUp(SMD3system system)
        {
            _SMD3System = system;
            _SMD3System.scriptingForm = this;
            // Hands the system to the scripting engine's inner object as well, so script commands
            // can reach it.
            sc.smd.smd3System = system;
        }

        /// <summary>
        /// Triggers when a new entry is ready to be logged to the console
        /// </summary>
        private void Sc_NewLogEntry(object sender, EventLogEntryEventArgs e)
        {
            // A null args object means clear the console rather than write an entry.
            if (e != null)
            {
                _SMD3System.commandLine.WriteOutput(e.Entry);
            }
            else
            {
                _SMD3System.commandLine.ClearOutput();
            }
        }

        /// <summary>
        /// Detects when an editing window gains focus. Makes the scriptfocused variable equal to the current ScriptEditor
        /// </summary>
        private void DockPanel1_ActiveDocumentChanged(object sender, EventArgs e)
        {
            DockPanel x = (DockPanel)sender;
            // The cast assumes that every document in this dock panel is a ScriptEditorForm. The
            // value becomes null when the last tab closes.
            scriptFocused = (ScriptEditorForm)x.ActiveDocument;
            if (scriptFocused != null)
            {
                this.Text = "Editor - " + scriptFocused.path;
            }
            else
            {
                this.Text = "Editor";
            }

        }

        #region Script Modification Functions

        /// <summary>
        /// Adds a new script to the scripting editors
        /// </summary>
        public void AddScript()
        {
            ScriptEditorForm editorForm = new ScriptEditorForm();
            editorForm.Show(innerDock1.dockPanel1, DockState.Document);
            scripts.Add(editorForm);
            editorForm.FormClosing += Editor_FormClosing;
            editorForm.AddBreakpointLine += Editor_AddBreakpointLine;
            editorForm.RemoveBreakpointLine += Editor_RemoveBreakpointLine;
        }

        /// <summary>
        /// Same as AddScript() but for a file that is already loaded. Storing the path and text
        /// lets the window title and Start use them later.
        /// </summary>
        public void AddScript(string text, string path)
        {
            ScriptEditorForm editorForm = new ScriptEditorForm(text)
            {
                path = path
                ,
                editorText = text
            };
            editorForm.Show(innerDock1.dockPanel1, DockState.Document);
            scripts.Add(editorForm);
            editorForm.FormClosing += Editor_FormClosing;
            editorForm.AddBreakpointLine += Editor_AddBreakpointLine;
            editorForm.RemoveBreakpointLine += Editor_RemoveBreakpointLine;
        }

        /// <summary>
        /// Edits made while nothing runs are not forwarded, because Start reloads all breakpoints
        /// from the editor. During a run, a breakpoint is removed from sc only if the running
        /// editor no longer has one on that output line.
        /// </summary>
        private void Editor_RemoveBreakpointLine(object sender, EventArgs e)
        {
            BreakPoint bp = (BreakPoint)sender;
            if (sc.DebuggingState != Scripting.DebuggingStatus.Idle && scriptRunning != null &&
                !scriptRunning.Breakpoints.Any(x => x.outputLine == bp.outputLine))
                sc.RemoveBreakpoint(bp);
            _SMD3System.NotifyObservers();
        }
        private void Editor_AddBreakpointLine(object sender, EventArgs e)
        {
            BreakPoint bp = (BreakPoint)sender;
            // Matching is by output line only. A breakpoint from another editor is forwarded if
            // the running editor also has a breakpoint on that same line.
            if (sc.DebuggingState != Scripting.DebuggingStatus.Idle && scriptRunning != null &&
                scriptRunning.Breakpoints.Any(x => x.outputLine == bp.outputLine))
                sc.AddBreakpoint(bp);
            _SMD3System.NotifyObservers();
        }

        private void Editor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing any editor stops the current run, even if the closed editor is not the one
            // running. Idle, the flag would stop the next run at its first line. The running
            // editor is kept unless it is the one closing, so the end of the run unlocks it.
            if (scriptRunning == sender)
                scriptRunning = null;
            if (sc.DebuggingState != Scripting.DebuggingStatus.Idle)
                sc.StopExecution = true;
            // The Contains check keeps the removal harmless for an editor that was never added to
            // the list.
            if (scripts.Contains((ScriptEditorForm)sender))
            {
                scripts.Remove((ScriptEditorForm)sender);
            }
            _SMD3System.NotifyObservers();
        }
        #endregion
        #region Script Execution Control Functions
        /// <summary>
        /// Gets the title of the active script
        /// </summary>
        public string GetActiveScriptTitle()
        {
            // All four accessors below need a focused editor. scriptFocused is null after the last
            // tab closes or after the form closes.
            return scriptFocused.Text;
        }
        /// <summary>
        /// Gets the edited text for the active script
        /// </summary>
        public string GetActiveScriptText()
        {
            return scriptFocused.editorText;
        }

        public string GetActiveScriptPath()
        {
            return scriptFocused.path;
        }

        public void SetActiveScriptPath(string path)
        {
            scriptFocused.path = path;
        }

        /// <summary>
        /// Closes the active script
        /// </summary>
        public void CloseActiveScript()
        {
            scriptFocused?.Close();
        }

        public void UpdateActiveScriptText()
        {
            scriptFocused.UpdatedStartText();
        }

        /// <summary>
        /// Gets the title of the script that is currently running/executing
        /// </summary>
        public string GetRunningScriptTitle()
        {
            if (sc.DebuggingState != Scripting.DebuggingStatus.Idle)
            {
                // Returns null when idle, so a title is only reported for a live run.
                return sc.RunningScriptTitle;
            }
            return null;
        }

        /// <summary>
        /// Starts execution of script
        /// </summary>
        public void Start()
        {
            // A new run starts only from Idle. Calls made during a run are ignored.
            if (sc.DebuggingState == Scripting.DebuggingStatus.Idle)
            {
                scriptRunning = scriptFocused;
                scriptRunning.SetHighlightLine(-1);
                // Replaces the engine's breakpoints with the focused editor's current set. This
                // way breakpoints from an earlier run or another editor do not carry over.
                sc.ClearBreakpoints();
                sc.AddBreakpoints(scriptFocused.GetBreakpoints());
                sc.RunningScriptTitle = scriptFocused.Text;
                _SMD3System.commandLine.WriteOutput(scriptFocused.Text);
                // The text is copied here, so edits made after Start do not change the queued run.
                string text = scriptFocused.editorText;
                q.Enqueue(() =>
                {
                    // This runs on the worker thread, with the text taken when it was queued.
                    sc.Execute(text);
                    _SMD3System.commandLine.WriteWaitNewAction();
                    _SMD3System.NotifyObservers();
                });
            }
        }

        /// <summary>
        /// Stops script execution
        /// </summary>
        public void Stop()
        {
            // Requests a stop only when a run is active. Setting the flag while idle could affect
            // the next run.
            if (sc.DebuggingState != Scripting.DebuggingStatus.Idle)
            {
                sc.StopExecution = true;
            }
            if (scriptRunning != null)
                scriptRunning.SetHighlightLine(-1);
        }
        /// <summary>
        /// Pauses script execution
        /// </summary>
        public void Pause()
        {
            // Pausing is only accepted while running. From On_Breakpoint, the run is already
            // halted.
            if (sc.DebuggingState == Scripting.DebuggingStatus.Is_Running)
            {
                sc.PauseExecution = true;
                if (scriptRunning != null)
                    scriptRunning.SetHighlightLine(-1);
            }
        }

        public void StepInto()
        {
            // Step and continue actions are only accepted while halted on a breakpoint. In any
            // other state they are silently ignored.
            if (sc.DebuggingState == Scripting.DebuggingStatus.On_Breakpoint)
            {
                sc.DebuggingActionState = Scripting.DebuggingAction.Step_Into;
            }
        }

        public void StepOver()
        {
            if (sc.DebuggingState == Scripting.DebuggingStatus.On_Breakpoint)
            {
                sc.DebuggingActionState = Scripting.DebuggingAction.Step_Over;
            }
        }

        public void StepOut()
        {
            if (sc.DebuggingState == Scripting.DebuggingStatus.On_Breakpoint)
            {
                sc.DebuggingActionState = Scripting.DebuggingAction.Step_Out;
            }
        }

        public void Continue()
        {
            if (sc.DebuggingState == Scripting.DebuggingStatus.On_Breakpoint)
            {
                sc.DebuggingActionState = Scripting.DebuggingAction.Continue;
            }
            else if (sc.DebuggingState == Scripting.DebuggingStatus.On_Pause)
            {
                sc.PauseExecution = false;
            }
            // Passing -1 is how this form clears the line highlight whenever a run starts, stops,
            // pauses or continues.
            if (scriptRunning != null)
                scriptRunning.SetHighlightLine(-1);
        }

        /// <summary>
        /// Returns the debugging status of the scripting system
        /// </summary>
        public Scripting.DebuggingStatus DebuggingStatus()
        {
            return sc.DebuggingState;
        }

        /// <summary>
        /// Returns whether the scripting system has been asked to stop
        /// </summary>
        public bool GetStopExecution()
        {
            return sc.StopExecution;
        }

        /// <summary>
        /// Delays in the currently running script
        /// </summary>
        public void DelayScript(long ms)
        {
            sc.Delay(ms);
        }
        #endregion

        /// <summary>
        /// Marks the form active and raises ScriptingClosed with null args. Load and Activated do
        /// the same thing.
        /// </summary>
        private void ScriptingForm_Load(object sender, EventArgs e)
        {
            FormActive = true;
            ScriptingClosed?.Invoke(this, null);
        }

        private void ScriptingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cleanup happens only when the user closes the form, not when the form is closed for
            // other reasons.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                FormActive = false;
                // Cleared before the editors close, so Editor_FormClosing does not try to match
                // the running editor.
                scriptRunning = null;
                sc.StopExecution = true;
                // Each Close raises Editor_FormClosing, which removes that editor from scripts.
                // This is why the loop always reads index 0 and ends once the list is empty.
                while (scripts.Count > 0)
                    scripts[0].Close();
                scriptFocused = null;
                ScriptingClosed?.Invoke(this, null);
                _SMD3System.NotifyObservers();
            }
        }

        private void ScriptingForm_Activated(object sender, EventArgs e)
        {
            FormActive = true;
            ScriptingClosed?.Invoke(this, null);
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Polls about every millisecond and runs queued actions one at a time. A running
            // action stays at the head of the queue until it returns, so q is not empty for the
            // whole length of a script run.
            while (!bgw.CancellationPending)
            {
                if (!q.IsEmpty)
                {
                    Action act;
                    q.TryPeek(out act);
                    act.Invoke();
                    q.TryDequeue(out act);
                    
                }
                
                System.Threading.Thread.Sleep(1);
            }

        }

        public void BgwStart()
        {
            if (!bgw.IsBusy) { bgw.RunWorkerAsync(); }
        }

        public void BgwStop()
        {
            if (bgw.IsBusy) { bgw.CancelAsync(); }
        }
    }
}
