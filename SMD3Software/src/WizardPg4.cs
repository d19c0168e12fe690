/*
 * Lets the user name and review devices. initDatagrid turns each PortSearch with a non-empty
 * serial into a locked row named "Device" plus DevCount. The ManualAdd dialog appends either a
 * "dummy" row or a row with editable port and baud. Column 1 tells rows apart: only rows whose
 * serial is neither "dummy" nor empty are sent Identify(true) on click and Identify(false) on row
 * leave or InterruptIdentify. DevCount is raised here for each added row and never lowered here,
 * so removing a row does not free its number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SMD3_Software
{
    public partial class WizardPg4 : UserControl
    {
        public List<PortSearch> portSearches = new List<PortSearch>();
        public DataGridViewRow row;
        private ManualAdd ManualAdd;
        public int DevCount;

        public WizardPg4()
        {
            InitializeComponent();

            this.ManualAdd = new ManualAdd();
            this.ManualAdd.AddDevice += ManualAdd_AddDevice;
        }

        /// <summary>
        /// Runs on ManualAdd's AddDevice event. A dummy row gets serial "dummy" with empty, locked
        /// port and baud, while a real one gets an empty serial with editable port and baud, so the
        /// identify calls skip both kinds.
        /// </summary>
        private void ManualAdd_AddDevice(object sender, EventArgs e)
        {
            row = new DataGridViewRow();
            row.CreateCells(datagrid);
            row.Cells[0].Value = ManualAdd.name;
            
            if (ManualAdd.dummy)
            {
                row.Cells[1].Value = "dummy";
                row.Cells[1].ReadOnly = true;
                row.Cells[2].Value ="";
                row.Cells[2].ReadOnly = true;
                row.Cells[3].Value = "";
                row.Cells[3].ReadOnly = true;
            }
            else
            { 
                row.Cells[1].Value = "";
                row.Cells[1].ReadOnly = true;
                row.Cells[2].Value = ManualAdd.port;
                row.Cells[2].ReadOnly = false;
                row.Cells[3].Value = ManualAdd.baud;
                row.Cells[3].ReadOnly = false;
            }
            datagrid.Rows.Add(row);
            DevCount++;
        }

        public void initDatagrid()
        {
            foreach (PortSearch portSearch in portSearches)
            {
                if (portSearch.serial != "")
                {
                    row = new DataGridViewRow();
                    row.CreateCells(datagrid);
                    row.Cells[1].Value = portSearch.serial;
                    row.Cells[1].ReadOnly = true;
                    row.Cells[2].Value = portSearch.port;
                    row.Cells[2].ReadOnly = true;
                    row.Cells[3].Value = 115200;
                    row.Cells[3].ReadOnly = true;
                    // With DevCount 0 and two detected devices, the rows are named Device0 and
                    // Device1 and DevCount ends at 2; each listed device is also sent
                    // Identify(false).
                    row.Cells[0].Value = "Device" + DevCount;
                    datagrid.Rows.Add(row);
                    ComPortSMD3 comPortSMD3 = new ComPortSMD3(portSearch.port, 115200);
                    comPortSMD3.Identify(false);
                    DevCount++;
                }

            }
        }

        private void btnManualAdd_Click(object sender, EventArgs e)
        {
            // The dialog receives the current count before it opens; ShowDialog blocks until it
            // closes.
            ManualAdd.deviceNumber = DevCount;
            ManualAdd.ShowDialog();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Removes the row that holds the first selected cell. The Count check avoids indexing
            // an empty selection, as in an empty grid.
            if (datagrid.SelectedCells.Count > 0)
                datagrid.Rows.RemoveAt(datagrid.SelectedCells[0].RowIndex);
        }

        private void datagrid_RowLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            { 
                // ToString needs a non-null cell; rows added by this class always set columns 1 to
                // 3.
                string ser = datagrid.Rows[e.RowIndex].Cells[1].Value.ToString();
                if (ser != "dummy" && ser != "")
                {
                    string port = datagrid.Rows[e.RowIndex].Cells[2].Value.ToString();
                    int baud = Convert.ToInt32(datagrid.Rows[e.RowIndex].Cells[3].Value);
                    ComPortSMD3 comPortSMD3 = new ComPortSMD3(port, baud);
                    comPortSMD3.Identify(false);
                }
            }
        }

        private void datagrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                string ser = datagrid.Rows[e.RowIndex].Cells[1].Value.ToString();
                if (ser != "dummy" && ser != "")
                {
                    string port = datagrid.Rows[e.RowIndex].Cells[2].Value.ToString();
                    int baud = Convert.ToInt32(datagrid.Rows[e.RowIndex].Cells[3].Value);
                    // Each click opens a new ComPortSMD3 for the row's port and baud and sends
                    // Identify(true); leaving the row sends Identify(false) the same way.
                    ComPortSMD3 comPortSMD3 = new ComPortSMD3(port, baud);
                    comPortSMD3.Identify(true);
                }
            }
        }

        public void InterruptIdentify()
        {
            // Sends Identify(false) to every row that has a real serial, not only the row that was
            // clicked.
            foreach (DataGridViewRow row in datagrid.Rows)
            {
                string ser = row.Cells[1].Value.ToString();
                if (ser != "dummy" && ser != "")
                {
                    string port = row.Cells[2].Value.ToString();
                    int baud = Convert.ToInt32(row.Cells[3].Value);
                    ComPortSMD3 comPortSMD3 = new ComPortSMD3(port, baud);
                    comPortSMD3.Identify(false);
                }
            }
        }
    }
}
