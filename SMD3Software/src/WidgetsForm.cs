/*
 * Docks the system widgets, meaning each model's status and motion views plus the system-wide
 * motion view, inside a scrolling ShufflePanel. A background worker loops about every 10 ms and
 * passes a refresh through SafeInvoke. The refresh updates each active view and records its
 * position relative to the panel's scroll offset. Motion views are disabled while the scripting
 * form reports any state other than Idle, so manual moves cannot overlap a script run. When the
 * form closes for any reason other than the MDI parent closing, the widgets are closed and the
 * worker is stopped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Valberio.Extensions;
using WeifenLuo.WinFormsUI.Docking;

namespace SMD3_Software
{
    public partial class WidgetsForm : DockContent
    {
        private BackgroundWorker bgw;
        public SMD3system SMD3system;
        private bool _FormActive = false;
        private bool _active = false;

        /// <summary>
        /// Set to true on Load and Activated and to false on FormClosing. It is separate from
        /// Active, which nothing in this form sets.
        /// </summary>
        public bool FormActive {
            get
            {
                return _FormActive;
            }
            set
            {
                _FormActive = value;
            }
        }

        public event EventHandler<EventArgs> WidgetClosed;

        public Point scroll_offset { get => sp.scroll_offset; }

        public bool Active { get => _active; set => _active = value; }

        public WidgetsForm()
        {
            InitializeComponent();
            DockAreas = DockAreas.Document | DockAreas.Float;
            ControlAdded += WidgetsForm_ControlAdded;

            bgw = new BackgroundWorker();
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);

            BgwStart();
        }

        public WidgetsForm(SMD3system sMD3System) : this()
        {
            SMD3system = sMD3System;
        }

        /// <summary>
        /// Runs until BgwStop. A disposed form skips the refresh but keeps looping.
        /// </summary>
        private void Bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            while (!bgw.CancellationPending)
            {
                if (!IsDisposed)
                {
                    try
                    {
                        this.SafeInvoke(() =>
                        {
                            try
                            {
                                if (SMD3system != null)
                                {
                                    foreach (SMD3model smd in SMD3system.smd3Array)
                                    {
                                        if (smd.StatusFormActive && smd.viewStatus != null)
                                        {
                                            smd.viewStatus.UpdateInterface();
                                            if (smd.viewStatus.Visible)
                                            {

                                                // Stores the position relative to the scroll offset.
                                                // For example, Location.X 150 with scroll_offset.X
                                                // 40 gives 110.
                                                smd.viewStatus_x = smd.viewStatus.Location.X - (scroll_offset.X);
                                                smd.viewStatus_y = smd.viewStatus.Location.Y - (scroll_offset.Y);

                                            }
                                        }



                                        // While a script is running, the view is disabled and
                                        // UpdateInterface is skipped. Only its position is still
                                        // recorded.
                                        if (smd.ControllerFormActive && smd.viewMotorMotion != null && SMD3system.scriptingForm.DebuggingStatus() != Scripting.DebuggingStatus.Idle)
                                        {
                                            smd.viewMotorMotion.Enabled = false;

                                            smd.viewMotormotion_x = smd.viewMotorMotion.Location.X - (scroll_offset.X);
                                            smd.viewMotormotion_y = smd.viewMotorMotion.Location.Y - (scroll_offset.Y);

                                        }
                                        else if (smd.ControllerFormActive && smd.viewMotorMotion != null)
                                        {
                                            smd.viewMotorMotion.Enabled = true;

                                            smd.viewMotorMotion.UpdateInterface();
                                            smd.viewMotormotion_x = smd.viewMotorMotion.Location.X - (scroll_offset.X);
                                            smd.viewMotormotion_y = smd.viewMotorMotion.Location.Y - (scroll_offset.Y);

                                        }

                                    }

                                    if (SMD3system.ControllerSystemFormActive && SMD3system.viewMotorMotion != null)
                                    {
                                        // Unlike the per-model views, this one is refreshed even
                                        // while disabled.
                                        SMD3system.viewMotorMotion.Enabled = SMD3system.scriptingForm.DebuggingStatus() == Scripting.DebuggingStatus.Idle;
                                        SMD3system.viewMotorMotion.UpdateInterface();
                                        SMD3system.viewMotormotion_x = SMD3system.viewMotorMotion.Location.X - (scroll_offset.X);
                                        SMD3system.viewMotormotion_y = SMD3system.viewMotorMotion.Location.Y - (scroll_offset.Y);

                                    }
                                }
                            }catch(System.ObjectDisposedException)
                            {
                                System.Threading.Thread.Sleep(100);
                            }catch(InvalidOperationException)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                        });
                    }catch(System.ObjectDisposedException)
                    {
                        System.Threading.Thread.Sleep(100);
                    }
                }
                System.Threading.Thread.Sleep(10);
            }

        }

        public void BgwStart()
        {
            if (!bgw.IsBusy) { bgw.RunWorkerAsync(); }
        }

        public void BgwStop()
        {
            if (bgw.IsBusy) { bgw.CancelAsync(); }
        }

        /// <summary>
        /// Any control added straight onto the form is moved into sp so it scrolls with the panel.
        /// sp itself stays put because this handler is attached after InitializeComponent.
        /// </summary>
        private void WidgetsForm_ControlAdded(object sender, ControlEventArgs e)
        {
            Controls.Remove(e.Control);

            sp.Controls.Add(e.Control);
        }

        private void WidgetsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.SafeInvoke(() =>
            {
                // When the MDI parent is closing, the widgets and the worker are left untouched.
                // FormActive and WidgetClosed below are still updated on every close.
                if (e.CloseReason != CloseReason.MdiFormClosing)
                {
                    foreach (SMD3model m in SMD3system.smd3Array)
                    {
                        if (m.StatusFormActive && m.viewStatus != null)
                        {
                            m.viewStatus.Close();
                        }
                        if (m.ControllerFormActive && m.viewMotorMotion != null)
                        {
                            m.viewMotorMotion.Close();
                        }
                    }
                    if (SMD3system.ControllerSystemFormActive && SMD3system.viewMotorMotion != null)
                    {
                        SMD3system.viewMotorMotion.Close();
                    }
                    BgwStop();
                }
                
            });
            FormActive = false;
            WidgetClosed?.Invoke(this, null);
        }

        private void WidgetsForm_Load(object sender, EventArgs e)
        {
            FormActive = true;
            WidgetClosed?.Invoke(this, null);
        }

        private void WidgetsForm_Activated(object sender, EventArgs e)
        {
            FormActive = true;
            WidgetClosed?.Invoke(this, null);
        }
    }
}
