using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SMD3_Software;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static SMD3.Tests.FormTesting;

namespace SMD3.Tests
{
    /// <summary>
    /// Scripts run through ScriptingForm, Scripting and ScriptingApi as the program joins them, on
    /// dummy devices and a stand-in device; then the script editor's own rules.
    /// </summary>
    public class ScriptingTests
    {
        [Fact]
        public void AScriptSelectsDevicesSetsAndReadsASettingAndLogsIt()
        {
            using (var device = new StandInDevice())
            using (var bench = new Bench(device))
            {
                string output = bench.Run("Select(['Dummy1', 'Dev']);\nRunCurrent(0.5);\nLog('run current ' + RunCurrent());");

                Assert.Contains("run current 0.5,0.5", output);
                Assert.Contains("is terminated", output);
                Assert.Equal(0.5, bench.Device("Dev").runCurrent);
                Assert.Equal(0.5, bench.Device("Dummy1").runCurrent);
                Assert.NotEqual(0.5, bench.Device("Dummy0").runCurrent);
            }
        }

        [Fact]
        public void AScriptErrorIsReportedWithItsLine()
        {
            using (var bench = new Bench(null))
            {
                Assert.Contains("Line 2: foo is not defined", bench.Run("var a = 1;\nfoo();\nLog('after');"));
            }
        }

        [Fact]
        public void RefusedCallsEndTheScriptWithTheirMessage()
        {
            using (var device = new StandInDevice())
            using (var bench = new Bench(device))
            {
                // Mode(0) must set the mode (step and direction), so the move is refused.
                Assert.Contains("Line 3: Dev ERR -6 Not possibile in mode", bench.Run("Select(['Dev']);\nMode(0);\nMoveAbsolute(100);"));
                Assert.Contains("Line 2: No devices selected", bench.Run("SelectNone();\nRunCurrent(0.5);"));
                Assert.Contains("Line 1: Value out of range", bench.Run("SelectAll(); MoveAbsolute(9000000);"));
            }
        }

        [Fact]
        public void ABreakpointStopsAtItsLineUntilContinue()
        {
            using (var bench = new Bench(null))
            using (var widgets = new WidgetsForm(bench.System))
            {
                // The widgets window polls on while a run is held, also for a drive whose
                // controller widget is not open.
                bench.Device("Dummy0").ControllerFormActive = true;
                widgets.Show();
                ScriptEditorForm editor = bench.Open("Log('first');\nLog('second');\nLog('third');");
                editor.ToggleBreakpoint(1);
                bench.Scripting.Start();

                Assert.True(WaitFor(() => bench.Scripting.DebuggingStatus() == Scripting.DebuggingStatus.On_Breakpoint));
                Assert.Contains("first", bench.Output());
                Assert.DoesNotContain("second", bench.Output());
                Assert.False(WaitFor(() => !Field<BackgroundWorker>(widgets, "bgw").IsBusy, 1));
                widgets.Close();

                bench.Scripting.Continue();
                Assert.True(WaitFor(() => bench.Output().EndsWith("> ")));
                Assert.Contains("second\nthird", bench.Output());
            }
        }

        [Fact]
        public void StopEndsARunningDelay()
        {
            using (var bench = new Bench(null))
            {
                bench.Open("Log('start');\nDelayms(60000);\nLog('never');");
                bench.Scripting.Start();
                Assert.True(WaitFor(() => bench.Output().Contains("start")));

                var watch = Stopwatch.StartNew();
                bench.Scripting.Stop();
                Assert.True(WaitFor(() => bench.Output().EndsWith("> ")));
                Assert.True(watch.Elapsed.TotalSeconds < 5);
                Assert.Contains("Line 2: Untitled* has been stopped", bench.Output());
                Assert.DoesNotContain("never", bench.Output());
            }
        }

        [Fact]
        public void ClosingATabWhileIdleLeavesTheNextRunAlone()
        {
            using (var bench = new Bench(null))
            {
                bench.Open("Log('closed');").Close();
                Assert.Contains("ran\n", bench.Run("Log('ran');"));
            }
        }

