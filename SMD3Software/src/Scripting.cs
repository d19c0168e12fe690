/*
 * Runs user scripts on a Jint engine kept for the life of the object, with ScriptingApi methods
 * bound as script globals, and turns the engine's debug callbacks into breakpoint, step, pause and
 * stop control. Execute runs a script on the calling thread and blocks until it ends. While it
 * runs, Engine_Step is called as statements execute and Engine_Break at registered breakpoints.
 * Those callbacks and DelayLoop wait in polling loops until DebuggingActionState, PauseExecution
 * or StopExecution change, so these must be set from another thread. Position and state go out
 * through the BreakpointLine, NotifyChanges and NewLogEntry events, and a stop request ends the
 * run by throwing an exception that Execute logs.
 */
using System;
using System.Collections.Generic;
using Jint.Native.Object;
using Jint;
using System.Reflection;
using Jint.Native;
using System.Windows.Forms;
using Jint.Runtime.Debugger;
using System.Threading;
using Jint.Parser.Ast;
using System.Diagnostics;
using System.Linq;

namespace SMD3_Software
{
    public class Scripting
    {
        /// <summary>
        /// Sent as the sender of NotifyChanges each time DebuggingState changes.
        /// </summary>
        public enum DebuggingStatus
        {
            Idle,
            Is_Running,
            On_Breakpoint,
            On_Pause,
        }

        /// <summary>
        /// Read by the waiting loops in Engine_Step and Engine_Break; every action other than Wait
        /// is consumed once and reset to Wait before the loop returns.
        /// </summary>
        public enum DebuggingAction
        {
            Wait,
            Step_Into,
            Step_Over,
            Step_Out,
            Continue,
        }

        private Engine engine;
        Stopwatch stopwatch;

        public ScriptingApi smd;

        /// <summary>
        /// Set by a step action so that the next Step callback stops on whatever statement it lands
        /// on.
        /// </summary>
        bool RequestCurrentLineBreakPoint = false;
        string runningScriptTitle;
        string ExecutionStoppedTxt;
        string ExecutionPausedTxt;
        string ExecutionResumedTxt;
        string ExecutionTerminatedTxt;

        public event EventHandler<EventArgs> BreakpointLine;
        public event EventHandler<EventArgs> NotifyChanges;
        public event EventHandler<EventLogEntryEventArgs> NewLogEntry;

        /// <summary>
        /// Every status message is built from the title here, so it must be set before a run; if it
        /// is unset, the messages begin with an empty title.
        /// </summary>
        public string RunningScriptTitle
        {
            get { return runningScriptTitle; }
            set
            {
                runningScriptTitle = value;
                ExecutionStoppedTxt = runningScriptTitle + " has been stopped";
                ExecutionPausedTxt = runningScriptTitle + " has been paused";
                ExecutionResumedTxt = runningScriptTitle + " has been resumed";
                ExecutionTerminatedTxt = runningScriptTitle + " is terminated";
            }
        }
        int scriptLine;
        public int ScriptLine
        {
            get { return scriptLine; }
            set { scriptLine = value; }
        }

        /// <summary>
        /// Polled by the step, pause and delay loops; true ends the run by throwing at the next
        /// poll.
        /// </summary>
        bool _stopExecution;
        public bool StopExecution
        {
            get { return _stopExecution; }
            set { _stopExecution = value; }
        }

        /// <summary>
        /// While true, the next Step callback or a running delay blocks until it is cleared.
        /// </summary>
        bool pauseExecution;
        public bool PauseExecution
        {
            get { return pauseExecution; }
            set { pauseExecution = value; }
        }

        public DebuggingAction DebuggingActionState;
        DebuggingStatus debuggingState;

        public DebuggingStatus DebuggingState
        {
            get { return debuggingState; }
            set
            {
                // Events fire only on a real change, so the Is_Running assignment made on every
                // statement raises nothing after the first. Entering Idle clears pause, stop and
                // pending step requests so the next run begins without them.
                if (value != debuggingState)
                {
                    debuggingState = value;
                    if (debuggingState == DebuggingStatus.Idle)
                    {
                        PauseExecution = false;
                        StopExecution = false;
                        RequestCurrentLineBreakPoint = false;
                    }
                    // The sender is the new status rather than this object, and the arguments are
                    // null.
                    if (NotifyChanges != null)
                        NotifyChanges(debuggingState, null);
                }
            }
        }

