/*
 * Fills a grid with detected devices. Each port gets a PortSearch whose own worker polls it. The
 * page's worker loop, once a second, creates searches for new COM ports. It then, through
 * SafeInvoke, removes rows whose port has vanished and shows each search's row while its serial is
 * non-empty, removing it otherwise. Grid rows are the PortSearch.row objects themselves, so
 * presence is tested by reference. BgwStart and BgwStop follow the same restart pattern as
 * PortSearch.
 */
using Valberio.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace SMD3_Software
{
    public partial class WizardPg3 : UserControl
    {
        public List<string> serial = new List<string>();
        public List<string> arrayPort = new List<string>();

        public BackgroundWorker bgw;
        private bool restart;
        public PortSearch portSearch;
        public List<PortSearch> portSearches = new List<PortSearch>();

        private SMD3system sMD3System = new SMD3system();

        public WizardPg3()
        {
            InitializeComponent();
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.MarqueeAnimationSpeed = 20;
            // Ports present at construction get a search at once, without the "COM" filter the
            // loop applies.
            foreach (string port in SerialPort.GetPortNames().Distinct().ToArray())
            {
                portSearch = new PortSearch(port);
                portSearch.row.CreateCells(datagrid);
                portSearch.row.ReadOnly = true;
                portSearches.Add(portSearch);
                portSearch.BgwStart();
            }
            bgw = new BackgroundWorker();
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
            bgw.RunWorkerCompleted += (s, e) => { if (restart) BgwStart(); };
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!bgw.CancellationPending)
            {
                // Each pass re-reads the port names, keeps those containing "COM" and sorts them;
                // string order puts COM10 before COM2.
                string[] portNames = SerialPort.GetPortNames().Distinct().ToArray();
                List<string> ComList = new List<string>();
                foreach (var item in portNames)
                {
                    if (item.Contains("COM"))
                        ComList.Add(item);
                }
                ComList.Sort();
                foreach (string port in ComList)
                {
                    // A port gets at most one PortSearch, matched by name; searches for ports that
                    // disappear stay in the list.
                    if(!portSearches.Any(s => s.port == port))
                    {
                        portSearch = new PortSearch(port);
                        portSearch.row.CreateCells(datagrid);
                        portSearches.Add(portSearch);
                        portSearch.BgwStart();
                    }
                }
                this.SafeInvoke(() =>
                {
                    // Walks backwards so RemoveAt does not shift rows not yet checked; column 1
                    // holds the port name.
                    for (int i = datagrid.Rows.Count - 1; i >= 0; i--)
                    {
                        if (!ComList.Any(x => x == datagrid.Rows[i].Cells[1].Value.ToString()))
                        {
                            datagrid.Rows.RemoveAt(i);
                        }
                    }

                    foreach (PortSearch portSearch in portSearches)
                    {
                        // Cells are filled only when the row is added, so a changed serial on a
                        // row already shown appears only after the row has been removed and added
                        // again.
                        if (portSearch.serial != "")
                        {
                            if (!datagrid.Rows.Contains(portSearch.row))
                            {
                                portSearch.row.Cells[0].Value = portSearch.serial;
                                portSearch.row.Cells[1].Value = portSearch.port;
                                portSearch.row.Cells[2].Value = 115200;
                                datagrid.Rows.Add(portSearch.row);
                            }
                        }
                        else
                        {
                            if (datagrid.Rows.Contains(portSearch.row))
                            {
                                datagrid.Rows.Remove(portSearch.row);
                            }
                        }
                    }
                });
                System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// A start while a stopped loop still sleeps starts the loop again once it has ended.
        /// </summary>
        public void BgwStart()
        {
            restart = bgw.IsBusy && bgw.CancellationPending;
            if (!bgw.IsBusy)
                bgw.RunWorkerAsync();
        }
        public void BgwStop()
        {
            restart = false;
            if (bgw.IsBusy)
                bgw.CancelAsync();
        }

        public void ClearGrid()
        {
            datagrid.Rows.Clear();
        }
    }
}