        [Fact]
        public void ClosingTheRunningTabStopsTheRunWhileBreakpointsChangeInAnother()
        {
            using (var bench = new Bench(null))
            {
                ScriptEditorForm other = bench.Open("Log('other');");
                ScriptEditorForm running = bench.Open("Log('first');\nLog('second');");
                bench.Scripting.Start();
                // No messages are pumped yet, so the run waits in its first call onto the forms.
                Assert.True(SpinWait.SpinUntil(() => bench.Scripting.DebuggingStatus() != Scripting.DebuggingStatus.Idle, 20000));

                running.Close();
                other.ToggleBreakpoint(0);

                Assert.True(WaitFor(() => bench.Output().EndsWith("> ")));
                Assert.Contains("has been stopped", bench.Output());
                Assert.DoesNotContain("second", bench.Output());
            }
        }

        [Fact]
        public void ABreakpointTogglesAndIsRaisedWithItsLineAndColumn()
        {
            using (var editor = new ScriptEditorForm("Log(1);\n    Log(2);\n"))
            {
                var raised = new List<string>();
                editor.AddBreakpointLine += (s, e) => raised.Add("add " + Describe((BreakPoint)s));
                editor.RemoveBreakpointLine += (s, e) => raised.Add("remove " + Describe((BreakPoint)s));

                editor.ToggleBreakpoint(1);
                Assert.Equal("1 2 4", Describe(editor.GetBreakpoints().Single()));
                editor.ToggleBreakpoint(1);

                Assert.Empty(editor.GetBreakpoints());
                Assert.Equal(new[] { "add 1 2 4", "remove 1 2 4" }, raised);
            }
        }

        private static string Describe(BreakPoint bp)
        {
            return bp.internalLine + " " + bp.outputLine + " " + bp.columnStart;
        }

        /// <summary>
        /// A window with the scripting form, the command line and the project explorer wired to one
        /// system of two dummy devices (Dummy0, Dummy1) and, when given, the stand-in device (Dev),
        /// as the main window wires them.
        /// </summary>
        private sealed class Bench : IDisposable
        {
            public readonly SMD3system System = new SMD3system();
            public readonly ScriptingForm Scripting;
            private readonly CommandLine commandLine = new CommandLine();
            private readonly ViewOverview overview = new ViewOverview();
            private readonly Form host = new Form { Width = 1000, Height = 700 };

            public Bench(StandInDevice device)
            {
                // The devices' and the script's workers call onto the forms until they end; xunit must
                // not wait for them after the test, so the context is left before the script's worker starts.
                SynchronizationContext.SetSynchronizationContext(null);
                Scripting = new ScriptingForm();
                var dock = new DockPanel { Dock = DockStyle.Fill, Theme = new PlainDockTheme(), DocumentStyle = DocumentStyle.DockingWindow };
                host.Controls.Add(dock);
                overview.WireUp(new ControlOverview(), System);
                System.ViewOverview = overview;
                commandLine.WireUp(System);
                Scripting.WireUp(System);
                host.Show();
                overview.Show(dock, DockState.DockLeft);
                commandLine.Show(dock, DockState.DockBottom);
                Scripting.Show(dock, DockState.Document);

                System.AddDummySMD3("Dummy0");
                System.AddDummySMD3("Dummy1");
                if (device != null)
                    System.AddSMD3("Dev", device.Port, 115200);
                Assert.True(WaitFor(() => System.smd3Array.All(d => d.smd3Connected && d.standbyStatusFlag)));
            }

            public SMD3model Device(string name)
            {
                return System.smd3Array.Single(d => d.nameSMD3 == name);
            }

            /// <summary>
            /// Opens the script in a new tab, which becomes the one that runs.
            /// </summary>
            public ScriptEditorForm Open(string script)
            {
                Scripting.AddScript();
                ScriptEditorForm editor = Scripting.scripts.Last();
                editor.editorText = script;
                Assert.True(WaitFor(() => Scripting.GetActiveScriptText() == script));
                return editor;
            }

            /// <summary>
            /// Runs the script in a new tab to its end and returns the command line's text.
            /// </summary>
            public string Run(string script)
            {
                commandLine.ClearOutput();
                Open(script);
                Scripting.Start();
                Assert.True(WaitFor(() => Output().EndsWith("> ")));
                return Output();
            }

            public string Output()
            {
                return commandLine.Controls.OfType<RichTextBox>().Single().Text;
            }

            public void Dispose()
            {
                Scripting.Stop();
                Scripting.BgwStop();
                System.ClearSystem();
                host.Close();
                host.Dispose();
            }
        }
    }
}