        /// <summary>
        /// Line of the most recent step stop, -1 before any.
        /// </summary>
        int Temporarybreakpoint = -1;

        public Scripting()
        {
            // DebugMode makes the engine raise Step and Break, and both handlers run on the thread
            // that called Execute.
            engine = new Engine(cfg => cfg.DebugMode());

            engine.Break += Engine_Break;
            engine.Step += Engine_Step;

            SetUpEngine();
        }

        /// <summary>
        /// This function is invoked with the Step mode in the debug console
        /// </summary>
        private StepMode Engine_Step(object sender, DebugInformation e)
        {
            ScriptLine = e.CurrentStatement.Location.Start.Line;
            if (RequestCurrentLineBreakPoint)
            {
                Temporarybreakpoint = ScriptLine;
            }
            if (Temporarybreakpoint == ScriptLine)
            {
                if (RequestCurrentLineBreakPoint)
                {
                    DebuggingState = DebuggingStatus.On_Breakpoint;
                    RequestCurrentLineBreakPoint = false;
                    if (BreakpointLine != null)
                        BreakpointLine(ScriptLine, null);

                    // Polls every 10 ms; Wait keeps looping unless a stop is requested, which
                    // throws, and each other action is reset to Wait before returning so it acts
                    // once.
                    while (true)
                    {
                        switch (DebuggingActionState)
                        {
                            case DebuggingAction.Wait:
                                {
                                    if (StopExecution)
                                        throw new Exception(ExecutionStoppedTxt);
                                    break;
                                }
                            case DebuggingAction.Continue:
                                {
                                    DebuggingActionState = DebuggingAction.Wait;
                                    // Continue sets no request, so later statements run until a
                                    // registered breakpoint, a pause or a stop.
                                    return StepMode.Into;
                                }
                            case DebuggingAction.Step_Into:
                                {
                                    RequestCurrentLineBreakPoint = true;
                                    DebuggingActionState = DebuggingAction.Wait;
                                    return StepMode.Into;
                                }
                            case DebuggingAction.Step_Out:
                                {
                                    RequestCurrentLineBreakPoint = true;
                                    DebuggingActionState = DebuggingAction.Wait;
                                    return StepMode.Out;
                                }
                            case DebuggingAction.Step_Over:
                                {
                                    RequestCurrentLineBreakPoint = true;
                                    DebuggingActionState = DebuggingAction.Wait;
                                    return StepMode.Over;
                                }
                        }
                        Thread.Sleep(10);
                    }
                }
            }

            // A pause reports line -1 to BreakpointLine listeners, then blocks until
            // PauseExecution is cleared; a stop during the pause throws.
            if (PauseExecution)
            {
                Log(new EventLogEntry(Level.Debug_Pause, "Line " + scriptLine + ": " + ExecutionPausedTxt));
                if (BreakpointLine != null)
                    BreakpointLine(-1, null);
                DebuggingState = DebuggingStatus.On_Pause;
                while (PauseExecution)
                {
                    if (StopExecution)
                        throw new Exception(ExecutionStoppedTxt);
                    Thread.Sleep(10);
                }
                Log(new EventLogEntry(Level.Output, ExecutionResumedTxt));
                PauseExecution = false;
            }


            if (StopExecution)
                throw new Exception(ExecutionStoppedTxt);

            // Every statement costs at least 1 ms of sleep, and returning Into keeps this callback
            // running for each following statement.
            DebuggingState = DebuggingStatus.Is_Running;
            Thread.Sleep(1);
            return StepMode.Into;
        }

