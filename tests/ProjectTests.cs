using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SMD3_Software;
using SMD3_Software.Properties;
using Valberio.Equipment.SMD3_1;
using Xunit;
using static SMD3.Tests.FormTesting;

namespace SMD3.Tests
{
    /// <summary>
    /// The project layer of the main window: new, save, load, compare, recent projects, connection
    /// and the device list, through ViewMain as Program.Main starts it. Each test leaves the
    /// synchronization context first, so that xunit does not wait for the devices' endless workers.
    /// </summary>
    public class ProjectTests : IDisposable
    {
        private readonly ViewMain main;
        private readonly string path = Path.Combine(Path.GetTempPath(), "smd3-project-" + Guid.NewGuid() + ".xml");

        public ProjectTests()
        {
            Settings.Default.LastProjectPath = "";
            main = new ViewMain();
            main.Show();
        }

        public void Dispose()
        {
            Model.ClearSystem();
            main.Dispose();
            File.Delete(path);
        }

        private SMD3system Model => Field<SMD3system>(main, "SMD3system");
        private ControlOverview Overview => Field<ControlOverview>(main, "ControlOverview");
        private string StatusText => Field<ToolStripStatusLabel>(main, "StatusLabel").Text;

        [Fact]
        public void ANewProjectIsFilledFromTheWizardsDeviceListAndSurvivesSaveAndLoad()
        {
            SynchronizationContext.SetSynchronizationContext(null);
            using (var device = new StandInDevice())
            using (var wizard = new ViewWizard())
            {
                wizard.pg1.Controls.Find("txtProjectName", true)[0].Text = "Line A";
                wizard.pg4.datagrid.Rows.Add("Dummy A", "dummy", "", "");
                wizard.pg4.datagrid.Rows.Add("Unit B", device.Serial, device.Port, "115200");
                main.CreateNewProject(wizard);

                Assert.Equal("Line A", Model.SystemName);
                Assert.Equal("Untitled", Model.ProjectName);
                Assert.Equal(new[] { "Dummy A", "Unit B" }, Model.smd3Array.Select(d => d.nameSMD3));
                Assert.True(Model.smd3Array[0].dummySMD3);
                Assert.Equal(device.Port, Model.smd3Array[1].comPort);
                Assert.All(Model.smd3Array, d => Assert.True(d.StatusFormActive && d.ControllerFormActive));

                // A dummy has no port, which CompareSystems always counts as a change.
                Overview.requestRemoveSMD3(Model.smd3Array[0]);
                Overview.requestConnectSystem();
                Assert.True(WaitFor(() => Overview.requestCheckSystemConnected() && Model.smd3Array[0].standbyStatusFlag));
                main.SaveCurrentProject(path);
                Assert.True(main.CompareCurrentProject());
                Model.smd3Array[0].ControllerFormActive = false;
                Assert.False(main.CompareCurrentProject());

                main.LoadStoredProject(path);
                Assert.Equal(Path.GetFileName(path), Model.ProjectName);
                Assert.Equal("Unit B", Model.smd3Array.Single().nameSMD3);
                Assert.True(Model.smd3Array[0].ControllerFormActive);
                Assert.Equal(path, Settings.Default.RecentProjectPath1);
            }
        }

        [Fact]
        public void ARecentProjectMovesToTheFirstSlot()
        {
            Settings.Default.RecentProjectPath1 = "a.xml";
            Settings.Default.RecentProjectPath2 = "b.xml";
            Settings.Default.RecentProjectPath3 = "c.xml";
            Settings.Default.RecentProjectPath4 = "";
            Settings.Default.RecentProjectPath5 = "";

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
            Overview.requestAddSelectedSMD3(first);
            Assert.Single(Model.smd3SelectedArray);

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
                Assert.Equal(0.8, smd.runCurrent);
                Assert.True(WaitFor(() => Math.Abs(smd.startFrequency - 500) < 1));
                Overview.requestDisconnectSystem();

                var driver = new Valberio.Equipment.SMD3_1.SMD3();
                driver.Connect(device.Port, 115200);
                Assert.Equal(0.8, driver.OperationParameters.RunCurrent.Query());
                Assert.Equal(500, driver.OperationParameters.StartFrequency.Query());
                Assert.Equal(500, driver.OperationParameters.StopFrequency.Query());
                driver.Disconnect();
            }
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }
    }
}
