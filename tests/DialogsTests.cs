using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SMD3_Software;
using Xunit;
using static SMD3.Tests.FormTesting;

namespace SMD3.Tests
{
    /// <summary>
    /// The dialogs as ViewMain joins them, shown without a modal loop (needs a display: xvfb-run).
    /// </summary>
    public class DialogsTests
    {
        [Fact]
        public void WizardListsTheStandInThatTheSearchFound()
        {
            // The port searches and the device loop run on; xunit must not wait for them.
            SynchronizationContext.SetSynchronizationContext(null);
            using (var wizard = new ViewWizard())
            {
                wizard.Show();
                Find<TextBox>(wizard, "txtProjectName").Text = "Line A";
                Click(wizard, "btnNext");
                // Back and Next again while the search page's loop still sleeps; it must go on
                // watching for ports, such as the device's that appears only now.
                Click(wizard, "btnBack");
                Click(wizard, "btnNext");
                using (var device = new StandInDevice())
                {
                    Assert.True(WaitFor(() => wizard.pg3.portSearches.Any(s => s.port == device.Port && s.serial == device.Serial), 15));
                    Click(wizard, "btnNext");
                    Click(wizard, "btnFinish");

                    Assert.True(wizard.projectCreated);
                    Assert.Equal("Line A", wizard.pg1.projectname);
                    DataGridViewRow row = wizard.pg4.datagrid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == device.Serial);
                    Assert.Equal(device.Port, row.Cells[2].Value);
                    wizard.Close();
                }
            }
        }

        [Fact]
        public void ManualAddPutsADummyRowInTheDeviceList()
        {
            using (var pg4 = new WizardPg4())
            {
                var manual = Field<ManualAdd>(pg4, "ManualAdd");
                manual.Show();
                Find<CheckBox>(manual, "chkDummy").Checked = true;
                Click(manual, "btnAdd");
                manual.Close();

                DataGridViewRow row = pg4.datagrid.Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal("Device0", row.Cells[0].Value);
                Assert.Equal("dummy", row.Cells[1].Value);
                Assert.True(row.Cells[2].ReadOnly);
            }
        }

        [Fact]
        public void CancelledAddDeviceCreatesNothingAndStopsTheSearches()
        {
            // The port searches and the device loop run on; xunit must not wait for them.
            SynchronizationContext.SetSynchronizationContext(null);
            using (var dialog = new AddDevice())
            {
                dialog.Show();
                Click(dialog, "btnCancel");
                dialog.Close();

                Assert.NotEmpty(dialog.pg3.portSearches);
                Assert.All(dialog.pg3.portSearches, s => Assert.True(s.bgw.CancellationPending));
            }
        }

        [Fact]
        public void ConnectionDialogMovesADeviceToAPortWhereItConnects()
        {
            // The port searches and the device loop run on; xunit must not wait for them.
            SynchronizationContext.SetSynchronizationContext(null);
            using (var device = new StandInDevice())
            {
                var system = new SMD3system();
                var control = new ControlOverview(system, null);
                control.requestAddSMD3("Device0", "/dev/ttyS_COMnone", 115200);
                SMD3model model = system.smd3Array[0];
                try
                {
                    using (var dialog = new ViewConnection(model))
                    {
                        dialog.WireUp(control, system);
                        dialog.Show();
                        Find<ComboBox>(dialog, "cmbPort").SelectedItem = device.Port;
                        Click(dialog, "btnOK");
                    }

                    Assert.True(WaitFor(() => model.smd3Connected, 30));
                    Assert.Equal(device.Port, model.comPort);
                    Assert.Equal(device.Serial, model.SerialNumber);
                }
                finally
                {
                    system.ClearSystem();
                }
            }
        }
    }
}
