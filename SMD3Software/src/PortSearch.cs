/*
 * Polls one serial port for a device at 115200 baud: a BackgroundWorker loop pings it once a
 * second, copying the device's Serial into `serial` on success and clearing it on failure.
 * BgwStart and BgwStop start and cancel the loop. The completion handler relaunches the loop when
 * `restart` was set by a start that arrived while a cancel was still pending. Cancellation is
 * noticed only between one-second sleeps.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace SMD3_Software
{
    public class PortSearch
    {
        public string port;
        /// <summary>
        /// Written by the worker thread on each poll; "" means the last Ping failed or no poll has
        /// finished yet.
        /// </summary>
        public string serial = "";
        public BackgroundWorker bgw;
        private bool restart;
        public DataGridViewRow row;
        private ComPortSMD3 smd3port;
        public PortSearch(string _port)
        {
            this.port = _port;
            smd3port = new ComPortSMD3(port, 115200);
            bgw = new BackgroundWorker();
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
            bgw.RunWorkerCompleted += (s, e) => { if (restart) BgwStart(); };
            row = new DataGridViewRow();
        }

        /// <summary>
        /// Polling stops only when Disconnect returns true; on false the worker keeps pinging and
        /// false is returned.
        /// </summary>
        public bool Stop()
        {
            if (smd3port.Disconnect())
            {
                BgwStop();
                return true;
            }
            else
                return false;
        }

        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!bgw.CancellationPending)
            {
                if (smd3port.Ping())
                { 
                    serial = smd3port.Serial;
                }
                else
                {
                    serial = "";
                }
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
    }
}
