using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SMD3_Software;
using Valberio.Equipment.SMD3_1;
using Xunit;
using static SMD3.Tests.FormTesting;

namespace SMD3.Tests
{
    /// <summary>
    /// The status and controller widgets joined to ControlMotorMotion and SMD3system as ViewMain
    /// joins them; each test calls UpdateInterface where the widgets window would.
    /// </summary>
    public class WidgetsTests
    {
        [Fact]
        public void VelocityRunAndStopReachTheDevice()
        {
            using (var device = new StandInDevice())
            {
                var system = new SMD3system();
                try
                {
                    SMD3model smd = Connect(system, device);
                    using (var view = Show(new ViewMotorMotion(smd), system, new ControlMotorMotion()))
                    {
                        // Velocity motion counterclockwise; the asserts below expect the model's
                        // motion and velocity fields to follow these two radio buttons.
                        Find<RadioButton>(view, "rbVelocity").Checked = true;
                        Find<RadioButton>(view, "rbCounterClockwise").Checked = true;
                        Click(view, "btnGo");
                        // Running is confirmed only when both hold: a nonzero actual step
                        // frequency and the standby flag cleared.
                        Assert.True(WaitFor(() => smd.actualStepFrequency != 0 && !smd.standbyStatusFlag));
                        Assert.Equal(SMD3model.MotionType.Velocity, smd.motion);
                        Assert.Equal(SMD3model.VelocityType.CounterClockWise, smd.velocity);

                        Click(view, "btnStop");
                        // Stopping needs both to return: frequency back to zero and standby set
                        // again.
                        Assert.True(WaitFor(() => smd.actualStepFrequency == 0 && smd.standbyStatusFlag));
                    }
                }
                finally
                {
                    // Runs even when an assertion fails, and always before the device is disposed.
                    system.ClearSystem();
                }
            }
        }

        [Fact]
        public void AbsoluteMoveArrivesAtItsTarget()
        {
            using (var device = new StandInDevice())
            {
                var system = new SMD3system();
                try
                {
                    SMD3model smd = Connect(system, device);
                    using (var view = Show(new ViewMotorMotion(smd), system, new ControlMotorMotion()))
                    {
                        Find<RadioButton>(view, "rbPositioning").Checked = true;
                        Find<RadioButton>(view, "rbAbsolute").Checked = true;
                        Find<NumericUpDown>(view, "numAbsolute").Value = 400;
                        Click(view, "btnGo");

                        // Position and standby are waited on together, so a move that passes 400
                        // without settling does not end the wait.
                        Assert.True(WaitFor(() => smd.actualPosition_R == 400 && smd.standbyStatusFlag));
                        Assert.Equal(400, smd.absolute);
                        // The widget is refreshed by hand before its position label is read, as a
                        // widgets window would do.
                        view.UpdateInterface();
                        Assert.Equal("400", Find<Label>(view, "lblPosition").Text);
                    }
                }
                finally
                {
                    system.ClearSystem();
                }
            }
        }

        [Fact]
        public void BakeStartAndStopAndHomePlusReachTheDevice()
        {
            using (var device = new StandInDevice())
            {
                var system = new SMD3system();
                try
                {
                    SMD3model smd = Connect(system, device);
                    using (var view = Show(new ViewMotorMotion(smd), system, new ControlMotorMotion()))
                    {
                        // The mode is set on the model directly before each click; Connect had
                        // left it in Remote.
                        smd.mode = Mode.Bake;
                        Click(view, "btnBake");
                        Assert.True(WaitFor(() => smd.bakeStatusFlag && !smd.standbyStatusFlag));
                        Click(view, "btnStop");
                        Assert.True(WaitFor(() => !smd.bakeStatusFlag && smd.standbyStatusFlag));

                        smd.mode = Mode.Home;
                        Click(view, "btnHomePlus");
                        // The first wait shows the homing move started; the next shows it ended in
                        // standby at position 0.
                        Assert.True(WaitFor(() => smd.actualStepFrequency > 0));
                        Assert.True(WaitFor(() => smd.standbyStatusFlag && smd.actualPosition_R == 0));
                    }
                }
                finally
                {
                    system.ClearSystem();
                }
            }
        }

