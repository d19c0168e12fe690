/*
 * Drives the full main window the way a user would, with menus and wizard dialogs answered
 * automatically, and checks the project model, the settings and a StandInDevice on a serial port.
 * Each test gets a fresh ViewMain and its own temporary project path. Dispose clears the system,
 * closes the window and deletes the file. Private controls and the model are read by field name
 * through FormTesting helpers. Menu clicks a menu item, and its answers respond to each dialog
 * that opens, in order.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SMD3_Software;
using SMD3_Software.Properties;
using Valberio.Equipment.SMD3_1;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;
using static SMD3.Tests.FormTesting;

namespace SMD3.Tests
{
    /// <summary>
    /// The main window as Program.Main starts it: its project layer (new, save, load, compare,
    /// recent projects, connection and the device list) and its menus. Each test leaves the
    /// synchronization context first, so that xunit does not wait for the devices' endless workers.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        private readonly ViewMain main;
        /// <summary>
        /// A new GUID for each test instance keeps parallel or repeated runs from sharing a project
        /// file.
        /// </summary>
        private readonly string path = Path.Combine(Path.GetTempPath(), "smd3-project-" + Guid.NewGuid() + ".xml");

        public ProjectTests()
        {
            // The last project path is cleared so that whatever a previous run left behind does
            // not carry into this test.
            Settings.Default.LastProjectPath = "";
            // Mono's file dialog falls back to the Desktop when the folder it last used is gone, and asks about a missing one.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            main = new ViewMain();
            main.Show();
        }

        public void Dispose()
        {
            // The system is cleared before the window is disposed, so the devices let go of their
            // ports before the next test uses the same device.
            Model.ClearSystem();
            main.Dispose();
            File.Delete(path);
        }

        /// <summary>
        /// The model and the status label are looked up again on every read, by field name on the
        /// main window.
        /// </summary>
        private SMD3system Model => Field<SMD3system>(main, "SMD3system");
        private ControlOverview Overview => Field<ControlOverview>(main, "ControlOverview");
        private string StatusText => Field<ToolStripStatusLabel>(main, "StatusLabel").Text;

        [Fact]
        public void ANewProjectIsFilledFromTheWizardsDeviceListAndSurvivesSaveAndLoad()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            using (var device = new StandInDevice())
            {
                // The dummy row has "dummy" as its serial and no port or baud. The real row
                // carries the device's serial, port and baud as strings, as the wizard grid holds
                // them.
                NewProject(new object[] { "Dummy A", "dummy", "", "" }, new object[] { "Unit B", device.Serial, device.Port, "115200" });

                // The system takes its name from the wizard, while the project stays "Untitled"
                // until it is saved.
                Assert.Equal("Line A", Model.SystemName);
                Assert.Equal("Untitled", Model.ProjectName);
                Assert.Equal(new[] { "Dummy A", "Unit B" }, Model.smd3Array.Select(d => d.nameSMD3));
                Assert.True(Model.smd3Array[0].dummySMD3);
                Assert.Equal(device.Port, Model.smd3Array[1].comPort);
                Assert.All(Model.smd3Array, d => Assert.True(d.StatusFormActive && d.ControllerFormActive));

                Overview.requestConnectSystem();
                // Saving waits until every device has connected and reported standby.
                Assert.True(WaitFor(() => Overview.requestCheckSystemConnected() && Model.smd3Array.All(d => d.standbyStatusFlag)));
                main.SaveCurrentProject(path);
                Assert.True(main.CompareCurrentProject());
                // Changing ControllerFormActive alone makes CompareCurrentProject false, so the
                // form flags are part of the saved project.
                Model.smd3Array[1].ControllerFormActive = false;
                Assert.False(main.CompareCurrentProject());

                main.ClearCurrentProject();
                main.LoadStoredProject(path);
                // Loading names the project after the file and restores the flag saved as true,
                // then records the path in the first recent slot.
                Assert.Equal(Path.GetFileName(path), Model.ProjectName);
                Assert.Equal(new[] { "Dummy A", "Unit B" }, Model.smd3Array.Select(d => d.nameSMD3));
                Assert.True(Model.smd3Array[1].ControllerFormActive);
                Assert.Equal(path, Settings.Default.RecentProjectPath1);
            }
        }

        [Fact]
        public void ClosingAProjectLeavesNothingSelected()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            NewProject(new object[] { "Dummy A", "dummy", "", "" });
            // The wizard leaves its single device selected.
            Assert.Single(Model.smd3SelectedArray);

            // "No" answers the prompt that the close raises.
            Menu("CloseProjectMenu", Press("No"));

            Assert.Empty(Model.smd3Array);
            Assert.Empty(Model.smd3SelectedArray);
            // Closing also empties the property grid, so it holds no reference to a removed
            // device.
            Assert.Empty(Field<ViewProperty>(main, "viewProperty").propertyGrid1.SelectedObjects);
        }

        [Fact]
        public void RenameSystemNamesTheSystemInTheExplorer()
        {
            Model.ProjectName = "Untitled";
            Model.SystemName = "Line A";
            // NotifyObservers lets the explorer show the system before the rename, so the later
            // check sees an updated node and not a first draw.
            Model.NotifyObservers();
            Menu("RenameSystemMenu", Press("OK", dialog => Find<TextBox>(dialog, "txtName").Text = "Line B"));

            Assert.Equal("Line B", Model.SystemName);
            Assert.Equal("Line B", Field<ViewOverview>(main, "viewOverview").treeView1.Nodes[0].Text);
        }

        [Fact]
        public void ARecentProjectMovesToTheFirstSlot()
        {
            Settings.Default.RecentProjectPath1 = "a.xml";
            Settings.Default.RecentProjectPath2 = "b.xml";
            Settings.Default.RecentProjectPath3 = "c.xml";
            Settings.Default.RecentProjectPath4 = "";
            Settings.Default.RecentProjectPath5 = "";

            // Updating with a path already in the list moves it to the front and shifts the
            // entries above it down one place, while the empty slots stay empty.
            main.RecentProjectUpdate("c.xml");

            Assert.Equal(new[] { "c.xml", "a.xml", "b.xml", "", "" }, new[] { Settings.Default.RecentProjectPath1,
                Settings.Default.RecentProjectPath2, Settings.Default.RecentProjectPath3,
                Settings.Default.RecentProjectPath4, Settings.Default.RecentProjectPath5 });
        }

        [Fact]
        public void ConnectAndDisconnectAllShowInTheStatusBar()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            using (var device = new StandInDevice())
            {
                Overview.requestAddDummySMD3("Dummy A");
                Overview.requestAddSMD3("Unit B", device.Port, 115200);
                Model.ProjectName = "Untitled";

                Overview.requestConnectSystem();
                Assert.True(WaitFor(() => Overview.requestCheckSystemConnected() && StatusText == "Connected"));
                // The serial number in the model comes from the device once it has connected.
                Assert.Equal(device.Serial, Model.smd3Array[1].SerialNumber);

                Overview.requestDisconnectSystem();
                Assert.True(WaitFor(() => StatusText == "Disconnected"));
            }
        }

        [Fact]
        public void ARemovedDeviceLeavesTheListAndTheSelection()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            Overview.requestAddDummySMD3("Dummy A");
            Overview.requestAddDummySMD3("Dummy B");
            SMD3model first = Model.smd3Array[0];
            Overview.requestAddSelectedSMD3(first);
            // Adding the same device twice still leaves a single entry in the selection.
            Overview.requestAddSelectedSMD3(first);
            Assert.Single(Model.smd3SelectedArray);

            // The device leaves the selection first, and then the system.
            Overview.requestRemoveSelectedSMD3(first);
            Overview.requestRemoveSMD3(first);

            Assert.Equal(new[] { "Dummy B" }, Model.smd3Array.Select(d => d.nameSMD3));
            Assert.Empty(Model.smd3SelectedArray);
        }

        [Fact]
        public void SettingsThatTheModelClampsOrAdjustsReachTheDeviceSo()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            using (var device = new StandInDevice())
            {
                Overview.requestAddSMD3("Unit B", device.Port, 115200);
                SMD3model smd = Model.smd3Array[0];
                Overview.requestConnectSystem();
                Assert.True(WaitFor(() => smd.smd3Connected && smd.standbyStatusFlag));

                smd.runCurrent = 0.5;
                smd.accelerationCurrent = 0.8;
                smd.runCurrent = 1.0;
                smd.startFrequency = 500;
                // runCurrent was set to 1.0 after accelerationCurrent was set to 0.8, and the
                // model holds it at 0.8.
                Assert.Equal(0.8, smd.runCurrent);
                // startFrequency is checked within 1 Hz, not for exact equality.
                Assert.True(WaitFor(() => Math.Abs(smd.startFrequency - 500) < 1));
                // A worker that only pauses comes back when a poll fails on the closing port; one that
                // stops leaves the port to the driver below.
                Model.ClearSystem();
                // The driver below can only open the port once the worker has finished.
                Assert.True(WaitFor(() => !Field<System.ComponentModel.BackgroundWorker>(smd, "bgw").IsBusy));

                var driver = new Valberio.Equipment.SMD3_1.SMD3();
                driver.Connect(device.Port, 115200);
                // A fresh driver reads what actually reached the hardware: the capped run current,
                // the start frequency, and a stop frequency that also reads 500.
                Assert.Equal(0.8, driver.OperationParameters.RunCurrent.Query());
                Assert.Equal(500, driver.OperationParameters.StartFrequency.Query());
                Assert.Equal(500, driver.OperationParameters.StopFrequency.Query());
                driver.Disconnect();
            }
        }

        [Fact]
        public void SaveToHardwareKeepsASettingThatAFactoryResetThenClears()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            using (var device = new StandInDevice())
            {
                Model.ProjectName = "Untitled";
                Overview.requestAddSMD3("Unit B", device.Port, 115200);
                SMD3model smd = Model.smd3Array[0];
                Overview.requestAddSelectedSMD3(smd);
                Overview.requestConnectSystem();
                Assert.True(WaitFor(() => smd.smd3Connected && smd.standbyStatusFlag));
                smd.runCurrent = 0.5;

                // Each menu raises a Yes/No confirmation and then an OK message, answered in that
                // order.
                Menu("SaveToHardwareMenu", Press("Yes"), Press("OK"));
                Menu("ResetToFactoryDefaultsMenu", Press("Yes"), Press("OK"));
                // The factory reset changes runCurrent to the device default, which is compared
                // exactly.
                Assert.True(WaitFor(() => smd.runCurrent == 1.044));

                // Load reads the settings stored by the earlier save, so runCurrent returns to
                // 0.5.
                smd.Load();
                Assert.True(WaitFor(() => smd.runCurrent == 0.5));
            }
        }

        [Fact]
        public void OptionsDecideWhetherDecelerationFollowsAcceleration()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // Reload discards any unsaved change to the settings, so the value kept for the
            // finally block is the stored one.
            Settings.Default.Reload();
            bool mirror = Settings.Default.ProfileMirror;
            try
            {
                Overview.requestAddDummySMD3("Dummy A");
                SMD3model smd = Model.smd3Array[0];
                Assert.True(WaitFor(() => smd.smd3Connected));

                Menu("OptionsMenu", Press("OK", dialog => Find<CheckBox>(dialog, "chkProfileMirror").Checked = false));
                smd.acceleration = 200;
                Assert.True(WaitFor(() => smd.acceleration == 200));
                // With mirroring off, changing acceleration leaves deceleration at its previous
                // value.
                Assert.NotEqual(200, smd.deceleration);

                Menu("OptionsMenu", Press("OK", dialog => Find<CheckBox>(dialog, "chkProfileMirror").Checked = true));
                smd.acceleration = 300;
                Assert.True(WaitFor(() => smd.acceleration == 300));
                Assert.Equal(300, smd.deceleration);
            }
            finally
            {
                // The saved ProfileMirror value is put back and saved, because the Options dialog
                // changed the stored setting.
                Settings.Default.ProfileMirror = mirror;
                Settings.Default.Save();
            }
        }

        [Fact]
        public void OpeningAnotherProjectKeepsOneWhoseSaveIsCancelledAndReportsABadFile()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            // The file exists but does not hold a project.
            File.WriteAllText(path, "not a project");
            Settings.Default.RecentProjectPath1 = path;
            main.RecentProjectUpdate(null);
            Model.ProjectName = "Untitled";
            Overview.requestAddDummySMD3("Dummy A");

            // "Yes" asks to save the current project and "Cancel" dismisses the save, so the open
            // is abandoned and the unsaved project stays.
            Menu("recentProject1ToolStripMenuItem", Press("Yes"), Press("Cancel"));
            Assert.Equal("Untitled", Model.ProjectName);
            Assert.Equal(new[] { "Dummy A" }, Model.smd3Array.Select(d => d.nameSMD3));

            // This time "No" skips saving and the bad file is typed into the open dialog. Loading
            // it shows an "Error" dialog, and the old project has already been cleared.
            Menu("OpenProjectMenu", Press("No"), Press("Open", dialog => FileName(dialog).Text = path), Press("OK", dialog => Assert.Equal("Error", dialog.Text)));
            Assert.Empty(Model.smd3Array);
        }

        [Fact]
        public void AScriptSavedToAFileOpensAgainWithTheSameText()
        {
            string script = Path.ChangeExtension(path, "js");
            try
            {
                Menu("NewScriptMenu");
                ScriptingForm scripting = Field<ScriptingForm>(main, "scriptingForm");
                ScriptEditorForm editor = scripting.scripts.Last();
                Assert.Equal("Untitled", editor.Text);
                editor.editorText = "Log(1);\r\nLog(2);";
                // Editing marks the title with a trailing "*".
                Assert.Equal("Untitled*", editor.Text);

                Menu("SaveScriptAsMenu", Press("Save", dialog => FileName(dialog).Text = script));
                Assert.Equal(Path.GetFileName(script), editor.Text);
                // The file holds exactly the editor text, line breaks included.
                Assert.Equal(editor.editorText, File.ReadAllText(script));

                Menu("CloseScriptMenu");
                Menu("OpenScriptMenu", Press("Open", dialog => FileName(dialog).Text = script));
                ScriptEditorForm opened = scripting.scripts.Last();
                // Reopening creates a new editor instead of reusing the closed one.
                Assert.NotSame(editor, opened);
                Assert.Equal(Path.GetFileName(script), opened.Text);
                Assert.Equal("Log(1);\r\nLog(2);", opened.editorText);
            }
            finally
            {
                File.Delete(script);
            }
        }

        [Fact]
        public void TheWindowMenuHidesAndShowsTheCommandLine()
        {
            CommandLine commandLine = Field<CommandLine>(main, "cmdLineForm");
            Menu("commandLineToolStripMenuItem");
            // The first click hides the panel.
            Assert.True(commandLine.IsHidden);

            Menu("commandLineToolStripMenuItem");
            Assert.False(commandLine.IsHidden);
            // The second click shows it again, docked at the bottom.
            Assert.Equal(DockState.DockBottom, commandLine.DockState);
        }

        /// <summary>
        /// Clicks the menu item, answering the dialogs that it opens.
        /// </summary>
        private void Menu(string name, params Action<Form>[] answers)
        {
            // The item is clicked through PerformClick, so its handler runs exactly as a user
            // click would.
            Answer(Field<ToolStripMenuItem>(main, name).PerformClick, answers);
        }

        /// <summary>
        /// File > New project named "Line A", with these rows put in the wizard's device list while it
        /// searches; Finish closes it, which stops its searches.
        /// </summary>
        private void NewProject(params object[][] rows)
        {
            Menu("NewProjectMenu", dialog =>
            {
                var wizard = (ViewWizard)dialog;
                Find<TextBox>(wizard, "txtProjectName").Text = "Line A";
                Click(wizard, "btnNext");
                // The rows are added on the wizard's device list page, between the two Next
                // clicks.
                foreach (object[] row in rows)
                    wizard.pg4.datagrid.Rows.Add(row);
                Click(wizard, "btnNext");
                Click(wizard, "btnFinish");
            });
        }

        /// <summary>
        /// The file name box of a file dialog.
        /// </summary>
        private static ComboBox FileName(Form dialog)
        {
            // The file dialog's name box is its only ComboBox with the DropDown style, which is
            // editable, unlike a DropDownList.
            return dialog.Controls.OfType<ComboBox>().First(box => box.DropDownStyle == ComboBoxStyle.DropDown);
        }
    }
}
