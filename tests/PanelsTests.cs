/*
 * Tests the docked WinForms panels against dummy devices: tick boxes in the project explorer,
 * removal of devices, the property grid with its type converters and modal editors, and the
 * command line log. SystemWithDummies builds the model and waits until every dummy has connected.
 * Overview wires a ViewOverview to that model, and the tests then drive the view and check the
 * model. Editors are exercised through DialogService, which gives each dialog to a callback
 * instead of showing it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using SMD3_Software;
using Valberio.Equipment.SMD3_1;
using Xunit;

namespace SMD3.Tests
{
    /// <summary>
    /// The docked panels (project explorer, device properties, command line) and the property grid
    /// editors, on dummy devices.
    /// </summary>
    public class PanelsTests
    {
        /// <summary>
        /// A device's worker never ends. Started under xunit's context it would count as a pending
        /// operation that the test waits for, so it is started with no context. Until a dummy has
        /// connected, its worker still writes the values it reads, so the test waits for that.
        /// </summary>
        private static SMD3system SystemWithDummies(int count)
        {
            var system = new SMD3system();
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            for (int i = 0; i < count; i++)
            {
                system.AddDummySMD3("Dummy" + i);
            }
            SynchronizationContext.SetSynchronizationContext(context);
            // Every dummy must report that it is connected before the system is returned, so tests
            // do not race the worker's writes.
            Assert.True(FormTesting.WaitFor(() => system.smd3Array.All(d => d.smd3Connected)));
            return system;
        }

        private static ViewOverview Overview(SMD3system system)
        {
            var overview = new ViewOverview();
            // WireUp attaches the view to a new controller and to the given system, and the view
            // then reads the devices from the system.
            overview.WireUp(new ControlOverview(), system);
            return overview;
        }

        /// <summary>
        /// Shows the editor's dialog to this callback instead of the user.
        /// </summary>
        private class DialogService : IServiceProvider, IWindowsFormsEditorService
        {
            private readonly Func<Form, DialogResult> answer;
            public DialogService(Func<Form, DialogResult> answer) { this.answer = answer; }
            /// <summary>
            /// Whatever service type is asked for, this object is returned, so an editor that
            /// requests IWindowsFormsEditorService receives this class.
            /// </summary>
            public object GetService(Type serviceType) { return this; }
            /// <summary>
            /// The dialog is never shown. The callback can read and set the form's controls, and
            /// whatever it returns becomes the dialog's result.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return answer(dialog); }
            public void CloseDropDown() { }
            public void DropDownControl(System.Windows.Forms.Control control) { }
        }

        [Fact]
        public void TicksInTheExplorerSelectAndClearDevices()
        {
            SMD3system system = SystemWithDummies(2);
            using (ViewOverview overview = Overview(system))
            {
                TreeNode root = overview.treeView1.Nodes[0];
                // Ticking device 1's node makes it the only selected device and also makes it the
                // tree's selected node.
                root.Nodes[1].Checked = true;
                Assert.Equal(new[] { system.smd3Array[1] }, system.smd3SelectedArray);
                Assert.Same(system.smd3Array[1], overview.treeView1.SelectedNode.Tag);

                overview.TickTreeviewAllBox();
                Assert.Equal(2, system.smd3SelectedArray.Count);
                // Ticking all checks the root node as well as each device node.
                Assert.True(root.Checked && root.Nodes[0].Checked);

                overview.TickTreeviewClearBox();
                Assert.Empty(system.smd3SelectedArray);
                Assert.False(root.Nodes[1].Checked);

                // TickTreeviewCheckBox(0) ticks by index, and the selection then holds only device
                // 0.
                overview.TickTreeviewCheckBox(0);
                Assert.Equal(new[] { system.smd3Array[0] }, system.smd3SelectedArray);
            }
        }

        [Fact]
        public void RemovingADeviceDropsItsNodeAndTickAndALoneDeviceIsSelected()
        {
            SMD3system system = SystemWithDummies(2);
            using (ViewOverview overview = Overview(system))
            {
                overview.TickTreeviewAllBox();
                SMD3model gone = system.smd3Array[1];
                // The device is removed from the system first and from the view second, and both
                // calls are needed. The tree node disappears and the device also leaves the
                // selection it was ticked into.
                system.RemoveSMD3(gone);
                overview.removeDevice(gone);
                Assert.Single(overview.treeView1.Nodes[0].Nodes);
                Assert.DoesNotContain(gone, system.smd3SelectedArray);

                overview.TickTreeviewClearBox();
                // With the selection cleared and one device left, TreeviewIfOneSelectDevice
                // selects that device in the model and in the tree.
                overview.TreeviewIfOneSelectDevice();
                Assert.Equal(new[] { system.smd3Array[0] }, system.smd3SelectedArray);
                Assert.Same(system.smd3Array[0], overview.treeView1.SelectedNode.Tag);
            }
        }

        [Fact]
        public void PropertyGridShowsTheSelectedDevicesAndAnEditReachesTheModel()
        {
            SMD3system system = SystemWithDummies(2);
            using (var view = new ViewProperty())
            {
                view.WireUp(new ControlProperty(), system);
                system.AddSelectedSMD3(system.smd3Array[0]);
                system.AddSelectedSMD3(system.smd3Array[1]);
                // The grid's SelectedObjects follow the system's selection, in the order the
                // devices were added.
                Assert.Equal(system.smd3Array.Cast<object>(), view.propertyGrid1.SelectedObjects);

                // What the grid does with a value picked from the drop-down.
                PropertyDescriptor sensor = TypeDescriptor.GetProperties(system.smd3Array[0])["sensorSelect"];
                // The string is converted through the property's converter before SetValue, which
                // is what the grid does with a value picked from the list.
                sensor.SetValue(system.smd3Array[0], sensor.Converter.ConvertFromString("RTD"));
                Assert.Equal(Tsel.RTD, system.smd3Array[0].sensorSelect);
            }
        }

        [Fact]
        public void EnumConvModeShowsAndReadsTheDescriptionLabels()
        {
            // The converter is taken from the property's type metadata, so this checks that
            // SMD3model declares EnumConvMode on its mode property.
            TypeConverter mode = TypeDescriptor.GetProperties(typeof(SMD3model))["mode"].Converter;
            Assert.IsType<EnumConvMode>(mode);
            Assert.Equal("USB remote control", mode.ConvertToString(Mode.Remote));
            // Conversion works in both directions: the description label turns back into its enum
            // member.
            Assert.Equal(Mode.Remote, mode.ConvertFromString("USB remote control"));
            Assert.Equal(Mode.Joystick, mode.ConvertFromString("Joystick"));
            // The drop-down offers six modes.
            Assert.Equal(6, mode.GetStandardValues().Count);
        }

        [Fact]
        public void LimitsEditorReturnsTheFormatTheModelParses()
        {
            var service = new DialogService(dialog =>
            {
                var form = (LimitsEditorForm)dialog;
                // The editor parses the incoming string "False, ActiveHigh, Positive" into the
                // form. The combo box index is compared against the Polarity value cast to int.
                Assert.Equal((int)Polarity.ActiveHigh, form.cmbPolarity.SelectedIndex);
                Assert.Equal("Positive", form.txtTag.Text);
                form.chkEnable.Checked = true;
                form.cmbPolarity.SelectedIndex = (int)Polarity.ActiveLow;
                form.txtTag.Text = "Top end";
                return DialogResult.OK;
            });
            // EditValue gets null for the context and receives the service as its
            // IServiceProvider. It returns the string built from the form once the dialog result
            // is OK.
            object edited = new LimitsEditor().EditValue(null, service, "False, ActiveHigh, Positive");

            SMD3model device = SystemWithDummies(1).smd3Array[0];
            // Assigning the editor's string to limitPositive shows that the model parses the
            // format the editor writes. The space in "Top end" is dropped on the way, so the name
            // reads back as "Topend".
            device.limitPositive = (string)edited;
            Assert.True(device.limitPositiveEnable);
            Assert.Equal(Polarity.ActiveLow, device.limitPositivePolarity);
            Assert.Equal("Topend", device.limitPositiveName);
        }

        [Fact]
        public void FullStepDialogShowsTheUpperThresholdTheDeviceDerives()
        {
            var service = new DialogService(dialog =>
            {
                var form = (FullStepThresholdForm)dialog;
                // The text box opens showing 500, the value passed into EditValue below.
                Assert.Equal("500", form.txtTransition.Text);
                form.txtTransition.Text = "1000";
                // 12e6/1000/256 = 46 -> floor(46*31/32 - 1) = 43 -> 12e6/43/256 = 1090.12
                Assert.Equal("1090.12", form.lblUpper.Text);
                return DialogResult.OK;
            });
            // With OK as the result, EditValue returns the typed 1000 as a double.
            Assert.Equal(1000.0, new FullStepThreshold().EditValue(null, service, 500.0));
        }

        [Fact]
        public void VelocityDialogTurnsSecondsIntoHzPerSecond()
        {
            using (var form = new VelocityEditorForm())
            {
                form.Stepfrequency = 1000;
                form.StartFrequency = 100;
                form.StopFrequency = 10;
                form.propertyName = "acceleration";
                form.txtSec.Text = "2";
                // Acceleration time: (1000 Hz - 100 Hz start) / 2 s = 450 Hz/s.
                Assert.Equal(450.0, form.value);

                // Deceleration uses the stop frequency, so 4 s gives (1000 - 10) / 4 = 247.5 Hz/s.
                form.propertyName = "deceleration";
                form.txtSec.Text = "4";
                Assert.Equal(247.5, form.value);
            }
        }

        [Fact]
        public void CommandLineLogsEntriesByLevelAndClears()
        {
            var system = new SMD3system();
            using (var commandLine = new CommandLine())
            {
                commandLine.WireUp(system);
                // WireUp registers this panel on the system, so messages written through
                // system.commandLine reach its RichTextBox.
                Assert.Same(commandLine, system.commandLine);
                RichTextBox output = commandLine.Controls.OfType<RichTextBox>().Single();

                system.commandLine.WriteOutput(new EventLogEntry(Level.Debug_Error, "Line 3: bad"));
                // The message appears after a prefix that ends in "] ".
                Assert.Contains("] Line 3: bad", output.Text);
                output.Select(output.Text.IndexOf("Line 3"), 4);
                Assert.Equal(Color.Red.ToArgb(), output.SelectionColor.ToArgb());

                system.commandLine.ClearOutput();
                Assert.Equal("", output.Text);
            }
        }
    }
}