        /// <summary>
        /// Selected: the stand-in device (remote control) and a dummy in bake mode; a second
        /// dummy in remote control mode is not selected.
        /// </summary>
        [Fact]
        public void SystemControllerActsOnSelectedDevicesInTheirModeOnly()
        {
            using (var device = new StandInDevice())
            {
                var system = new SMD3system();
                try
                {
                    SMD3model remote = Connect(system, device);
                    system.AddDummySMD3("bake");
                    system.AddDummySMD3("unselected");
                    SMD3model bake = system.smd3Array[1];
                    SMD3model unselected = system.smd3Array[2];
                    // Both dummies must report connected before one is switched to bake and
                    // selected.
                    Assert.True(WaitFor(() => bake.smd3Connected && unselected.smd3Connected));
                    bake.mode = Mode.Bake;
                    system.AddSelectedSMD3(remote);
                    system.AddSelectedSMD3(bake);
                    // Built from the system rather than one model, the widget acts on the
                    // selection; only the selected remote-mode device is expected to switch to
                    // Velocity, while the bake-mode and unselected dummies stay in Positioning.
                    using (var view = Show(new ViewMotorMotion(system), system, new ControlMotorMotion()))
                    {
                        Find<RadioButton>(view, "rbVelocity").Checked = true;
                        Click(view, "btnGo");

                        Assert.True(WaitFor(() => remote.actualStepFrequency != 0));
                        Assert.Equal(SMD3model.MotionType.Velocity, remote.motion);
                        Assert.Equal(SMD3model.MotionType.Positioning, bake.motion);
                        Assert.Equal(SMD3model.MotionType.Positioning, unselected.motion);
                    }
                }
                finally
                {
                    system.ClearSystem();
                }
            }
        }

        [Fact]
        public void StatusWidgetLightsEmergencyStopUntilFaultsAreCleared()
        {
            using (var device = new StandInDevice())
            {
                var system = new SMD3system();
                try
                {
                    SMD3model smd = Connect(system, device);
                    // Both widgets share this one ControlMotorMotion and the system.
                    var control = new ControlMotorMotion();
                    using (var status = Show(new ViewStatus(smd), system, control))
                    using (var controller = Show(new ViewMotorMotion(smd), system, control))
                    {
                        // Each poll refreshes the status widget before reading the label's colour,
                        // since no widgets window updates it here.
                        Func<Color> light = () =>
                        {
                            status.UpdateInterface();
                            return Find<Label>(status, "lblEmergencyStop").BackColor;
                        };

                        Click(controller, "btnEmergencyStop");
                        Assert.True(WaitFor(() => light() == Color.Red));
                        // While the emergency stop is lit, the controller's remote group is
                        // expected to be disabled once refreshed.
                        controller.UpdateInterface();
                        Assert.False(Find<GroupBox>(controller, "grpRemote").Enabled);

                        Click(controller, "btnClearFaults");
                        // After clearing, only "not red" is checked; the exact colour is left
                        // open.
                        Assert.True(WaitFor(() => light() != Color.Red));
                    }
                }
                finally
                {
                    system.ClearSystem();
                }
            }
        }

        /// <summary>
        /// Adds the stand-in device to the system and waits until the model has read it, in USB
        /// remote control mode.
        /// </summary>
        private static SMD3model Connect(SMD3system system, StandInDevice device)
        {
            // The device's worker and the widgets' updates run on; xunit must not wait for them.
            SynchronizationContext.SetSynchronizationContext(null);
            system.AddSMD3("stand-in", device.Port, 115200);
            // Last() picks the model this AddSMD3 call just added.
            SMD3model smd = system.smd3Array.Last();
            Assert.True(WaitFor(() => smd.smd3Connected && smd.standbyStatusFlag));
            // Mode is written only when it differs, so a model already in Remote is left as it is.
            if (smd.mode != Mode.Remote)
            {
                smd.mode = Mode.Remote;
            }
            return smd;
        }

        private static ViewMotorMotion Show(ViewMotorMotion view, SMD3system system, ControlMotorMotion control)
        {
            // The form is joined to the controller and the system before it is first shown.
            view.WireUp(control, system);
            view.Show();
            return view;
        }

        private static ViewStatus Show(ViewStatus view, SMD3system system, ControlMotorMotion control)
        {
            // Same steps as the ViewMotorMotion overload, for the status widget.
            view.WireUp(control, system);
            view.Show();
            return view;
        }

        /// <summary>
        /// A click only acts on an enabled button, so the widget is refreshed first.
        /// </summary>
        private static void Click(ViewMotorMotion view, string name)
        {
            view.UpdateInterface();
            FormTesting.Click(view, name);
        }
    }
}