        /// <summary>
        /// This function is invoked when a breakpoint is reached
        /// </summary>
        private StepMode Engine_Break(object sender, DebugInformation e)
        {
            scriptLine = e.CurrentStatement.Location.Start.Line;

            // Blocks like the step path; a Step_* choice sets the request so the next Step
            // callback stops on the first statement reached under the returned mode.
            DebuggingState = DebuggingStatus.On_Breakpoint;
            if (BreakpointLine != null)
                BreakpointLine(scriptLine, null);
            while (true)
            {
                switch (DebuggingActionState)
                {
                    case DebuggingAction.Wait:
                        {
                            if (StopExecution)
                                throw new Exception(ExecutionStoppedTxt);
                            break;
                        }
                    case DebuggingAction.Continue:
                        {
                            DebuggingActionState = DebuggingAction.Wait;
                            return StepMode.Into;
                        }
                    case DebuggingAction.Step_Into:
                        {
                            RequestCurrentLineBreakPoint = true;
                            DebuggingActionState = DebuggingAction.Wait;
                            return StepMode.Into;
                        }
                    case DebuggingAction.Step_Out:
                        {
                            RequestCurrentLineBreakPoint = true;
                            DebuggingActionState = DebuggingAction.Wait;
                            return StepMode.Out;
                        }
                    case DebuggingAction.Step_Over:
                        {
                            RequestCurrentLineBreakPoint = true;
                            DebuggingActionState = DebuggingAction.Wait;
                            return StepMode.Over;
                        }
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Raises NewLogEntry with this object as sender; with no subscriber the entry is dropped.
        /// </summary>
        void Log(EventLogEntry entry)
        {
            if (NewLogEntry != null)
                NewLogEntry(this, new EventLogEntryEventArgs(entry));
        }

        public void AddBreakpoint(BreakPoint bp)
        {
            // Converted with the one-based outputLine, not internalLine; if the list already
            // contains an equal breakpoint, none is added.
            var jintbp = new Jint.Runtime.Debugger.BreakPoint(bp.outputLine, bp.columnStart);
            if (!engine.BreakPoints.Contains(jintbp))
            {
                engine.BreakPoints.Add(jintbp);
            }
        }
        public void RemoveBreakpoint(BreakPoint bp)
        {
            // Matches on line only, so every breakpoint on that line is removed, whatever its
            // column.
            engine.BreakPoints.RemoveAll(x => x.Line == bp.outputLine);
        }
        public void AddBreakpoints(List<BreakPoint> breakpoints)
        {
            foreach (var bp in breakpoints)
            {
                AddBreakpoint(bp);
            }
        }
        public void ClearBreakpoints()
        {
            engine.BreakPoints.Clear();
        }


        /// <summary>
        /// Blocks until the script ends or is stopped, and leaves the state Idle on every path,
        /// which resets the pause, stop and step flags.
        /// </summary>
        public void Execute(string script)
        {

            try
            {
                DebuggingState = DebuggingStatus.Is_Running;
                // The engine persists between runs, so these rebinds undo any reassignment of smd
                // or Math made by an earlier script.
                engine.SetValue("smd", smd);
                engine.SetValue("Math", engine.Math);
                engine.Execute(script);
                
                Log(new EventLogEntry(Level.Output, ExecutionTerminatedTxt));
                // Line -1 tells BreakpointLine listeners that no line is current.
                ScriptLine = -1;
                if (BreakpointLine != null)
                    BreakpointLine(scriptLine, null);
            }
            catch (Jint.Runtime.JavaScriptException ex)
            {
                // An empty message is replaced by the word Error after the line number.
                if (ex.Message != "")
                    Log(new EventLogEntry(Level.Debug_Error, "Line " + ex.LineNumber + ": " + ex.Message));
                else
                    Log(new EventLogEntry(Level.Debug_Error, "Line " + ex.LineNumber + ": Error"));

                if (BreakpointLine != null)
                    BreakpointLine(scriptLine, null);
            }
            catch (TargetInvocationException ex)
            {
                // Reports the inner exception's message, the error thrown by the host method that
                // was invoked through reflection.
                Log(new EventLogEntry(Level.Debug_Error, "Line " + scriptLine + ": " + ex.InnerException.Message));
                if (BreakpointLine != null)
                    BreakpointLine(scriptLine, null);
            }
            catch (InvalidCastException ex)
            {
                Log(new EventLogEntry(Level.Debug_Error, "Line " + scriptLine + ": " + ex.Message));
                if (BreakpointLine != null)
                    BreakpointLine(scriptLine, null);
            }
            catch (Jint.Parser.ParserException ex)
            {
                // Parse errors get no line prefix; only the parser's message and the stop text are
                // logged.
                Log(new EventLogEntry(Level.Debug_Error, ex.Message + ". " + ExecutionStoppedTxt));
                if (BreakpointLine != null)
                    BreakpointLine(scriptLine, null);
            }
            catch (ArgumentException ex)
            {
                Log(new EventLogEntry(Level.Debug_Error, "Line " + scriptLine + ": " + ExecutionStoppedTxt + ". " + ex.Message));
                if (BreakpointLine != null)
                    BreakpointLine(scriptLine, null);
            }

            catch (Exception ex)
            {
                // This catch-all path only logs and raises no BreakpointLine event.
                Log(new EventLogEntry(Level.Debug_Error, "Line " + scriptLine + ": " + ex.Message));
            }
            // Reached after success or any caught error, so listeners always see the return to
            // Idle.
            DebuggingState = DebuggingStatus.Idle;
        }

        /// <summary>
        /// Waits ms milliseconds of unpaused time; if a stop is already requested it returns at
        /// once without throwing.
        /// </summary>
        public void Delay(long ms)
        {
            stopwatch = new Stopwatch();
            stopwatch.Start();
            if (!StopExecution)
            {
                stopwatch.Restart();
                DelayLoop(stopwatch, 0, ms);
            }
        }

        /// <summary>
        /// sw and the stopwatch field are the same object here. Polls about every millisecond until
        /// elapsed time passes msTarget or a stop or pause arrives, so Delay(1000) returns once
        /// more than 1000 ms have elapsed.
        /// </summary>
        void DelayLoop(Stopwatch sw, long msStart, long msTarget)
        {
            while (msStart <= msTarget && !StopExecution && !PauseExecution)
            {
                msStart = stopwatch.ElapsedMilliseconds;
                Thread.Sleep(1);
            }
            // Stopping the clock here keeps paused time out of the count.
            stopwatch.Stop();
            if (StopExecution)
                throw new Exception(ExecutionStoppedTxt);

            if (PauseExecution)
            {
                Log(new EventLogEntry(Level.Debug_Pause, "Line " + scriptLine + ": " + ExecutionPausedTxt));
                if (BreakpointLine != null)
                    BreakpointLine(-1, null);
                DebuggingState = DebuggingStatus.On_Pause;

                while (PauseExecution)
                {
                    if (StopExecution)
                        throw new Exception(ExecutionStoppedTxt);
                    Thread.Sleep(10);
                }
                Log(new EventLogEntry(Level.Debug_Resume, "Line " + scriptLine + ": " + ExecutionResumedTxt));
                PauseExecution = false;
            }
            // Elapsed time short of the target means a pause ended the loop. Start, unlike
            // Restart, keeps the time already counted: Delay(1000) paused at 400 ms resumes from
            // 400 and returns once it passes 1000.
            if (msStart < msTarget)
            {
                stopwatch.Start();
                DelayLoop(sw, msStart, msTarget);
            }
        }

        void SetUpEngine()
        {

            // Each SetValue name becomes a global function in scripts.
            smd = new ScriptingApi();
            // The delegates below capture this ScriptingApi instance directly, so later
            // reassigning the public smd field changes only the smd global and the names the
            // closing loop rebinds.
            engine.SetValue("smd", smd);
            engine.SetValue("Log", new Action<string>(smd.Log));
            engine.SetValue("ClearLog", new Action(smd.ClearLog));
            engine.SetValue("Delayms", new Action<int>(smd.Delayms));
            engine.SetValue("DelaySeconds", new Action<int>(smd.DelaySeconds));
            engine.SetValue("Select", new Func<string[], bool>(smd.Select));
            engine.SetValue("SelectAll", new Action(smd.SelectAll));
            engine.SetValue("SelectNone", new Action(smd.SelectNone));
            engine.SetValue("Name", new Func<string, string, bool>(smd.Name));
            engine.SetValue("Add", new Func<string, bool>(smd.Add));
            engine.SetValue("Remove", new Func<string, bool>(smd.Remove));
            engine.SetValue("RemoveAll", new Action(smd.RemoveAll));
            engine.SetValue("ConnectAll", new Action(smd.ConnectAll));
            engine.SetValue("DisconnectAll", new Action(smd.DisconnectAll));
            engine.SetValue("Serial", new Func<string[]>(smd.Serial));
            engine.SetValue("FirmwareVersion", new Func<double[]>(smd.FirmwareVersion));
            engine.SetValue("Clear", new System.Action(smd.Clear));
            engine.SetValue("Load", new System.Action(smd.Load));
            engine.SetValue("Store", new System.Action(smd.Store));
            engine.SetValue("FactoryReset", new System.Action(smd.FactoryReset));
            engine.SetValue("Identify", new Action<bool>(smd.Identify));
            // Binding a name again replaces its first value, so each such pair leaves the getter
            // bound. The closing loop then replaces every name for which ScriptingApi declares
            // exactly two public instance methods, whether bound once or twice here, with a
            // function that looks the method up on the smd global at each call.
            engine.SetValue("Identify", new Func<bool[]>(smd.Identify));
            engine.SetValue("Mode", new Action<int>(smd.Mode));
            engine.SetValue("Mode", new Func<int[]>(smd.Mode));
            engine.SetValue("JoystickMode", new Action<int>(smd.JoystickMode));
            engine.SetValue("JoystickMode", new Func<int[]>(smd.JoystickMode));
            engine.SetValue("JoystickAutoSelect", new Action<bool>(smd.JoystickAutoSelect));
            engine.SetValue("JoystickAutoSelect", new Func<bool[]>(smd.JoystickAutoSelect));
            engine.SetValue("UseExternalEnable", new Action<bool>(smd.UseExternalEnable));
            engine.SetValue("UseExternalEnable", new Func<bool[]>(smd.UseExternalEnable));
            engine.SetValue("ErrorFlags", new Func<int[]>(smd.ErrorFlags));
            engine.SetValue("ConfigurationErrorFlag", new Func<bool[]>(smd.ConfigurationErrorFlag));
            engine.SetValue("EmergencyStopFlag", new Func<bool[]>(smd.EmergencyStopFlag));
            engine.SetValue("ExternalInhibitFlag", new Func<bool[]>(smd.ExternalInhibitFlag));
            engine.SetValue("MotorOverTemperatureFlag", new Func<bool[]>(smd.MotorOverTemperatureFlag));
            engine.SetValue("MotorShortFlag", new Func<bool[]>(smd.MotorShortFlag));
            engine.SetValue("TemperatureSensorOpenFlag", new Func<bool[]>(smd.TemperatureSensorOpenFlag));
            engine.SetValue("TemperatureSensorShortedFlag", new Func<bool[]>(smd.TemperatureSensorShortedFlag));
            engine.SetValue("StatusFlags", new Func<int[]>(smd.StatusFlags));
            engine.SetValue("BakeActiveFlag", new Func<bool[]>(smd.BakeActiveFlag));
            engine.SetValue("ExternalEnableFlag", new Func<bool[]>(smd.ExternalEnableFlag));
            engine.SetValue("IdentModeActiveFlag", new Func<bool[]>(smd.IdentModeActiveFlag));
            engine.SetValue("JoystickConnectedFlag", new Func<bool[]>(smd.JoystickConnectedFlag));
            engine.SetValue("LimitNegativeFlag", new Func<bool[]>(smd.LimitNegativeFlag));
            engine.SetValue("LimitPositiveFlag", new Func<bool[]>(smd.LimitPositiveFlag));
            engine.SetValue("MotorStandbyFlag", new Func<bool[]>(smd.MotorStandbyFlag));
            engine.SetValue("TargetVelocityReachedFlag", new Func<bool[]>(smd.TargetVelocityReachedFlag));
            engine.SetValue("MoveVelocity", new Action<string>(smd.MoveVelocity));
            engine.SetValue("MoveAbsolute", new Action<int>(smd.MoveAbsolute));
            engine.SetValue("MoveRelative", new Action<int>(smd.MoveRelative));
            engine.SetValue("StartBake", new Action(smd.StartBake));
            engine.SetValue("StartHome", new Action<String>(smd.StartHome));
            engine.SetValue("Stop", new Action(smd.Stop));
            engine.SetValue("QuickStop", new Action(smd.QuickStop));
            engine.SetValue("EmergencyStop", new Action(smd.EmergencyStop));
            engine.SetValue("SensorSelect", new Action<int>(smd.SensorSelect));
            engine.SetValue("SensorSelect", new Func<int[]>(smd.SensorSelect));
            engine.SetValue("MotorTemperature", new Func<double[]>(smd.MotorTemperature));
            engine.SetValue("RunCurrent", new Action<double>(smd.RunCurrent));
            engine.SetValue("RunCurrent", new Func<double[]>(smd.RunCurrent));
            engine.SetValue("AccelerationCurrent", new Action<double>(smd.AccelerationCurrent));
            engine.SetValue("AccelerationCurrent", new Func<double[]>(smd.AccelerationCurrent));
            engine.SetValue("HoldCurrent", new Action<double>(smd.HoldCurrent));
            engine.SetValue("HoldCurrent", new Func<double[]>(smd.HoldCurrent));
            engine.SetValue("PowerdownDelay", new Action<double>(smd.PowerdownDelay));
            engine.SetValue("PowerdownDelay", new Func<double[]>(smd.PowerdownDelay));
            engine.SetValue("CurrentReductionDelay", new Action<double>(smd.CurrentReductionDelay));
            engine.SetValue("CurrentReductionDelay", new Func<double[]>(smd.CurrentReductionDelay));
            engine.SetValue("Freewheel", new Action<int>(smd.Freewheel));
            engine.SetValue("Freewheel", new Func<int[]>(smd.Freewheel));
            engine.SetValue("Resolution", new Action<int>(smd.Resolution));
            engine.SetValue("Resolution", new Func<int[]>(smd.Resolution));
            engine.SetValue("LimitsEnable", new Action<bool>(smd.LimitsEnable));
            engine.SetValue("LimitsEnable", new Func<bool[]>(smd.LimitsEnable));
            engine.SetValue("LimitPositiveEnable", new Action<bool>(smd.LimitPositiveEnable));
            engine.SetValue("LimitPositiveEnable", new Func<bool[]>(smd.LimitPositiveEnable));
            engine.SetValue("LimitNegativeEnable", new Action<bool>(smd.LimitNegativeEnable));
            engine.SetValue("LimitNegativeEnable", new Func<bool[]>(smd.LimitNegativeEnable));
            engine.SetValue("LimitPositivePolarity", new Action<bool>(smd.LimitPositivePolarity));
            engine.SetValue("LimitPositivePolarity", new Func<bool[]>(smd.LimitPositivePolarity));
            engine.SetValue("LimitNegativePolarity", new Action<bool>(smd.LimitNegativePolarity));
            engine.SetValue("LimitNegativePolarity", new Func<bool[]>(smd.LimitNegativePolarity));
            engine.SetValue("LimitsPolarity", new Action<bool>(smd.LimitsPolarity));
            engine.SetValue("LimitsStopMode", new Action<bool>(smd.LimitsStopMode));
            engine.SetValue("LimitsStopMode", new Func<bool[]>(smd.LimitsStopMode));
            engine.SetValue("Acceleration", new Action<double>(smd.Acceleration));
            engine.SetValue("Acceleration", new Func<double[]>(smd.Acceleration));
            engine.SetValue("Deceleration", new Action<double>(smd.Deceleration));
            engine.SetValue("StartFrequency", new Action<double>(smd.StartFrequency));
            engine.SetValue("StartFrequency", new Func<double[]>(smd.StartFrequency));
            engine.SetValue("StopFrequency", new Action<double>(smd.StopFrequency));
            engine.SetValue("StopFrequency", new Func<double[]>(smd.StopFrequency));
            engine.SetValue("StepFrequency", new Action<double>(smd.StepFrequency));
            engine.SetValue("StepFrequency", new Func<double[]>(smd.StepFrequency));
            engine.SetValue("ActualStepFrequency", new Func<double[]>(smd.ActualStepFrequency));
            engine.SetValue("ActualPosition", new Action<int>(smd.ActualPosition));
            engine.SetValue("ActualPosition", new Func<double[]>(smd.ActualPosition));
            engine.SetValue("RelativePosition", new Action<int>(smd.RelativePosition));
            engine.SetValue("RelativePosition", new Func<double[]>(smd.RelativePosition));
            engine.SetValue("ZerowaitTime", new Action<double>(smd.ZerowaitTime));
            engine.SetValue("ZerowaitTime", new Func<double[]>(smd.ZerowaitTime));
            engine.SetValue("MicrostepTransition", new Action<double>(smd.MicrostepTransition));
            engine.SetValue("MicrostepTransition", new Func<double[]>(smd.MicrostepTransition));
            engine.SetValue("StepEdge", new Action<bool>(smd.StepEdge));
            engine.SetValue("StepEdge", new Func<bool[]>(smd.StepEdge));
            engine.SetValue("StepInterpolation", new Action<bool>(smd.StepInterpolation));
            engine.SetValue("StepInterpolation", new Func<bool[]>(smd.StepInterpolation));
            engine.SetValue("BakeTemperature", new Action<int>(smd.BakeTemperature));
            engine.SetValue("BakeTemperature", new Func<int[]>(smd.BakeTemperature));
            // A name bound twice above calls smd's method, which picks the getter or the setter
            // by the arguments.
            foreach (var name in typeof(ScriptingApi).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                .GroupBy(m => m.Name).Where(g => g.Count() == 2).Select(g => g.Key))
                engine.SetValue(name, new Jint.Runtime.Interop.ClrFunctionInstance(engine,
                    (thisObj, args) => engine.GetValue("smd").AsObject().Get(name).Invoke(engine.GetValue("smd"), args)));
        }
    }
}
