/*
 * Builds the application's main window and keeps it in step with one SMD3system model. The
 * constructor wires the main controller and every docked panel to that model, then reopens the
 * last project if its file still exists. Every project command (new, open, recent, close, save,
 * save as) settles unsaved work through the same prompts. Loading a project replaces the model and
 * every panel with fresh instances before the saved dock layout is restored. Device status and
 * controller panels live as child forms inside the widgets window, and one pair of request
 * handlers creates, rebuilds or raises them. Commands end by notifying observers, and the
 * resulting Update recomputes menu, toolbar and status bar state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using WeifenLuo.WinFormsUI.Docking;
using SMD3_Software.Properties;
using Valberio.Extensions;

namespace SMD3_Software
{
    /// <summary>
    /// Main window of the tool and an observer of the SMD3system it is wired to. It owns the docked
    /// panels (overview, properties, widgets window, command line, script editor) and rebuilds them
    /// every time a project is loaded. The model calls Update whenever it changes, and Update
    /// re-derives the enabled state of every menu and tool item.
    /// </summary>
    public class ViewMain : Form, View
    {



        /// <summary>
        /// Construction ends with the model holding references to the overview and property panels,
        /// and with SystemStatus attached exactly once. Any project loaded here runs while startup
        /// is still true, so LoadLayout skips the device panels, and ViewMain_Load opens them after
        /// the form has its final size.
        /// </summary>
        public ViewMain()
        {

            // InitializeComponent has to run before anything else, because the recent list, the
            // enable lists and the dock panel used below are all designer-created controls that
            // are null until this call.
            InitializeComponent();

            // The dock panel calls this delegate while restoring a saved layout, to map each
            // persisted content name back to a live panel. It has to exist before LoadLayout runs.
            this.m_deserializeDockContent = new DeserializeDockContent(GetContentFromPersistString);

            //update recent project
            RecentProjectUpdate(null);

            //enable condition for menu and tool items
            InitMenuAndToolItems_EnableCondition();



            // WireUp replaces SMD3system as the observer target. Every panel below is wired to
            // this same instance, so this call has to come before the panels are created.
            WireUp(ControlMain, SMD3system);



            // Each panel is constructed and then wired. The overview and property panels get their
            // own controller objects, while the command line and script editor take only the
            // model.
            viewOverview = new ViewOverview();

            viewOverview.WireUp(ControlOverview, SMD3system);

            viewProperty = new ViewProperty();

            viewProperty.WireUp(ControlProperty, SMD3system);

            cmdLineForm = new CommandLine();

            cmdLineForm.WireUp(SMD3system);

            scriptingForm = new ScriptingForm();

            scriptingForm.WireUp(SMD3system);

            // The widgets window receives the model through its constructor rather than through a
            // WireUp call, so it keeps whatever system it was built with until its SMD3system
            // property is set again.
            wform = new WidgetsForm(SMD3system);
            
            // The closed and request events are attached only to the panel instances that exist at
            // this point. Any panel created later must have its handlers attached again, as the
            // other code paths here do.
            OtherFormToMainEventsLink();



            // At startup the last project is reopened only if its file still exists. Otherwise the
            // default docked layout is shown. A file that fails to load is reported, and the
            // default layout is shown with the empty default system.
            if (Settings.Default.LastProjectPath != null)
            {
                // Only InvalidOperationException is caught, which is how XmlSerializer reports a
                // file it cannot read as a SMD3system; other exceptions, such as an I/O failure
                // while opening the file, leave the constructor. When LastProjectPath is null,
                // neither branch runs and no panel is docked at this point.
                try
                {
                    if (File.Exists(Settings.Default.LastProjectPath))
                    {
                        // LoadStoredProject replaces SMD3system and every panel. The lines after
                        // this block therefore act on the loaded system, not on the one built
                        // above.
                        LoadStoredProject(Settings.Default.LastProjectPath);
                    }
                    else
                    {
                        // Default layout: the explorer docks on the left, the properties panel
                        // goes below it with 0.7 of that pane's height, the command line docks at
                        // the bottom, and the script editor and widgets window become document
                        // tabs, with the widgets window added last.
                        viewOverview.Show(dockPanel1, DockState.DockLeft);
                        viewProperty.Show(viewOverview.Pane, DockAlignment.Bottom, 0.7);
                        cmdLineForm.Show(dockPanel1, DockState.DockBottom);
                        scriptingForm.Show(dockPanel1, DockState.Document);
                        wform.Show(dockPanel1, DockState.Document);
                    }
                }
                catch (System.InvalidOperationException)
                {
                    MessageBox.Show("Failed to open project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // This fallback shows the same five panels as the no-file branch above, so the
                    // two blocks give the same layout; a change to one should be mirrored in the
                    // other to keep them alike.
                    viewOverview.Show(dockPanel1, DockState.DockLeft);
                    viewProperty.Show(viewOverview.Pane, DockAlignment.Bottom, 0.7);
                    cmdLineForm.Show(dockPanel1, DockState.DockBottom);
                    scriptingForm.Show(dockPanel1, DockState.Document);
                    wform.Show(dockPanel1, DockState.Document);
                }
            }

            // When the project loads, LoadStoredProject already builds wform with the new system.
            // This assignment keeps the widgets window in step whichever branch ran.
            wform.SMD3system = SMD3system;


            // The model keeps direct references to these two panels. Setting them here covers the
            // path where no project was loaded, because only LoadStoredProject would otherwise
            // have set them.
            SMD3system.ViewOverview = viewOverview;
            SMD3system.ViewProperty = viewProperty;

            // LoadStoredProject has already attached this handler to a system that it loaded, so it
            // is detached first and runs once per event.
            SMD3system.SystemStatus -= SMD3system_SystemStatus;
            SMD3system.SystemStatus += SMD3system_SystemStatus;
        }






        /// <summary>
        /// ///////////////// Events ///////////////////
        /// </summary>



        private IDockContent GetContentFromPersistString(string persistString)
        {
            // The names compared here are the full type names the dock panel wrote into the saved
            // layout. Any name not matched falls through to the widgets window.
            if (persistString == typeof(ViewOverview).ToString()) return viewOverview;
            // typeof(...).ToString() gives the namespace-qualified type name, for example
            // SMD3_Software.ViewProperty, so renaming a panel class or moving it to another
            // namespace stops layouts saved earlier from matching that panel.
            if (persistString == typeof(ViewProperty).ToString()) return viewProperty;
            if (persistString == typeof(CommandLine).ToString()) return cmdLineForm;
            if (persistString == typeof(ScriptingForm).ToString()) return scriptingForm;

            // Unknown persist strings map to the widgets window. A layout saved with other panel
            // types would therefore all be restored onto wform.
            return wform;
        }



        /// <summary>
        /// Opens or raises a Controller panel inside the widgets window. A SMD3model sender means a
        /// per-device controller, and a null sender means the system-wide controller. Each branch
        /// first makes sure wform exists and is visible, then creates the panel only if none exists
        /// or the stored one was disposed.
        /// </summary>
        private void ViewOverview_ControlFormRequest(object sender, EventArgs e)
        {
            // Null is how ControllerSystem and LoadStatusControllerForms ask for the system-wide
            // controller; every other sender is treated as a device.
            if (sender != null)
            {

                // A non-null sender that is not a SMD3model gives null here, and the next line
                // then throws.
                SMD3model _sender = sender as SMD3model;


                // A new panel is built when the device has none or its controller flag is off. The
                // flag being off is treated as "panel not currently shown".
                if (_sender.viewMotorMotion == null || !_sender.ControllerFormActive)
                {
                    // FormActive false means the widgets window was closed, so a fresh one is
                    // created and hooked.
                    if (wform.FormActive == false)
                    {
                        // A fresh widgets window is bound to the current SMD3system and hooked so
                        // the Window menu check mark keeps following it. The old instance is not
                        // reused.
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        // DockState.Document puts the window back as a document tab in the main
                        // dock panel rather than floating or docking it at an edge.
                        wform.Show(dockPanel1, DockState.Document);
                    }
                    else if (wform.FormActive == true && wform.IsDisposed == true)
                    {
                        // Same rebuild as the branch above, but here the old form was disposed
                        // while still flagged active. A disposed form disposes its child controls,
                        // so the device panels it held are gone and must be recreated afterwards.
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);

                        // LoadStatusControllerForms calls back into this method and
                        // ViewOverview_StatusFormRequest for each device. This re-entry only goes
                        // through the branches that see a live wform, so it does not recurse
                        // again.
                        LoadStatusControllerForms();
                    }
                    else if (wform.IsHidden)
                    {
                        // A hidden window is shown again in the dock state it had before, keeping
                        // the child panels it already contains.
                        wform.Show(dockPanel1);
                    }


                    // The new panel is stored both in the viewMotorMotion field and on the model.
                    // The field is shared by every controller panel and only ever holds the most
                    // recently created one.
                    viewMotorMotion = new ViewMotorMotion(_sender);

                    // Every controller panel, per-device or system-wide, is wired to the single
                    // ControlMotorMotion instance held by this window.
                    viewMotorMotion.WireUp(ControlMotorMotion, SMD3system);

                    // The caption carries the device name, so a device named Axis1 gives the
                    // caption "Controller [Axis1]".
                    viewMotorMotion.Text = "Controller [" + _sender.nameSMD3 + "]";
                    // TopLevel false is required before the form can be added as a child control
                    // of wform.
                    viewMotorMotion.TopLevel = false;
                    // Storing the panel on the model is what lets the else branch find it later,
                    // and what lets ClearCurrentProject and the Remove command close it.
                    _sender.viewMotorMotion = viewMotorMotion;

                    // The position is restored from the coordinates stored on the model, so the
                    // panel returns where it was saved.
                    _sender.viewMotorMotion.Location = new Point(_sender.viewMotormotion_x, _sender.viewMotormotion_y);

                    // As a child of wform.Controls the panel is drawn inside the widgets window,
                    // and its Location is measured from that window's client area rather than from
                    // the screen.
                    wform.Controls.Add(viewMotorMotion);

                    // Show followed by BringToFront puts the new panel on top of any panels
                    // already inside the widgets window.
                    viewMotorMotion.Show();
                    viewMotorMotion.BringToFront();

                }
                else
                {
                    // The panel exists and its flag is on: the widgets window is made usable
                    // first, then the panel is either reused or rebuilt.
                    if (wform.FormActive == false)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);
                    }
                    else if (wform.FormActive == true && wform.IsDisposed == true)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);

                        LoadStatusControllerForms();
                    }
                    else if (wform.IsHidden)
                    {
                        wform.Show(dockPanel1);
                    }


                    // The panel reference is kept on the model after closing. Only a disposed
                    // panel is rebuilt; a live one is only brought to the front.
                    if (_sender.viewMotorMotion.IsDisposed == true)
                    {

                        // Rebuilt with the same wiring as on first creation, and the model's
                        // reference is replaced so later requests find this instance.
                        viewMotorMotion = new ViewMotorMotion(_sender);

                        viewMotorMotion.WireUp(ControlMotorMotion, SMD3system);

                        viewMotorMotion.Text = "Controller [" + _sender.nameSMD3 + "]";
                        viewMotorMotion.TopLevel = false;
                        // Unlike the first creation path, a rebuilt panel keeps its default
                        // position and does not read the stored coordinates.
                        _sender.viewMotorMotion = viewMotorMotion;

                        wform.Controls.Add(viewMotorMotion);

                        viewMotorMotion.Show();
                    }


                    // Runs for both a reused and a rebuilt panel, raising it above the other
                    // panels in the widgets window.
                    _sender.viewMotorMotion.BringToFront();


                }

            }

            else
            {
                // System-wide controller: the same rules as above, but the panel and its flag live
                // on SMD3system rather than on a device.
                if (SMD3system.viewMotorMotion == null || !SMD3system.ControllerSystemFormActive)
                {
                    // The widgets-window repair steps are the same three cases used for device
                    // panels: closed, disposed while flagged active, or hidden.
                    if (wform.FormActive == false)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);
                    }
                    else if (wform.FormActive == true && wform.IsDisposed == true)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);

                        LoadStatusControllerForms();
                    }
                    else if (wform.IsHidden)
                    {
                        wform.Show(dockPanel1);
                    }


                    // The ViewMotorMotion overload that takes the system drives all devices
                    // together. The panel gets no title here, unlike the per-device panels.
                    viewMotorMotion = new ViewMotorMotion(SMD3system);

                    // The system panel also uses the shared ControlMotorMotion, with the whole
                    // SMD3system as its view target.
                    viewMotorMotion.WireUp(ControlMotorMotion, SMD3system);

                    viewMotorMotion.TopLevel = false;
                    // Stored on SMD3system so ClearCurrentProject, LoadStatusControllerForms and
                    // the next request can reach this panel.
                    SMD3system.viewMotorMotion = viewMotorMotion;

                    // The position comes from viewMotormotion_x and viewMotormotion_y on the
                    // system, the same pair LoadStatusControllerForms reapplies after a load.
                    SMD3system.viewMotorMotion.Location = new Point(SMD3system.viewMotormotion_x, SMD3system.viewMotormotion_y);

                    wform.Controls.Add(viewMotorMotion);

                    viewMotorMotion.Show();

                    viewMotorMotion.BringToFront();


                }
                else
                {
                    if (wform.FormActive == false)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);
                    }
                    else if (wform.FormActive == true && wform.IsDisposed == true)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);

                        LoadStatusControllerForms();
                    }
                    else if (wform.IsHidden)
                    {
                        wform.Show(dockPanel1);
                    }


                    // A disposed system panel, for example one disposed together with its widgets
                    // window, is rebuilt here without a caption and at its default position.
                    if (SMD3system.viewMotorMotion.IsDisposed == true)
                    {

                        viewMotorMotion = new ViewMotorMotion(SMD3system);

                        viewMotorMotion.WireUp(ControlMotorMotion, SMD3system);

                        viewMotorMotion.TopLevel = false;
                        SMD3system.viewMotorMotion = viewMotorMotion;

                        wform.Controls.Add(viewMotorMotion);

                        viewMotorMotion.Show();
                    }


                    // Reached by both the reused and the rebuilt system panel, so it always ends
                    // on top inside the widgets window.
                    SMD3system.viewMotorMotion.BringToFront();
                }
            }

            // wform is raised last so that the panel just added is visible on the document tab.
            wform.BringToFront();
        }




        /// <summary>
        /// Opens or raises a device Status panel inside the widgets window, following the same
        /// create, repair or reuse rules as the controller request. A null or non-model sender does
        /// nothing except bring wform to the front.
        /// </summary>
        private void ViewOverview_StatusFormRequest(object sender, EventArgs e)
        {
            // Unlike the controller handler, there is no system-wide status panel, so a null
            // sender carries no meaning here.
            SMD3model _sender = sender as SMD3model;

            if (_sender != null)
            {
                // On this path any stale panel reference left on the model is simply overwritten
                // by the new panel.
                if (_sender.viewStatus == null || !_sender.StatusFormActive)
                {
                    if (wform.FormActive == false)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);
                    }
                    else if (wform.FormActive == true && wform.IsDisposed == true)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);

                        // As in the controller handler, a disposed widgets window took its status
                        // panels with it, so every flagged panel is recreated.
                        LoadStatusControllerForms();
                    }
                    else if (wform.IsHidden == true)
                    {
                        wform.Show(dockPanel1);
                    }


                    // The new panel replaces the shared viewStatus field as well as the model's
                    // own reference.
                    viewStatus = new ViewStatus(_sender);

                    // The status panel is wired to the motor-motion controller, the same
                    // controller the controller panels use.
                    viewStatus.WireUp(ControlMotorMotion, SMD3system);

                    // For a device named Axis1 the caption reads "Status [Axis1]".
                    viewStatus.Text = "Status [" + _sender.nameSMD3 + "]";
                    // TopLevel false lets the form be embedded as a child control of the widgets
                    // window, the same step the controller panels take.
                    viewStatus.TopLevel = false;
                    _sender.viewStatus = viewStatus;

                    // The stored coordinates are applied only when the panel is first created, not
                    // when a disposed one is rebuilt.
                    _sender.viewStatus.Location = new Point(_sender.viewStatus_x, _sender.viewStatus_y);
                    
                    // Once added, the panel moves and closes with the widgets window like the
                    // controller panels.
                    wform.Controls.Add(viewStatus);

                    viewStatus.Show();

                    viewStatus.BringToFront();
                }

                else
                {
                    if (wform.FormActive == false)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);
                    }
                    else if (wform.FormActive == true && wform.IsDisposed == true)
                    {
                        wform = new WidgetsForm(SMD3system);
                        wform.WidgetClosed += Wform_WidgetClosed;
                        wform.Show(dockPanel1, DockState.Document);

                        LoadStatusControllerForms();
                    }
                    else if (wform.IsHidden == true)
                    {
                        wform.Show(dockPanel1);
                    }


                    // Only a disposed panel is rebuilt; a panel that is covered or merely behind
                    // others keeps its instance and is raised below.
                    if (_sender.viewStatus.IsDisposed == true)
                    {

                        viewStatus = new ViewStatus(_sender);

                        viewStatus.WireUp(ControlMotorMotion, SMD3system);

                        viewStatus.Text = "Status [" + _sender.nameSMD3 + "]";
                        viewStatus.TopLevel = false;
                        _sender.viewStatus = viewStatus;

                        wform.Controls.Add(viewStatus);

                        viewStatus.Show();
                    }

                    // Reached for both a reused and a rebuilt status panel.
                    _sender.viewStatus.BringToFront();
                }
            }
            // Runs even when the sender was not a device, so the widgets tab always comes forward
            // after a status request.
            wform.BringToFront();
        }






        /// <summary>
        /// The model raises SystemStatus, and the menu state is refreshed through the same Update
        /// path the observer list uses.
        /// </summary>
        private void SMD3system_SystemStatus(object sender, System.EventArgs e)
        {
            this.Update(null);
        }



        /// <summary>
        /// The menu check marks follow each panel's FormActive flag when that panel is closed from
        /// its own title bar.
        /// </summary>
        private void ViewProperty_DevicePropertiesClosed(object sender, EventArgs e)
        {
            // The cast assumes the sender is a ViewProperty, and the check mark is copied from the
            // panel's own FormActive flag rather than set to false.
            DevicePropertiesToolStripMenuItem.Checked = (sender as ViewProperty).FormActive;
        }



        private void ViewOverview_ProjectExplorerClosed(object sender, EventArgs e)
        {
            ProjectExplorerToolStripMenuItem.Checked = (sender as ViewOverview).FormActive;
        }



        private void Wform_WidgetClosed(object sender, EventArgs e)
        {
            widgetsWindowToolStripMenuItem.Checked = (sender as WidgetsForm).FormActive;
        }


        private void CmdLineForm_CommandLineClosed(object sender, EventArgs e)
        {
            commandLineToolStripMenuItem.Checked = (sender as CommandLine).FormActive;
        }



        private void ScriptingForm_ScriptingClosed(object sender, EventArgs e)
        {
            scriptingEditorToolStripMenuItem.Checked = (sender as ScriptingForm).FormActive;
        }





        /// <summary>
        /// ///////////////// IView overide ///////////////////
        /// </summary>



        public void WireUp(Control paramControl, SMD3system paramSmdSystem)
        {
            // In the constructor the old and new systems are the same instance, so the window is
            // removed and then added back. On a project load it detaches from the previous system
            // so that system's notifications no longer reach this window.
            if (this.SMD3system != null)
            {
                this.SMD3system.RemoveObserver(this);
            }
            this.SMD3system = paramSmdSystem;

            // Every caller passes the ControlMain field itself, so this reassigns the field to the
            // same object and the controller is simply pointed at the new model.
            this.ControlMain = paramControl as ControlMain;
            // The controller gets the model before the view, so it can act on a view event as soon
            // as one arrives.
            this.ControlMain.SetModel(paramSmdSystem);
            this.ControlMain.SetView(this);

            // Registering last means the first notification reaches a window whose controller
            // already knows both its model and its view.
            paramSmdSystem.AddObserver(this);
        }



        /// <summary>
        /// Observer callback. The argument is ignored and the current SMD3system field is read
        /// instead. The body runs through SafeInvoke because notifications can come from threads
        /// other than the UI thread. The order of checks matters: the script items come first, then
        /// project, selection, device count and status bar, and a later group can override a flag
        /// set by an earlier one.
        /// </summary>
        public void Update(SMD3system paramSmdSystem)
        {
            // The whole body is a single delegate handed to SafeInvoke, so all menu, toolbar and
            // status bar changes for one notification are applied together.
            this.SafeInvoke(() =>
            {

                //Scripting
                if (scriptingForm.scripts.Count > 0 && scriptingForm.FormActive)
                {
                    // The run and stop items in this list are set again by
                    // SetScriptingRunningIcons in each debugger case below, or disabled by
                    // MenuAndToolItems_NoProject, so their final state comes from those later
                    // calls.
                    MenuAndToolItems_AtLeast_One_Script(true);
                }
                else
                {
                    // With no tab, or with the editor closed, the close and save script items are
                    // disabled even while a project is open.
                    MenuAndToolItems_AtLeast_One_Script(false);
                }



                // A null or empty ProjectName means no project is open, and almost every command
                // is disabled in the else branch.
                if (SMD3system.ProjectName != "" && SMD3system.ProjectName != null)
                {
                    // The debugger state is consulted only when at least one script tab exists and
                    // the editor is active; otherwise the else branch disables every run and step
                    // item.
                    if (scriptingForm.scripts.Count > 0 && scriptingForm.FormActive)
                    {
                        // The F5 item is a single toggle button. Its image index picks Start (2),
                        // Pause (0) or Continue (1) from imageList1 in the order they were added.
                        switch (scriptingForm.DebuggingStatus())
                        {
                            // Idle: only start is enabled, and the script part of the status bar
                            // is cleared.
                            case Scripting.DebuggingStatus.Idle:
                            {
                                this.RunScriptTool.ToolTipText = "Start script (F5)";
                                this.RunScriptTool.Image = this.imageList1.Images[2];
                                this.RunScriptMenu.Text = "Start script";
                                this.RunScriptMenu.Image = this.imageList1.Images[2];

                                SetScriptingRunningIcons(true, false, false, false, false);
                                StatusScript.Text = "";
                            }
                            break;

                            // While running, F5 pauses, stop is enabled, stepping stays disabled,
                            // and the status bar names the running script.
                            case Scripting.DebuggingStatus.Is_Running:
                            {
                                this.RunScriptTool.ToolTipText = "Pause (F5)";
                                this.RunScriptTool.Image = this.imageList1.Images[0];
                                this.RunScriptMenu.Text = "Pause";
                                this.RunScriptMenu.Image = this.imageList1.Images[0];

                                SetScriptingRunningIcons(true, true, false, false, false);
                                // The text is the running script's title plus a suffix, so a title
                                // of move.js shows "move.js is running".
                                StatusScript.Text = scriptingForm.GetRunningScriptTitle() + " is running";
                            }
                            break;

                            case Scripting.DebuggingStatus.On_Breakpoint:
                            {
                                this.RunScriptTool.ToolTipText = "Continue (F5)";
                                this.RunScriptTool.Image = this.imageList1.Images[1];
                                this.RunScriptMenu.Text = "Continue";
                                this.RunScriptMenu.Image = this.imageList1.Images[1];

                                // Stepping is enabled only when execution stopped on a breakpoint,
                                // not for a user pause.
                                SetScriptingRunningIcons(true, true, true, true, true);
                                StatusScript.Text = scriptingForm.GetRunningScriptTitle() + " is paused";
                            }
                            break;

                            // A user pause enables only start (shown as Continue) and stop;
                            // stepping stays off, unlike the breakpoint case above.
                            case Scripting.DebuggingStatus.On_Pause:
                            {
                                this.RunScriptTool.ToolTipText = "Continue (F5)";
                                this.RunScriptTool.Image = this.imageList1.Images[1];
                                this.RunScriptMenu.Text = "Continue";
                                this.RunScriptMenu.Image = this.imageList1.Images[1];

                                SetScriptingRunningIcons(true, true, false, false, false);
                                StatusScript.Text = scriptingForm.GetRunningScriptTitle() + " is paused";
                            }
                            break;
                        }
                    }
                    else
                    {
                        // No script tab, or the editor closed: all run, stop and step items are
                        // disabled and the script status is cleared.
                        SetScriptingRunningIcons(false, false, false, false, false);
                        StatusScript.Text = "";
                    }



                    // The project group is enabled again before the selection rules run, so those
                    // rules can narrow it afterwards.
                    MenuAndToolItems_ProjectExist();

                    // smd3SelectedArray holds the devices selected in the model; any non-empty
                    // selection enables save to hardware, factory reset and quick stop.
                    if (SMD3system.smd3SelectedArray.Count() != 0)
                    {
                        MenuAndToolItems_DeviceSelected(true);

                        // The Device submenu needs exactly one selected device, and the tree
                        // selection must also be a device node rather than the system root.
                        if (SMD3system.smd3SelectedArray.Count() == 1 && viewOverview.treeView1.SelectedNode != null)
                        {
                            // A tag of any other type keeps the Device submenu disabled even
                            // though exactly one device is selected.
                            if (viewOverview.treeView1.SelectedNode.Tag is SMD3model)
                            {
                                MenuAndToolItems_OnlyOneDeviceSelected(true);

                                // The menu offers the opposite of the current state: while
                                // identStatusFlag is true the item reads "Ident mode OFF",
                                // otherwise "Ident mode ON".
                                if (SMD3system.smd3SelectedArray.First().identStatusFlag == true)
                                {
                                    IdentMenu.Text = "Ident mode OFF";
                                }
                                else
                                {
                                    IdentMenu.Text = "Ident mode ON";
                                }

                                // Dummy devices have no serial link, so the COM port dialog is
                                // disabled for them.
                                if (SMD3system.smd3SelectedArray.First().dummySMD3)
                                {
                                    cOMPortToolStripMenuItem.Enabled = false;
                                }
                                else
                                {
                                    cOMPortToolStripMenuItem.Enabled = true;
                                }
                            }
                            else
                            {
                                // One device selected but the tree's node is not a device: the
                                // Device submenu stays disabled.
                                MenuAndToolItems_OnlyOneDeviceSelected(false);
                            }
                        }
                        else
                        {
                            MenuAndToolItems_OnlyOneDeviceSelected(false);
                        }
                    }
                    else
                    {
                        MenuAndToolItems_DeviceSelected(false);
                        MenuAndToolItems_OnlyOneDeviceSelected(false);
                    }



                    // smd3Array is the full device list, independent of the selection; one device
                    // is enough to enable connect, disconnect, status, controller, clear faults
                    // and emergency stop.
                    if (SMD3system.smd3Array.Count != 0)
                    {
                        MenuAndToolItems_OneDeviceInSystem(true);


                        //Status bar
                        if (SMD3system.smd3Array.All(s => s.smd3Connected == true))
                        {
                            // Both All() checks sit inside the Count != 0 branch. On an empty list
                            // each would return true, so the non-empty guard is what keeps an
                            // empty system out of the "Connected" label.
                            StatusLabel.Text = "Connected";
                            StatusLabel.ForeColor = Color.Green;
                        }
                        else if (SMD3system.smd3Array.All(s => s.smd3Connected == false))
                        {
                            StatusLabel.Text = "Disconnected";
                            StatusLabel.ForeColor = Color.Red;
                        }
                        else
                        {
                            // disconnectedCount is counted but never shown. Only connectedCount
                            // and the total appear in the label.
                            int connectedCount = 0;
                            int disconnectedCount = 0;

                            foreach (var item in SMD3system.smd3Array)
                            {
                                if (item.smd3Connected == true)
                                    connectedCount++;

                                else
                                    disconnectedCount++;
                            }
                            // Mixed case: three devices with two connected give the black label "2
                            // of 3 connected".
                            StatusLabel.Text = connectedCount + " of " + SMD3system.smd3Array.Count + " connected";
                            StatusLabel.ForeColor = Color.Black;
                        }

                        //SMD3s are synchronised when a project is loaded, if a device which was physically running tries to stand 
                        //still it will cause a fault, here we notify the user and tell them that they need to stop all devices before
                        //existing system can fully sync. ProjectLoaded_MotorRunning_UserNotification stops the message repeatedly popping up
                        //and ProjectLoaded_MotorRunning_CanNotifyUser allows us to suppress the message on initial startup
                        if (ProjectLoaded_MotorRunning_UserNotification == false && ProjectLoaded_MotorRunning_CanNotifyUser == true)
                        {
                            // Any single device in the Project_Device_OutOfSync state triggers the
                            // warning, and the check repeats on every Update until the flag is
                            // set.
                            if (SMD3system.smd3Array.Any(x => x.DeviceConnection_state == SMD3model.DeviceConnection.Project_Device_OutOfSync) == true)
                            {
                                // The flag is set before the modal box is shown, so Update calls
                                // that arrive while the box is open do not show it again.
                                // LoadStoredProject resets the flag for the next project.
                                ProjectLoaded_MotorRunning_UserNotification = true;

                                // MessageBox.Show is modal, so this Update does not return until
                                // the user closes the box.
                                MessageBox.Show("All devices must be in standby before the project can be loaded and settings synchronised to the devices."
                                    + Environment.NewLine + Environment.NewLine + "Some properties may not be synchronised correctly. " + Environment.NewLine + "Stop all devices and reload the project.", "Motor(s) running", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                    else
                    {
                        // A project with no devices disables the device-wide items and turns the
                        // emergency stop button transparent.
                        MenuAndToolItems_OneDeviceInSystem(false);

                        StatusLabel.Text = "0 devices";
                        StatusLabel.ForeColor = Color.Black;
                    }
                }


                else
                {
                    // No project: the device status text is cleared and every item left in the
                    // no-project list is disabled.
                    StatusLabel.Text = "";
                    StatusLabel.ForeColor = Color.Black;

                    // The close and save script items were removed from this list, so they keep
                    // the state the script rule set at the top; the run, stop and step items were
                    // not removed and end up disabled.
                    MenuAndToolItems_NoProject();

                    // The run item is reset to its Start caption and image so that a project
                    // opened next begins with the idle look.
                    this.RunScriptTool.ToolTipText = "Start script (F5)";
                    this.RunScriptTool.Image = this.imageList1.Images[2];
                    this.RunScriptMenu.Text = "Start script";
                    this.RunScriptMenu.Image = this.imageList1.Images[2];

                    StatusScript.Text = "";
                }
            });
        }



        /// <summary>
        /// ///////////////// ENABLE CONDITIONS  ///////////////////
        /// </summary>



        private List<object> MenuAndToolItems_ProjectExistArray = new List<object>();

        /// <summary>
        /// Builds the fixed item lists that the enable helpers switch. The NoProject list is built
        /// from the live menus, so items added to those menus later are disabled automatically when
        /// no project is open.
        /// </summary>
        private void InitMenuAndToolItems_EnableCondition()
        {
            // Called once from the constructor after InitializeComponent, because every list
            // stores references to designer-created items and would hold nulls before then.
            InitMenuAndToolItems_ProjectExist();
            InitMenuAndToolItems_NoProject();
            InitMenuAndToolItems_DeviceSelected();
            InitMenuAndToolItems_OneDeviceInSystem();
            InitMenuAndToolItems_OnlyOneDeviceSelected();
            InitMenuAndToolItems_AtLeast_One_Script();
            Init_MenuAndToolItems_AtLeast_Project_And_One_Script();
        }



        /// <summary>
        /// Items that any open project enables. There is no matching disable call for this group;
        /// disabling happens through the no-project list.
        /// </summary>
        private void InitMenuAndToolItems_ProjectExist()
        {
            MenuAndToolItems_ProjectExistArray.Add(CloseProjectMenu);
            MenuAndToolItems_ProjectExistArray.Add(SaveProjectMenu);
            MenuAndToolItems_ProjectExistArray.Add(SaveProjectAsMenu);
            MenuAndToolItems_ProjectExistArray.Add(AddMenu);
            MenuAndToolItems_ProjectExistArray.Add(SystemControllerMenu);
            MenuAndToolItems_ProjectExistArray.Add(SystemControllerTool);
            MenuAndToolItems_ProjectExistArray.Add(RenameSystemMenu);

            // NewProjectTool and OpenProjectTool are listed here and are also removed from the
            // no-project list, so they stay enabled in both states.
            MenuAndToolItems_ProjectExistArray.Add(NewProjectTool);
            MenuAndToolItems_ProjectExistArray.Add(OpenProjectTool);
            MenuAndToolItems_ProjectExistArray.Add(CloseProjectTool);
            MenuAndToolItems_ProjectExistArray.Add(SaveProjectAsTool);
            MenuAndToolItems_ProjectExistArray.Add(SaveProjectTool);
            MenuAndToolItems_ProjectExistArray.Add(AddTool);
        }


        /// <summary>
        /// Enables every item in the list. The Enabled property is found by reflection so that
        /// ToolStripMenuItem and ToolStripButton entries can share one untyped list.
        /// </summary>
        private void MenuAndToolItems_ProjectExist()
        {
            // For each item the property list is searched for the first property named Enabled,
            // which is set and the search stops; an item with no such property is left unchanged.
            foreach (var item in MenuAndToolItems_ProjectExistArray)
            {
                foreach (PropertyInfo propertyInfo in item.GetType().GetProperties())
                {
                    if (propertyInfo.Name == "Enabled")
                    {
                        propertyInfo.SetValue(item, true, null);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Holds only the Device parent menu, so the per-device commands in its dropdown are gated
        /// through that parent.
        /// </summary>
        private List<object> MenuAndToolItems_OnlyOneDeviceSelectedArray = new List<object>();

        private void InitMenuAndToolItems_OnlyOneDeviceSelected()
        {
            MenuAndToolItems_OnlyOneDeviceSelectedArray.Add(DeviceMenu);
        }

        /// <summary>
        /// Same reflection loop as the other helpers, with the value supplied by the caller.
        /// </summary>
        private void MenuAndToolItems_OnlyOneDeviceSelected(bool enable)
        {
            foreach (var item in MenuAndToolItems_OnlyOneDeviceSelectedArray)
            {
                foreach (PropertyInfo propertyInfo in item.GetType().GetProperties())
                {
                    if (propertyInfo.Name == "Enabled")
                    {
                        propertyInfo.SetValue(item, enable, null);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Commands that act on the current selection. Quick stop appears only as the toolbar
        /// button here, since QuickStopMenu sits inside the Device submenu.
        /// </summary>
        private List<object> MenuAndToolItems_DeviceSelectedArray = new List<object>();

        private void InitMenuAndToolItems_DeviceSelected()
        {
            MenuAndToolItems_DeviceSelectedArray.Add(SaveToHardwareMenu);
            MenuAndToolItems_DeviceSelectedArray.Add(ResetToFactoryDefaultsMenu);
            MenuAndToolItems_DeviceSelectedArray.Add(QuickStopTool);
            
            MenuAndToolItems_DeviceSelectedArray.Add(SaveToHardwareTool);
            MenuAndToolItems_DeviceSelectedArray.Add(ResetToFactoryDefaultsTool);
        }

        /// <summary>
        /// Enabling this group also paints the quick-stop button orange, and disabling it makes the
        /// button transparent again, so its colour shows whether it is active.
        /// </summary>
        private void MenuAndToolItems_DeviceSelected(bool enable)
        {
            foreach (var item in MenuAndToolItems_DeviceSelectedArray)
            {
                foreach (PropertyInfo propertyInfo in item.GetType().GetProperties())
                {
                    if (propertyInfo.Name == "Enabled")
                    {
                        propertyInfo.SetValue(item, enable, null);
                        break;
                    }
                }
            }

            // Called on every Update that sees a selection, so the colour is set again on each
            // notification.
            if (enable == true)
            {
                QuickStopTool.BackColor = Color.Orange;
            }
            else
            {
                QuickStopTool.BackColor = Color.Transparent;
            }
        }


        /// <summary>
        /// Items that need at least one device. The menu forms of clear faults and emergency stop
        /// are not listed because they sit inside the Device submenu.
        /// </summary>
        private List<object> MenuAndToolItems_OneDeviceInSystemArray = new List<object>();

        private void InitMenuAndToolItems_OneDeviceInSystem()
        {
            MenuAndToolItems_OneDeviceInSystemArray.Add(ConnectMenu);
            MenuAndToolItems_OneDeviceInSystemArray.Add(DisconnectMenu);
            MenuAndToolItems_OneDeviceInSystemArray.Add(StatusMenu);
            MenuAndToolItems_OneDeviceInSystemArray.Add(ControllerMenu);
            MenuAndToolItems_OneDeviceInSystemArray.Add(ConnectTool);
            MenuAndToolItems_OneDeviceInSystemArray.Add(DisconnectTool);
            MenuAndToolItems_OneDeviceInSystemArray.Add(StatusTool);
            MenuAndToolItems_OneDeviceInSystemArray.Add(ControllerTool);

            MenuAndToolItems_OneDeviceInSystemArray.Add(FaultsClearTool);
            MenuAndToolItems_OneDeviceInSystemArray.Add(EmergencyStopTool);

        }

        /// <summary>
        /// The emergency stop button turns red only while at least one device exists in the system.
        /// </summary>
        private void MenuAndToolItems_OneDeviceInSystem(bool enable)
        {
            foreach (var item in MenuAndToolItems_OneDeviceInSystemArray)
            {
                foreach (PropertyInfo propertyInfo in item.GetType().GetProperties())
                {
                    if (propertyInfo.Name == "Enabled")
                    {
                        propertyInfo.SetValue(item, enable, null);
                        break;
                    }
                }
            }

            // The colour change is tied to the same flag as the Enabled change, so the button is
            // red exactly when it is enabled by this group.
            if (enable == true)
            { 
                EmergencyStopTool.BackColor = Color.Red;
            }
            else
            {
                EmergencyStopTool.BackColor = Color.Transparent;
            }
        }


        /// <summary>
        /// Filled once at startup from the live designer collections, then only read by
        /// MenuAndToolItems_NoProject.
        /// </summary>
        private List<object> MenuAndToolItems_NoProjectArray = new List<object>();

        /// <summary>
        /// Starts from every item in the File, Project, Tools and Scripting menus and on the
        /// toolbar, then removes the items that must stay usable without a project. Separators are
        /// also in the list, and the reflection loop sets their Enabled property too.
        /// </summary>
        private void InitMenuAndToolItems_NoProject()
        {
            // DropDownItems includes separators and submenu parents such as Device, so those
            // parents are switched as whole units.
            foreach (var item in fileToolStripMenuItem.DropDownItems)
            {
                MenuAndToolItems_NoProjectArray.Add(item);
            }

            foreach (var item in projectToolStripMenuItem.DropDownItems)
            {
                MenuAndToolItems_NoProjectArray.Add(item);
            }

            foreach (var item in toolsToolStripMenuItem.DropDownItems)
            {
                MenuAndToolItems_NoProjectArray.Add(item);
            }

            foreach (var item in scriptingToolStripMenuItem.DropDownItems)
            {
                MenuAndToolItems_NoProjectArray.Add(item);
            }

            // Every toolbar button and separator is added, among them the emergency and quick stop
            // buttons.
            foreach (var item in toolStrip1.Items)
            {
                MenuAndToolItems_NoProjectArray.Add(item);
            }

            // Projects can be created or opened, and scripts edited, without a project. Removing
            // these items keeps them enabled in the no-project state.
            MenuAndToolItems_NoProjectArray.Remove(NewProjectMenu); 
            MenuAndToolItems_NoProjectArray.Remove(OpenProjectMenu);
            MenuAndToolItems_NoProjectArray.Remove(RecentProjectsMenu);
            // Exit stays enabled so the window can always be closed from the menu, with or without
            // a project.
            MenuAndToolItems_NoProjectArray.Remove(ExitMenu);
            MenuAndToolItems_NoProjectArray.Remove(OptionsMenu);

            MenuAndToolItems_NoProjectArray.Remove(NewProjectTool);
            MenuAndToolItems_NoProjectArray.Remove(OpenProjectTool);
            MenuAndToolItems_NoProjectArray.Remove(OptionsTool);

            // The script file buttons stay usable without a project; the run, stop and step
            // buttons are not removed and so are disabled.
            MenuAndToolItems_NoProjectArray.Remove(NewScriptTool);
            MenuAndToolItems_NoProjectArray.Remove(OpenScriptTool);
            MenuAndToolItems_NoProjectArray.Remove(CloseScriptTool);
            MenuAndToolItems_NoProjectArray.Remove(SaveScriptTool);
            MenuAndToolItems_NoProjectArray.Remove(SaveScriptAsTool);

            MenuAndToolItems_NoProjectArray.Remove(NewScriptMenu);
            MenuAndToolItems_NoProjectArray.Remove(OpenScriptMenu);
            MenuAndToolItems_NoProjectArray.Remove(CloseScriptMenu);
            MenuAndToolItems_NoProjectArray.Remove(SaveScriptMenu);
            MenuAndToolItems_NoProjectArray.Remove(SaveScriptAsMenu);
        }

        /// <summary>
        /// Only disables. Once a project exists, re-enabling comes from
        /// MenuAndToolItems_ProjectExist and the selection, device and script rules in Update.
        /// </summary>
        private void MenuAndToolItems_NoProject()
        {
            foreach (var item in MenuAndToolItems_NoProjectArray)
            {
                foreach (PropertyInfo propertyInfo in item.GetType().GetProperties())
                {
                    if (propertyInfo.Name == "Enabled")
                    {
                        propertyInfo.SetValue(item, false, null);
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Receives the close and save script items here, and later the run and stop items as well.
        /// </summary>
        private List<object> MenuAndToolItems_AtLeast_One_Script_Array = new List<object>();

        private void InitMenuAndToolItems_AtLeast_One_Script()
        {
            MenuAndToolItems_AtLeast_One_Script_Array.Add(CloseScriptTool);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(SaveScriptTool);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(SaveScriptAsTool);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(CloseScriptMenu);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(SaveScriptMenu);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(SaveScriptAsMenu);
        }


        /// <summary>
        /// Called at the start of every Update with the editor-and-tab condition.
        /// </summary>
        private void MenuAndToolItems_AtLeast_One_Script(bool enable)
        {
            foreach (var item in MenuAndToolItems_AtLeast_One_Script_Array)
            {
                foreach (PropertyInfo propertyInfo in item.GetType().GetProperties())
                {
                    if (propertyInfo.Name == "Enabled")
                    {
                        propertyInfo.SetValue(item, enable, null);
                        break;
                    }
                }
            }
        }


        private List<object> MenuAndToolItems_AtLeast_Project_And_One_Script_Array = new List<object>();

        /// <summary>
        /// These run and stop items are added to the single-script list rather than to the list
        /// declared above, which stays empty. As a result they follow the "at least one script"
        /// rule in Update.
        /// </summary>
        private void Init_MenuAndToolItems_AtLeast_Project_And_One_Script()
        {
            MenuAndToolItems_AtLeast_One_Script_Array.Add(RunScriptTool);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(StopScriptTool);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(RunScriptMenu);
            MenuAndToolItems_AtLeast_One_Script_Array.Add(StopScriptMenu);
        }


        /// <summary>
        /// This method goes through the same single-script list, and nothing in this file calls it.
        /// </summary>
        private void MenuAndToolItems_AtLeast_Project_And_One_Script(bool enable)
        {
            foreach (var item in MenuAndToolItems_AtLeast_One_Script_Array)
            {
                foreach (PropertyInfo propertyInfo in item.GetType().GetProperties())
                {
                    if (propertyInfo.Name == "Enabled")
                    {
                        propertyInfo.SetValue(item, enable, null);
                        break;
                    }
                }
            }
        }




        /// <summary>
        /// ///////////////// JAVASCRIPT SECTION ///////////////////
        /// </summary>



        private void SetScriptingRunningIcons(bool start, bool stop, bool stepInto, bool stepOver, bool stepOut)
        {
            // Each flag sets the toolbar button and its menu twin to the same value, so the two
            // never disagree after a call.
            RunScriptTool.Enabled = start;
            RunScriptMenu.Enabled = start;
            StopScriptTool.Enabled = stop;
            StopScriptMenu.Enabled = stop;
            StepIntoTool.Enabled = stepInto;
            StepIntoMenu.Enabled = stepInto;
            StepOverTool.Enabled = stepOver;
            StepOverMenu.Enabled = stepOver;
            StepOutTool.Enabled = stepOut;
            StepOutMenu.Enabled = stepOut;
        }






        /// <summary>
        /// ///////////////// GLOBAL SETTINGS  ///////////////////
        /// </summary>



        private void OpenSettings()
        {
            // The dialog result is unused. Observers are notified either way, so changed options
            // take effect after a cancel as well.
            OptionsForm settings = new OptionsForm();
            settings.ShowDialog();
            SMD3system.NotifyObservers();
        }

        /// <summary>
        /// Storing a size of 0 makes ViewMain_Load start maximized next time, because it restores a
        /// size only when both values are positive.
        /// </summary>
        private void ResetFormSize()
        {
            Settings.Default.ViewMainSizeX = 0;
            Settings.Default.ViewMainSizeY = 0;
            // Saved at once so the reset persists even if nothing else saves the settings before
            // the process ends.
            Settings.Default.Save();
        }






        /// <summary>
        /// ///////////////// JAVASCRIPT LOGIC  ///////////////////
        /// </summary>



        private void NewScript()
        {
            // The editor is rebuilt if disposed, reshown if hidden and reused otherwise. A rebuilt
            // editor gets its closed handler attached again so the Window menu check mark keeps
            // following it.
            if (scriptingForm.IsDisposed == true)
            {
                scriptingForm = new ScriptingForm();
                scriptingForm.WireUp(this.SMD3system);
                scriptingForm.ScriptingClosed += ScriptingForm_ScriptingClosed;
                scriptingForm.Show(dockPanel1, DockState.Document);
            }
            else if (scriptingForm.IsHidden)
            {
                scriptingForm.Show(dockPanel1);
            }

            // AddScript with no arguments opens an empty tab, while OpenScript uses the overload
            // that takes the file text and its path.
            scriptingForm.AddScript();

            scriptingForm.BringToFront();

            // The notification lets Update enable the close, save and run items now that a tab
            // exists.
            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// Opens a .js file into a new tab. A path already open is only brought to the front, so
        /// the same file never gets two tabs. Only access-denied errors are caught; other I/O
        /// errors propagate.
        /// </summary>
        private void OpenScript()
        {
            // The filter and default extension restrict the dialog to .js files.
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "Javascript files | *.js";
            ofd.DefaultExt = "js";
            // Cancelling the dialog skips everything except the final notification.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (scriptingForm.IsDisposed == true)
                    {
                        scriptingForm = new ScriptingForm();
                        scriptingForm.WireUp(this.SMD3system);
                        scriptingForm.ScriptingClosed += ScriptingForm_ScriptingClosed;
                        scriptingForm.Show(dockPanel1, DockState.Document);
                    }
                    else if (scriptingForm.IsHidden)
                    {
                        scriptingForm.Show(dockPanel1);
                    }

                    // The check is an exact string comparison on each open tab's path.
                    if (!scriptingForm.scripts.Any(x => x.path == ofd.FileName))
                    {
                        // The tab receives both the text and the path, so later saves of this tab
                        // go back to the same file.
                        scriptingForm.AddScript(File.ReadAllText(ofd.FileName), ofd.FileName);

                        // LastScriptPath is what SaveScript later reads to decide whether the file
                        // on disk differs from the editor.
                        Settings.Default.LastScriptPath = ofd.FileName;
                        Settings.Default.Save();

                        // The editor's caption shows the full path of the file opened most
                        // recently.
                        scriptingForm.Text = "Editor - " + ofd.FileName;
                    }

                    scriptingForm.BringToFront();
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("Access to the path '" + ofd.FileName + "' is denied", "Load script failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            SMD3system.NotifyObservers();
        }


        private void CloseScript()
        {
            // Closes only the active tab; the notification then lets Update disable the script
            // items if that was the last tab.
            scriptingForm.CloseActiveScript();

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// A title of "Untitled", with or without the dirty asterisk, means the script has never
        /// been saved, so a path is asked for. Any other title is saved to its own path.
        /// </summary>
        private void SaveScript()
        {
            // The title is read before any save, so the output message names the tab as it was,
            // for example "Script 'Untitled*' saved in ...".
            string title = scriptingForm.GetActiveScriptTitle();

            if (title == "Untitled" || title == "Untitled*")
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = "Javascript files | *.js";
                sfd.DefaultExt = "js";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        // The file is written before the tab's path is set, so a write that throws
                        // leaves the tab without a path.
                        File.WriteAllText(sfd.FileName, scriptingForm.GetActiveScriptText());

                        Settings.Default.LastScriptPath = sfd.FileName;
                        Settings.Default.Save();

                        // The tab's path, the saved setting and the editor caption all switch to
                        // the chosen file.
                        scriptingForm.SetActiveScriptPath(sfd.FileName);

                        scriptingForm.Text = "Editor - " + sfd.FileName;

                        scriptingForm.UpdateActiveScriptText();


                        // The save message goes to the command line only when no script is
                        // running, so it does not interleave with script output.
                        if (scriptingForm.DebuggingStatus() == Scripting.DebuggingStatus.Idle)
                        {
                            cmdLineForm.WriteOutput("Script '" + title + "' saved in '" + sfd.FileName + "'");
                            cmdLineForm.WriteWaitNewAction();
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        MessageBox.Show("Access to the path '" + sfd.FileName + "' is denied", "Save script failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                try
                {
                    // The compare reads the active tab's file; a file that is gone is written again.
                    string oldText = File.Exists(scriptingForm.GetActiveScriptPath()) ? File.ReadAllText(scriptingForm.GetActiveScriptPath()) : null;
                    // Example: file on disk holds "a" and the editor holds "a", so nothing is
                    // written or reported; if the editor holds "ab", the file is rewritten and the
                    // save is reported.
                    string newText = scriptingForm.GetActiveScriptText();

                    // The file is rewritten only when the text differs, so saving an unchanged
                    // script leaves the file and the output untouched.
                    if (oldText != newText)
                    {
                        // The write goes to the tab's own path, not to LastScriptPath, which is
                        // updated only after it.
                        File.WriteAllText(scriptingForm.GetActiveScriptPath(), scriptingForm.GetActiveScriptText());

                        Settings.Default.LastScriptPath = scriptingForm.GetActiveScriptPath();
                        Settings.Default.Save();

                        scriptingForm.UpdateActiveScriptText();


                        if (scriptingForm.DebuggingStatus() == Scripting.DebuggingStatus.Idle)
                        {
                            cmdLineForm.WriteOutput("Script '" + title + "' saved in '" + Settings.Default.LastScriptPath + "'");
                            cmdLineForm.WriteWaitNewAction();
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("Access to the path '" + Settings.Default.LastScriptPath + "' is denied", "Save script failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// Always asks for a path, even for a tab saved before, and moves the tab to the new path;
        /// unlike SaveScript it writes nothing to the command line.
        /// </summary>
        private void SaveScriptAs()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "Javascript files | *.js";
            sfd.DefaultExt = "js";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    File.WriteAllText(sfd.FileName, scriptingForm.GetActiveScriptText());

                    Settings.Default.LastScriptPath = sfd.FileName;
                    Settings.Default.Save();

                    scriptingForm.SetActiveScriptPath(sfd.FileName);

                    scriptingForm.Text = "Editor - " + sfd.FileName;

                    scriptingForm.UpdateActiveScriptText();
                }
                catch (UnauthorizedAccessException)
                {
                    MessageBox.Show("Access to the path '" + sfd.FileName + "' is denied", "Save script failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// The single F5 action: it starts when idle, pauses when running, and continues from a
        /// pause or a breakpoint.
        /// </summary>
        private void StartScript()
        {
            // DebuggingStatus is read afresh in each condition, and the else branch covers both
            // On_Pause and On_Breakpoint.
            if (scriptingForm.DebuggingStatus() == Scripting.DebuggingStatus.Idle)
            {
                scriptingForm.Start();
            }
            else if (scriptingForm.DebuggingStatus() == Scripting.DebuggingStatus.Is_Running)
            {
                scriptingForm.Pause();
            }
            else
            {
                scriptingForm.Continue();
            }

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// These four only forward to the editor and do not notify observers. The toolbar state
        /// catches up on the next model notification.
        /// </summary>
        private void StopExecutionScript()
        {
            // Also called by ClearCurrentProject, so closing or replacing a project stops a
            // running script.
            scriptingForm.Stop();
        }


        private void StepIntoScript()
        {
            scriptingForm.StepInto();
        }


        private void StepOverScript()
        {
            scriptingForm.StepOver();
        }


        private void StepOutScript()
        {
            scriptingForm.StepOut();
        }






        /// <summary>
        /// ///////////////// FORM EVENT LINK  ///////////////////
        /// </summary>



        private void OtherFormToMainEventsLink()
        {
            // Attaches to the instances currently in the fields, which is why it runs right after
            // each full set of panels is created, in the constructor and in LoadStoredProject.
            viewOverview.ProjectExplorerClosed += ViewOverview_ProjectExplorerClosed;
            viewProperty.DevicePropertiesClosed += ViewProperty_DevicePropertiesClosed;
            wform.WidgetClosed += Wform_WidgetClosed;
            // The overview raises the status and controller requests that open device panels in
            // the widgets window.
            viewOverview.StatusFormRequest += ViewOverview_StatusFormRequest;
            viewOverview.ControlFormRequest += ViewOverview_ControlFormRequest;
            cmdLineForm.CommandLineClosed += CmdLineForm_CommandLineClosed;
            scriptingForm.ScriptingClosed += ScriptingForm_ScriptingClosed;
        }






        /// <summary>
        /// ///////////////// SMD3 BASIC SCREENS  ///////////////////
        /// </summary>



        private void ShowConfigSavedToHardwareOk(int numSelected)
        {
            // numSelected is the count taken before Store, so 2 gives "Configuration for 2 SMD3
            // device(s) has been successfully stored to hardware".
            MessageBox.Show("Configuration for " + numSelected + " SMD3 device(s) has been successfully stored to hardware", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


        /// <summary>
        /// Asks for confirmation before storing the configuration to the devices, then asks a
        /// second time when only some devices are selected. For example, 2 of 5 selected gives the
        /// text "3 of 5 SMD3 device(s) are not selected".
        /// </summary>
        private void SaveToHardware()
        {
            // Only InvalidOperationException is caught, and it is swallowed without a message; any
            // other exception from Store leaves this method.
            try
            {
                String message = "Save configuration of selected SMD3 device(s) to hardware?" + Environment.NewLine + Environment.NewLine +

                     "Choose 'Yes' to save the configuration of each selected SMD3 to the hardware. This means your configuration\r\nwill be retained inside the SMD3 itself, and will be restored at power on without requiring it to be connected\r\nto a computer and this software." + Environment.NewLine + Environment.NewLine +

                     "Choose 'No' to keep the existing configuration stored inside the SMD3. Note that provided you choose to save \r\nthis project, your configuration changes will still be maintained there and restored when you load the project." + Environment.NewLine;


                DialogResult dlgResult = MessageBox.Show(message, "Save to hardware", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                switch (dlgResult)
                {
                    case DialogResult.Yes:

                        // The counts are read after the first answer, so they reflect the
                        // selection at that moment.
                        int numSelected = SMD3system.smd3SelectedArray.Count;
                        int numAll = SMD3system.smd3Array.Count;


                        if (numSelected != numAll)
                        {
                            string message2 = ((numAll - numSelected) + " of " + numAll) + " SMD3 device(s) are not selected. " + Environment.NewLine + Environment.NewLine +
                                "Do you wish to proceed? If not, choose 'No' and select the missing device(s) and try again." + Environment.NewLine;
                                

                            switch(MessageBox.Show(message2, "Save to hardware", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                case DialogResult.No:
                                    break;

                                case DialogResult.Yes:
                                // Both branches store the same selection; the only difference is
                                // the extra confirmation when some devices are left out.
                                SMD3system.Store(SMD3system.smd3SelectedArray);
                                // The success box is shown after Store returns without an
                                // exception. Nothing here checks the devices themselves.
                                ShowConfigSavedToHardwareOk(numSelected);
                                break;
                            }
                        }

                        else
                        {
                            SMD3system.Store(SMD3system.smd3SelectedArray);
                            ShowConfigSavedToHardwareOk(numSelected);
                        }

                        break;

                    // No ends the method without a notification; SaveToHardware never notifies
                    // observers on any path.
                    case DialogResult.No:
 
                        break;
                }
            }

            catch (InvalidOperationException) { }
        }



        private void ShowResetToFactoryOk(int numSelected)
        {
            MessageBox.Show("Reset to factory values for " + numSelected + " SMD3 device(s) has been successfully completed", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


         
        /// <summary>
        /// Factory reset uses the same two confirmations as SaveToHardware. In addition, every
        /// selected device must report standby; if even one is moving, nothing is reset.
        /// </summary>
        private void ResetToFactoryDefaults()
        {
            try
            {
                String message = "Reset the selected SMD3 device(s) to factory defaults?" + Environment.NewLine + Environment.NewLine +

                    "Choose 'Yes' to reset each selected SMD3 to the default state. This means your configuration will be changed to the factory settings.\r\n" +
                    "\r\nChoose 'No' to keep the existing configuration.\r\n";


                DialogResult dlgResult = MessageBox.Show(message, "Reset to factory defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                switch (dlgResult)
                {
                    case DialogResult.Yes:

                        int numSelected = SMD3system.smd3SelectedArray.Count;
                        int numAll = SMD3system.smd3Array.Count;

                        if (numSelected != numAll)
                        {
                            string message2 = ((numAll - numSelected) + " of " + numAll) + " SMD3 device(s) are not selected. " + Environment.NewLine + Environment.NewLine +
                                "Do you wish to proceed? If not, choose 'No' and select the missing device(s) and try again." + Environment.NewLine;


                            switch (MessageBox.Show(message2, "Reset to factory defaults", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                            {
                                case DialogResult.No:
                                    break;

                                case DialogResult.Yes:
                                    // standbyStatusFlag is checked only after both confirmations,
                                    // so a moving device is reported after the user has already
                                    // agreed.
                                    if (SMD3system.smd3SelectedArray.All(x => x.standbyStatusFlag == true))
                                    {
                                        SMD3system.ResetFactoryDefaults(SMD3system.smd3SelectedArray);
                                        ShowResetToFactoryOk(numSelected);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Stop motor first!" + "\r\n" + "\r\n" +
                                            "Reset to factory defaults can only be requested when the motor is at standstill.", "Motor running", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    }
                                    break;
                            }
                        }
                            
                        else
                        {
                        if (SMD3system.smd3SelectedArray.All(x => x.standbyStatusFlag == true))
                            {
                                SMD3system.ResetFactoryDefaults(SMD3system.smd3SelectedArray);
                                ShowResetToFactoryOk(numSelected);
                        }
                            else
                            {
                                MessageBox.Show("Stop motor first!" + "\r\n" + "\r\n" +
                                    "Reset to factory defaults can only be requested when the motor is at standstill.", "Motor running", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }

                            break;

                    case DialogResult.No:

                        break;
                }
            }

            catch (InvalidOperationException) { }

            // Unlike SaveToHardware, this notifies observers on every path, including No and a
            // caught exception.
            SMD3system.NotifyObservers();

        }



        /// <summary>
        /// Opens or raises the status panel of every device, not just the selected ones.
        /// </summary>
        private void Status()
        {
            // Each device goes through the same request the overview raises, so existing panels
            // are raised and missing ones created.
            foreach (var item in SMD3system.smd3Array)
            {
                ViewOverview_StatusFormRequest(sender: item, e: null);
            }

            SMD3system.NotifyObservers();
        }


        private void Controller()
        {
            foreach (var item in SMD3system.smd3Array)
            {
                // The system-wide controller is not included here; ControllerSystem opens that
                // one.
                ViewOverview_ControlFormRequest(sender: item, e : null);
            }

            SMD3system.NotifyObservers();
        }

        /// <summary>
        /// A null sender selects the system-wide controller branch of
        /// ViewOverview_ControlFormRequest.
        /// </summary>
        private void ControllerSystem()
        {
            ViewOverview_ControlFormRequest(sender: null, e: null);

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// Adds the devices listed in the wizard grid. Column 0 is the name, column 1 is "dummy"
        /// for a device without hardware, column 2 is the port and column 3 is an integer. The
        /// flags are set on Last() because requestAdd appends each new device to the end of
        /// smd3Array.
        /// </summary>
        private void AddDevice()
        {
            // ShowDialog blocks until the dialog closes, and projectCreated tells whether it
            // finished with rows to add.
            AddDevice addDevice = new AddDevice();
            addDevice.ShowDialog();


            if (addDevice.projectCreated)
            {

                for (int i = 0; i < addDevice.pg4.datagrid.RowCount; i++)
                {
                    // Each row becomes one device through ControlOverview. Setting both flags on
                    // the new device makes the loop below open its status and controller panels.
                    if (addDevice.pg4.datagrid.Rows[i].Cells[1].Value.ToString() == "dummy")
                    {
                        this.ControlOverview.requestAddDummySMD3(addDevice.pg4.datagrid.Rows[i].Cells[0].Value.ToString());

                        SMD3system.smd3Array.Last().StatusFormActive = true;
                        SMD3system.smd3Array.Last().ControllerFormActive = true;
                    }
                    else
                    {
                        // Convert.ToInt32 accepts a numeric cell value or a numeric string, so a
                        // cell holding "3" gives 3.
                        this.ControlOverview.requestAddSMD3(addDevice.pg4.datagrid.Rows[i].Cells[0].Value.ToString(), addDevice.pg4.datagrid.Rows[i].Cells[2].Value.ToString(),
                            Convert.ToInt32(addDevice.pg4.datagrid.Rows[i].Cells[3].Value));

                        SMD3system.smd3Array.Last().StatusFormActive = true;
                        SMD3system.smd3Array.Last().ControllerFormActive = true;
                    }
                }

                // The new devices are published before their panels open, so the panels are built
                // against the updated system.
                SMD3system.NotifyObservers();

                // Every device with a flag set is opened, including devices that existed before
                // this dialog. Those existing panels are raised rather than duplicated.
                foreach (var item in SMD3system.smd3Array)
                {
                    if (item.StatusFormActive == true)
                    {
                        ViewOverview_StatusFormRequest(sender: item, e: null);
                    }

                    if (item.ControllerFormActive == true)
                    {
                        ViewOverview_ControlFormRequest(sender: item, e: null);
                    }
                }
            }

            // Each notification reruns every observer's Update, and all three run even when the
            // dialog was cancelled.
            SMD3system.NotifyObservers();
            SMD3system.NotifyObservers();
            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// All new, open and close flows protect unsaved work the same way. "Untitled" has no file
        /// yet, so Yes asks for a path, and cancelling that dialog abandons the whole action. A
        /// named project is compared with its file on disk, and the prompt appears only if they
        /// differ.
        /// </summary>
        private void NewProject()
        {
            // The wizard is shown before anything is asked about the current project, so a
            // cancelled wizard leaves the current project untouched.
            viewWizard = new ViewWizard();
            viewWizard.ShowDialog();

            try
            {
                if (viewWizard.projectCreated)
                {
                    // No project is open: the new one is created directly without a prompt.
                    if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                    {
                        if (SMD3system.ProjectName == "Untitled")
                        { 
                            // Yes leads to a save dialog, No discards the untitled project, and
                            // Cancel abandons the new project along with the wizard's input.
                            DialogResult dlgResult = WantToSaveProjectDialog();

                            if (dlgResult != DialogResult.Cancel)
                            {
                                if (dlgResult == DialogResult.Yes)
                                {
                                    SaveFileDialog sfd = new SaveFileDialog();
                                    sfd.Filter = "Project Files | *.xml";
                                    sfd.DefaultExt = "xml";
                                    if (sfd.ShowDialog() == DialogResult.OK)
                                    {       
                                        // Save, clear and create run in that order, so the old
                                        // panels are closed before CreateNewProject adds the new
                                        // devices.
                                        SaveCurrentProject(sfd.FileName);
                                        ClearCurrentProject();
                                        CreateNewProject(viewWizard);
                                    }
                                }

                                else
                                {
                                    ClearCurrentProject();
                                    CreateNewProject(viewWizard);
                                }
                            }
                        }

                        else
                        {
                            // CompareCurrentProject reads the file at LastProjectPath and compares
                            // it with the live system; true means there is nothing to save.
                            if (!CompareCurrentProject())
                            {
                                DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                                if (dlgResult != DialogResult.Cancel)
                                {
                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        // A named project is saved back to LastProjectPath, the
                                        // file it came from.
                                        SaveCurrentProject(Settings.Default.LastProjectPath);
                                        ClearCurrentProject();
                                        CreateNewProject(viewWizard);
                                    }

                                    else
                                    {
                                        ClearCurrentProject();
                                        CreateNewProject(viewWizard);
                                    }
                                }
                            }
                            else
                            {
                                ClearCurrentProject();
                                CreateNewProject(viewWizard);
                            }
                        }
                    }
                    else
                    {
                        ClearCurrentProject();
                        CreateNewProject(viewWizard);
                    }
                }        
            }     
            
            catch (InvalidOperationException) { }

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// The open dialog is shown only after the current project has been settled, so cancelling
        /// it leaves the old project loaded and saved.
        /// </summary>
        private void OpenProject()
        {
            try
            {
                // The dialog is configured here but shown only once the current project has been
                // dealt with.
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Filter = "Project Files | *.xml";
                openFileDialog.DefaultExt = "xml";
                openFileDialog.Title = "Open";

                if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                {
                    if (SMD3system.ProjectName == "Untitled")
                    {
                        DialogResult dlgResult = WantToSaveProjectDialog();

                        if (dlgResult != DialogResult.Cancel)
                        {
                            if (dlgResult == DialogResult.Yes)
                            {
                                SaveFileDialog sfd = new SaveFileDialog();
                                sfd.Filter = "Project Files | *.xml";
                                sfd.DefaultExt = "xml";
                                if (sfd.ShowDialog() == DialogResult.OK)
                                {
                                    SaveCurrentProject(sfd.FileName);
                                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                                    {
                                        ClearCurrentProject();
                                        // ClearCurrentProject runs only after a file is chosen,
                                        // and LoadStoredProject then rebuilds every panel for the
                                        // new system.
                                        LoadStoredProject(openFileDialog.FileName);
                                    }
                                }
                            }

                            else
                            {
                                if (openFileDialog.ShowDialog() == DialogResult.OK)
                                {
                                    ClearCurrentProject();
                                    LoadStoredProject(openFileDialog.FileName);
                                }
                            }
                        }
                    }

                    else
                    {
                        if (!CompareCurrentProject())
                        {
                            DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                            if (dlgResult != DialogResult.Cancel)
                            {
                                if (dlgResult == DialogResult.Yes)
                                {
                                    SaveCurrentProject(Settings.Default.LastProjectPath);
                                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                                    {
                                        ClearCurrentProject();
                                        LoadStoredProject(openFileDialog.FileName);
                                    }
                                }

                                else
                                {
                                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                                    {
                                        ClearCurrentProject();
                                        LoadStoredProject(openFileDialog.FileName);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (openFileDialog.ShowDialog() == DialogResult.OK)
                            {
                                ClearCurrentProject();
                                LoadStoredProject(openFileDialog.FileName);
                            }
                        }
                    }
                }

                else
                {
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        ClearCurrentProject();
                        LoadStoredProject(openFileDialog.FileName);
                    }
                }
            }

            catch (FileNotFoundException)
            {
                // A FileNotFoundException here comes from opening the chosen file in
                // LoadStoredProject; by then ClearCurrentProject has already run, so the previous
                // project is no longer loaded.
                MessageBox.Show("Project not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (InvalidOperationException)
            {
                // InvalidOperationException can come from deserializing either the chosen file or,
                // through CompareCurrentProject, the current project's own file.
                MessageBox.Show("Failed to open project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// Uses the same prompts as NewProject and OpenProject but ends after ClearCurrentProject;
        /// Cancel, or a cancelled save dialog, keeps the project open.
        /// </summary>
        private void CloseProject()
        {
            try
            {
                if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                {
                    if (SMD3system.ProjectName == "Untitled")
                    {
                        DialogResult dlgResult = WantToSaveProjectDialog();

                        if (dlgResult != DialogResult.Cancel)
                        {
                            if (dlgResult == DialogResult.Yes)
                            {
                                SaveFileDialog sfd = new SaveFileDialog();
                                sfd.Filter = "Project Files | *.xml";
                                sfd.DefaultExt = "xml";
                                if (sfd.ShowDialog() == DialogResult.OK)
                                {
                                    SaveCurrentProject(sfd.FileName);
                                    ClearCurrentProject();
                                }
                            }

                            else
                            {
                                ClearCurrentProject();
                            }
                        }
                    }
                    else
                    {
                        if (!CompareCurrentProject())
                        {
                            DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                            if (dlgResult != DialogResult.Cancel)
                            {
                                if (dlgResult == DialogResult.Yes)
                                {
                                    SaveCurrentProject(Settings.Default.LastProjectPath);
                                    ClearCurrentProject();
                                }

                                else
                                {
                                    ClearCurrentProject();
                                }
                            }
                        }
                        else
                        {
                            ClearCurrentProject();
                        }
                    }
                }
                else
                {
                    // With no project open, clearing still runs, which also stops any running
                    // script.
                    ClearCurrentProject();
                }
            }
            catch (InvalidOperationException) { }

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// An untitled project goes through the path dialog. A named one is written back to
        /// LastProjectPath, which holds the path of the file last loaded or saved.
        /// </summary>
        private void SaveProject()
        {
            try
            {
                if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                {
                    if (SMD3system.ProjectName == "Untitled")
                    {
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.Filter = "Project Files | *.xml";
                        sfd.DefaultExt = "xml";
                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            // An untitled project is saved to the chosen path, and no success box
                            // is shown on this path.
                            SaveCurrentProject(sfd.FileName);
                        }
                    }

                    else
                    {
                        // SaveCurrentProject already refreshes the title and notifies observers,
                        // so only the confirmation box is added here.
                        SaveCurrentProject(Settings.Default.LastProjectPath);
                        MessageBox.Show("Project has been saved successfully", "Save", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }

            catch (InvalidOperationException)
            {
                MessageBox.Show("Failed to save project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void SaveProjectAs()
        {
            try
            {
                // Allowed for untitled and named projects alike; after saving, the new path
                // becomes LastProjectPath and later plain saves go there.
                if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                {
                        SaveFileDialog sfd = new SaveFileDialog();
                        sfd.Filter = "Project Files | *.xml";
                        sfd.DefaultExt = "xml";
                        if (sfd.ShowDialog() == DialogResult.OK)
                        {
                            SaveCurrentProject(sfd.FileName);
                        }
                }

            }

            catch (InvalidOperationException)
            {
                MessageBox.Show("Failed to save project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Replaces the whole system with the one stored at path. The file is deserialized first,
        /// so a bad file throws before any panel is touched and the current project stays intact.
        /// </summary>
        public void LoadStoredProject(string path)
        {
            // The using block closes the file before any panel is touched, so the file is not held
            // open while the window is rebuilt.
            XmlSerializer mySerializer = new XmlSerializer(typeof(SMD3system));
            SMD3system storedSystem;
            using (FileStream myFileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
                storedSystem = (SMD3system)mySerializer.Deserialize(myFileStream);

            //clear make sure MMotorControllerMotion and MStatus forms are not left open whilst the system forms are reset - will cause an error due to duplicate guids
            ProjectLoaded_MotorRunning_UserNotification = false;
            // The old panels are closed before new ones are built, because panels surviving the
            // reset would collide on duplicate guids. Dispose is used for the command line because
            // Close on a docked panel only hides it.
            viewProperty.Close();
            viewOverview.Close();
            wform.Close();
            scriptingForm.Close();
            cmdLineForm.Dispose();

            // Rewiring moves the main-window observer from the previous system to the one just
            // read from the file.
            WireUp(ControlMain, storedSystem);



            // The new panels are wired to the system just read, because WireUp above replaced the
            // SMD3system field.
            viewOverview = new ViewOverview();
            viewOverview.WireUp(ControlOverview, SMD3system);

            viewProperty = new ViewProperty();
            viewProperty.WireUp(ControlProperty, SMD3system);

            cmdLineForm = new CommandLine();
            cmdLineForm.WireUp(SMD3system);

            scriptingForm = new ScriptingForm();
            scriptingForm.WireUp(SMD3system);

            wform = new WidgetsForm(SMD3system);

            OtherFormToMainEventsLink();



            SMD3system.ViewOverview = viewOverview;
            SMD3system.ViewProperty = viewProperty;

            // This system is a fresh object, so the status event, its internal handlers and the
            // overview reference must all be set up again here.
            SMD3system.SystemStatus += SMD3system_SystemStatus;

            SMD3system.link_EventsHandler();

            // The window title is set only after SyncFindAllSMD3, as the comment below notes.
            SMD3system.SyncFindAllSMD3();


            //after syncfindallsmd3
            Text = "SMD3 - " + Path.GetFileName(SMD3system.ProjectName);

            // Set again after SyncFindAllSMD3, so the system ends up pointing at these two panels
            // whatever that call did.
            SMD3system.ViewOverview = viewOverview;
            SMD3system.ViewProperty = viewProperty;

            // LastProjectPath now points at the loaded file. Save, compare and the close prompt
            // all rely on this path.
            Settings.Default.LastProjectPath = path;
            Settings.Default.Save();

            // The layout restore has to run after the new panels exist, because the deserialize
            // callback hands back the current instances.
            LoadLayout(path);

            // The loaded path moves to the top of the recent list.
            RecentProjectUpdate(path);

            // During construction ProjectLoaded_MotorRunning_CanNotifyUser is still false, so any
            // out-of-sync warning this Update could raise is held back until ViewMain_Load.
            SMD3system.NotifyObservers();
            viewOverview.TreeviewIfOneSelectDevice();
            // Refresh repaints the window and its child controls immediately.
            Refresh();
        }


        /// <summary>
        /// Restores the dock layout stored inside the project. A malformed layout only shows a
        /// message and leaves the default docking. The status and controller panels are recreated
        /// here only after startup; during startup ViewMain_Load does it.
        /// </summary>
        public void LoadLayout(string path)
        {
            try
            {
                // MemoryStream over the byte array uses the whole array, so any trailing zero
                // bytes stored by SaveLayout are part of the stream that LoadFromXml reads.
                MemoryStream myStream = new MemoryStream(SMD3system.layout);
                dockPanel1.LoadFromXml(myStream, m_deserializeDockContent);
            }
            catch (XmlException)
            {
                MessageBox.Show("Failed to load the layout", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (startup == false)
            {
                LoadStatusControllerForms();
            }
        }


        /// <summary>
        /// GetBuffer returns the whole internal buffer, which can extend past the written length
        /// with trailing zero bytes. Those bytes are stored in layout as they are.
        /// </summary>
        public void SaveLayout()
        {
            MemoryStream myStream = new MemoryStream();
            // Encoding.Unicode writes the layout XML as UTF-16 into the stream.
            dockPanel1.SaveAsXml(myStream, Encoding.Unicode);
            // The bytes are stored on the live system, so the next project save writes this layout
            // into the file.
            SMD3system.layout = myStream.GetBuffer();
        }


        /// <summary>
        /// On closing an unchanged project, only the current dock layout is written into the file's
        /// copy of the system. The live in-memory system is not serialized, so the file keeps its
        /// stored settings.
        /// </summary>
        public void SaveLayout(string path)
        {
            // A missing file is skipped without a message, so nothing is written when the project
            // file no longer exists.
            if (File.Exists(path))
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(SMD3system));
                // The file is read from LastProjectPath while the result is written to path. The
                // two agree only because the one caller passes LastProjectPath.
                using (FileStream myFileStream = new FileStream(Settings.Default.LastProjectPath, FileMode.Open, FileAccess.Read))
                    SMD3SystemStored = (SMD3system)mySerializer.Deserialize(myFileStream);

                MemoryStream myStream = new MemoryStream();
                dockPanel1.SaveAsXml(myStream, Encoding.Unicode);
                SMD3SystemStored.layout = myStream.GetBuffer();

                // Same naming rule as SaveCurrentProject: only the file name is kept.
                SMD3SystemStored.ProjectName = Path.GetFileName(path);


                mySerializer = new XmlSerializer(typeof(SMD3system));
                // StreamWriter overwrites the file from the start with the stored system plus the
                // new layout.
                using (TextWriter writeFileStream = new StreamWriter(path))
                    mySerializer.Serialize(writeFileStream, SMD3SystemStored);
                Settings.Default.LastProjectPath = path;
                Settings.Default.Save();
            }
        }


        /// <summary>
        /// The layout is captured and out-of-sync devices are reset before serializing, so both are
        /// part of the saved file. ProjectName keeps only the file name, not the folder.
        /// </summary>
        public void SaveCurrentProject(string path)
        {
            SaveLayout();

            SMD3system.ResetOutOfSyncSMD3();

            // Path.GetFileName drops the folder, so a path ending in rig.xml gives "rig.xml"; any
            // non-empty name is what Update treats as an open project.
            SMD3system.ProjectName = Path.GetFileName(path);

            XmlSerializer mySerializer = new XmlSerializer(typeof(SMD3system));
            // StreamWriter without an append flag replaces any existing file content.
            using (TextWriter writeFileStream = new StreamWriter(path))
                mySerializer.Serialize(writeFileStream, SMD3system);
            // LastProjectPath is updated only once the file has been written.
            Settings.Default.LastProjectPath = path;
            Settings.Default.Save();

            // The title shows the file name, for example "SMD3 - rig.xml".
            Text = "SMD3 - " + Path.GetFileName(SMD3system.ProjectName);

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// Closes every device panel and the widgets window, then empties the system and stops any
        /// running script. The system controller is closed again on each pass of the loop, which
        /// does nothing after the first.
        /// </summary>
        public void ClearCurrentProject()
        {
            // The panels are closed while the devices still exist, because ClearSystem below
            // empties smd3Array.
            foreach (var item in SMD3system.smd3Array)
            {
                if (item.viewMotorMotion != null)
                {
                    item.viewMotorMotion.Close();
                }
                if (item.viewStatus != null)
                {
                    item.viewStatus.Close();
                }

                if (SMD3system.viewMotorMotion != null)
                {
                    SMD3system.viewMotorMotion.Close();
                }
            }


            // wform is never null once the constructor has run, so the widgets window is always
            // closed here.
            if (wform != null)
            {
                wform.Close();
            }

            SMD3system.ClearSystem();
            this.Text = "SMD3";
            // An empty ProjectName is the no-project state that Update and the project commands
            // test for.
            SMD3system.ProjectName = "";
            SMD3system.SystemName = "";

            // A running script is stopped even when no project was open before the clear.
            StopExecutionScript();
        }


        /// <summary>
        /// Fills a new untitled project from the wizard grid, using the same column layout and
        /// open-all-panels rule as AddDevice.
        /// </summary>
        public void CreateNewProject(ViewWizard pw)
        {
            // pg1.projectname becomes SystemName, while ProjectName is fixed to "Untitled" until
            // the first save, which is what the save paths test for.
            SMD3system.SystemName = pw.pg1.projectname;
            this.Text = "SMD3 - Untitled";
            SMD3system.ProjectName = "Untitled";

            // Same row handling as AddDevice: column 1 decides dummy or real, and both flags are
            // set on each new device.
            for (int i = 0; i < pw.pg4.datagrid.RowCount; i++)
            {
                if (pw.pg4.datagrid.Rows[i].Cells[1].Value.ToString() == "dummy")
                {
                    this.ControlOverview.requestAddDummySMD3(pw.pg4.datagrid.Rows[i].Cells[0].Value.ToString());

                    SMD3system.smd3Array.Last().StatusFormActive = true;
                    SMD3system.smd3Array.Last().ControllerFormActive = true;
                }
                else
                {
                    this.ControlOverview.requestAddSMD3(pw.pg4.datagrid.Rows[i].Cells[0].Value.ToString(), pw.pg4.datagrid.Rows[i].Cells[2].Value.ToString(),
                        Convert.ToInt32(pw.pg4.datagrid.Rows[i].Cells[3].Value));

                    SMD3system.smd3Array.Last().StatusFormActive = true;
                    SMD3system.smd3Array.Last().ControllerFormActive = true;
                }
            }

            SMD3system.NotifyObservers();

            foreach (var item in SMD3system.smd3Array)
            {
                if (item.StatusFormActive == true)
                {
                    ViewOverview_StatusFormRequest(sender: item, e: null);
                }

                if (item.ControllerFormActive == true)
                {
                    ViewOverview_ControlFormRequest(sender: item, e: null);
                }
            }

            viewOverview.TreeviewIfOneSelectDevice();
            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// Returns true only when the file at LastProjectPath exists and CompareSystems reports it
        /// equal to the live system. A missing file counts as changed, so the user is asked to
        /// save.
        /// </summary>
        public bool CompareCurrentProject()
        {
            if (File.Exists(Settings.Default.LastProjectPath))
            {
                // The stored copy is kept in SMD3SystemStored, the same field SaveLayout(path)
                // fills.
                XmlSerializer mySerializer = new XmlSerializer(typeof(SMD3system));
                using (FileStream myFileStream = new FileStream(Settings.Default.LastProjectPath, FileMode.Open, FileAccess.Read))
                    SMD3SystemStored = (SMD3system)mySerializer.Deserialize(myFileStream);

                return SMD3system.CompareSystems(SMD3system, SMD3SystemStored);
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Five-entry most-recent list. The given path moves to slot 1 and the entries above its
        /// old slot shift down one. For example, opening the path in slot 3 gives 1→2, 2→3, and
        /// slots 4 and 5 stay as they were. An unknown path drops slot 5. A null path only
        /// refreshes the menu.
        /// </summary>
        public void RecentProjectUpdate(string path)
        {
            if (path != null)
            {
                // The path is already in slot 1, so nothing moves.
                if (path == Settings.Default.RecentProjectPath1)
                {
                    Settings.Default.RecentProjectPath1 = path;
                }

                else if (path == Settings.Default.RecentProjectPath2)
                {
                    Settings.Default.RecentProjectPath2 = Settings.Default.RecentProjectPath1;
                    Settings.Default.RecentProjectPath1 = path;
                }

                else if (path == Settings.Default.RecentProjectPath3)
                {
                    Settings.Default.RecentProjectPath3 = Settings.Default.RecentProjectPath2;
                    Settings.Default.RecentProjectPath2 = Settings.Default.RecentProjectPath1;
                    Settings.Default.RecentProjectPath1 = path;
                }

                else if (path == Settings.Default.RecentProjectPath4)
                {
                    Settings.Default.RecentProjectPath4 = Settings.Default.RecentProjectPath3;
                    Settings.Default.RecentProjectPath3 = Settings.Default.RecentProjectPath2;
                    Settings.Default.RecentProjectPath2 = Settings.Default.RecentProjectPath1;
                    Settings.Default.RecentProjectPath1 = path;
                }

                else if (path == Settings.Default.RecentProjectPath5)
                {
                    Settings.Default.RecentProjectPath5 = Settings.Default.RecentProjectPath4;
                    Settings.Default.RecentProjectPath4 = Settings.Default.RecentProjectPath3;
                    Settings.Default.RecentProjectPath3 = Settings.Default.RecentProjectPath2;
                    Settings.Default.RecentProjectPath2 = Settings.Default.RecentProjectPath1;
                    Settings.Default.RecentProjectPath1 = path;
                }

                else
                {
                    // A new path: every entry shifts down one and slot 5 falls off, so A, B, C, D,
                    // E followed by F gives F, A, B, C, D.
                    Settings.Default.RecentProjectPath5 = Settings.Default.RecentProjectPath4;
                    Settings.Default.RecentProjectPath4 = Settings.Default.RecentProjectPath3;
                    Settings.Default.RecentProjectPath3 = Settings.Default.RecentProjectPath2;
                    Settings.Default.RecentProjectPath2 = Settings.Default.RecentProjectPath1;
                    Settings.Default.RecentProjectPath1 = path;
                }
            }

            // Saved even for a null path, which only writes the current values back.
            Settings.Default.Save();


            // An empty slot hides its menu item, so a list with fewer than five entries never
            // shows blank lines.
            if (Settings.Default.RecentProjectPath1 != "")
            {
                recentProject1ToolStripMenuItem.Visible = true;
            }

            else
            {
                recentProject1ToolStripMenuItem.Visible = false;
            }


            if (Settings.Default.RecentProjectPath2 != "")
            {
                recentProject2ToolStripMenuItem.Visible = true;
            }

            else
            {
                recentProject2ToolStripMenuItem.Visible = false;
            }


            if (Settings.Default.RecentProjectPath3 != "")
            {
                recentProject3ToolStripMenuItem.Visible = true;
            }

            else
            {
                recentProject3ToolStripMenuItem.Visible = false;
            }


            if (Settings.Default.RecentProjectPath4 != "")
            {
                recentProject4ToolStripMenuItem.Visible = true;
            }

            else
            {
                recentProject4ToolStripMenuItem.Visible = false;
            }


            if (Settings.Default.RecentProjectPath5 != "")
            {
                recentProject5ToolStripMenuItem.Visible = true;
            }

            else
            {
                recentProject5ToolStripMenuItem.Visible = false;
            }


            // Each item shows its slot number before the path, for example "2 " followed by the
            // second path.
            recentProject1ToolStripMenuItem.Text = "1 " + Settings.Default.RecentProjectPath1;
            recentProject2ToolStripMenuItem.Text = "2 " + Settings.Default.RecentProjectPath2;
            recentProject3ToolStripMenuItem.Text = "3 " + Settings.Default.RecentProjectPath3;
            recentProject4ToolStripMenuItem.Text = "4 " + Settings.Default.RecentProjectPath4;
            recentProject5ToolStripMenuItem.Text = "5 " + Settings.Default.RecentProjectPath5;

        }


        /// <summary>
        /// Recreates every status and controller panel whose flag is set, then places each one at
        /// its stored coordinates. This runs after the panels exist because the request methods do
        /// not move panels they only raise.
        /// </summary>
        private void LoadStatusControllerForms()
        {
            foreach (var item in SMD3system.smd3Array)
            {
                // The request handlers create or raise each panel, and the stored position is then
                // applied because a raised panel is not moved by them.
                if (item.StatusFormActive == true)
                {
                    ViewOverview_StatusFormRequest(sender: item, e: null);
                    // item.viewStatus was set by the request just above, so it is not null here.
                    item.viewStatus.Location = new Point(item.viewStatus_x, item.viewStatus_y);
                }

                if (item.ControllerFormActive == true)
                {
                    ViewOverview_ControlFormRequest(sender: item, e: null);
                    item.viewMotorMotion.Location = new Point(item.viewMotormotion_x, item.viewMotormotion_y);
                }
            }

            // The system-wide controller is restored from its own flag, independent of any device.
            if (SMD3system.ControllerSystemFormActive == true)
            {
                ViewOverview_ControlFormRequest(sender: null, e: null);
                SMD3system.viewMotorMotion.Location = new Point(SMD3system.viewMotormotion_x, SMD3system.viewMotormotion_y);
            }
        }


        private DialogResult WantToSaveProjectDialog()
        {
            // Three buttons; every caller treats Cancel as abandoning the whole action.
            return MessageBox.Show("Do you want to save the current project?", "Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        private DialogResult WantToSaveChangesToProjectDialog()
        {
            // The prompt names the full path from LastProjectPath, which is where a Yes will save.
            return MessageBox.Show("Project '" + Properties.Settings.Default.LastProjectPath + "' has unsaved changes, would you like to save the project?", "Save", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }






        /// <summary>
        /// ///////////////// SEVERAL ///////////////////
        /// </summary>



        private void NewProjectMenu_Click(object sender, EventArgs e)
        {
            NewProject();
        }


        private void SaveProjectMenu_Click(object sender, EventArgs e)
        {
            SaveProject();
        }


        private void SaveProjectAsMenu_Click(object sender, EventArgs e)
        {
            SaveProjectAs();
        }


        private void LoadProjectMenu_Click(object sender, EventArgs e)
        {
            OpenProject();
        }


        private void CloseProjectMenu_Click(object sender, EventArgs e)
        {
            CloseProject();
        }


        private void ExitMenu_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing, so exiting from the menu goes through the same save
            // prompts as the title bar close button.
            this.Close();
        }


        /// <summary>
        /// The five recent-project handlers differ only in their slot. Each one settles the open
        /// project the same way as OpenProject, then loads the chosen file. A "-" or empty slot is
        /// ignored.
        /// </summary>
        private void recentProject1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (Settings.Default.RecentProjectPath1 != "-" && Settings.Default.RecentProjectPath1 != "")
                {
                    // The file is checked before any prompt, so a missing recent file shows
                    // "Project not found" and leaves the current project untouched.
                    if (File.Exists(Settings.Default.RecentProjectPath1))
                    {
                        if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                        {
                            if (SMD3system.ProjectName == "Untitled")
                            {
                                DialogResult dlgResult = WantToSaveProjectDialog();

                                if (dlgResult != DialogResult.Cancel)
                                {
                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        SaveFileDialog sfd = new SaveFileDialog();
                                        sfd.Filter = "Project Files | *.xml";
                                        sfd.DefaultExt = "xml";
                                        if (sfd.ShowDialog() == DialogResult.OK)
                                        {
                                            SaveCurrentProject(sfd.FileName);
                                            ClearCurrentProject();
                                            // The recent path is read from settings again after
                                            // saving; SaveCurrentProject does not change the
                                            // recent slots, so it still names the chosen file.
                                            LoadStoredProject(Settings.Default.RecentProjectPath1);
                                        }
                                    }
                                    else
                                    {
                                        ClearCurrentProject();
                                        LoadStoredProject(Settings.Default.RecentProjectPath1);
                                    }
                                }
                            }

                            else
                            {
                                if (!CompareCurrentProject())
                                {
                                    DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                                    if (dlgResult != DialogResult.Cancel)
                                    {
                                        if (dlgResult == DialogResult.Yes)
                                        {
                                            SaveCurrentProject(Settings.Default.LastProjectPath);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath1);
                                        }

                                        else
                                        {
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath1);
                                        }
                                    }
                                }
                                else
                                {
                                    ClearCurrentProject();
                                    LoadStoredProject(Settings.Default.RecentProjectPath1);
                                }
                            }
                        }
                        else
                        {
                            ClearCurrentProject();
                            LoadStoredProject(Settings.Default.RecentProjectPath1);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Project not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("Failed to open project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Two notifications in a row, each rerunning every observer's Update.
            SMD3system.NotifyObservers();
            SMD3system.NotifyObservers();
        }


        private void recentProject2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Identical to the slot 1 handler except that it reads RecentProjectPath2.
            try
            {
                if (Settings.Default.RecentProjectPath2 != "-" && Settings.Default.RecentProjectPath2 != "")
                {
                    if (File.Exists(Settings.Default.RecentProjectPath2))
                    {
                        if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                        {
                            if (SMD3system.ProjectName == "Untitled")
                            {
                                DialogResult dlgResult = WantToSaveProjectDialog();

                                if (dlgResult != DialogResult.Cancel)
                                {
                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        SaveFileDialog sfd = new SaveFileDialog();
                                        sfd.Filter = "Project Files | *.xml";
                                        sfd.DefaultExt = "xml";
                                        if (sfd.ShowDialog() == DialogResult.OK)
                                        {
                                            SaveCurrentProject(sfd.FileName);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath2);
                                        }
                                    }
                                    else
                                    {
                                        ClearCurrentProject();
                                        LoadStoredProject(Settings.Default.RecentProjectPath2);
                                    }
                                }
                            }

                            else
                            {
                                if (!CompareCurrentProject())
                                {
                                    DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                                    if (dlgResult != DialogResult.Cancel)
                                    {
                                        if (dlgResult == DialogResult.Yes)
                                        {
                                            SaveCurrentProject(Settings.Default.LastProjectPath);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath2);
                                        }

                                        else
                                        {
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath2);
                                        }
                                    }
                                }
                                else
                                {
                                    ClearCurrentProject();
                                    LoadStoredProject(Settings.Default.RecentProjectPath2);
                                }
                            }
                        }
                        else
                        {
                            ClearCurrentProject();
                            LoadStoredProject(Settings.Default.RecentProjectPath2);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Project not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("Failed to open project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            SMD3system.NotifyObservers();
            SMD3system.NotifyObservers();
        }


        private void recentProject3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Identical to the slot 1 handler except that it reads RecentProjectPath3.
            try
            {
                if (Settings.Default.RecentProjectPath3 != "-" && Settings.Default.RecentProjectPath3 != "")
                {
                    if (File.Exists(Settings.Default.RecentProjectPath3))
                    {
                        if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                        {
                            if (SMD3system.ProjectName == "Untitled")
                            {
                                DialogResult dlgResult = WantToSaveProjectDialog();

                                if (dlgResult != DialogResult.Cancel)
                                {
                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        SaveFileDialog sfd = new SaveFileDialog();
                                        sfd.Filter = "Project Files | *.xml";
                                        sfd.DefaultExt = "xml";
                                        if (sfd.ShowDialog() == DialogResult.OK)
                                        {
                                            SaveCurrentProject(sfd.FileName);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath3);
                                        }
                                    }
                                    else
                                    {
                                        ClearCurrentProject();
                                        LoadStoredProject(Settings.Default.RecentProjectPath3);
                                    }
                                }
                            }

                            else
                            {
                                if (!CompareCurrentProject())
                                {
                                    DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                                    if (dlgResult != DialogResult.Cancel)
                                    {
                                        if (dlgResult == DialogResult.Yes)
                                        {
                                            SaveCurrentProject(Settings.Default.LastProjectPath);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath3);
                                        }

                                        else
                                        {
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath3);
                                        }
                                    }
                                }
                                else
                                {
                                    ClearCurrentProject();
                                    LoadStoredProject(Settings.Default.RecentProjectPath3);
                                }
                            }
                        }
                        else
                        {
                            ClearCurrentProject();
                            LoadStoredProject(Settings.Default.RecentProjectPath3);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Project not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("Failed to open project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            SMD3system.NotifyObservers();
            SMD3system.NotifyObservers();
        }


        private void recentProject4ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Identical to the slot 1 handler except that it reads RecentProjectPath4.
            try
            {
                if (Settings.Default.RecentProjectPath4 != "-" && Settings.Default.RecentProjectPath4 != "")
                {
                    if (File.Exists(Settings.Default.RecentProjectPath4))
                    {
                        if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                        {
                            if (SMD3system.ProjectName == "Untitled")
                            {
                                DialogResult dlgResult = WantToSaveProjectDialog();

                                if (dlgResult != DialogResult.Cancel)
                                {
                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        SaveFileDialog sfd = new SaveFileDialog();
                                        sfd.Filter = "Project Files | *.xml";
                                        sfd.DefaultExt = "xml";
                                        if (sfd.ShowDialog() == DialogResult.OK)
                                        {
                                            SaveCurrentProject(sfd.FileName);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath4);
                                        }
                                    }
                                    else
                                    {
                                        ClearCurrentProject();
                                        LoadStoredProject(Settings.Default.RecentProjectPath4);
                                    }
                                }
                            }

                            else
                            {
                                if (!CompareCurrentProject())
                                {
                                    DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                                    if (dlgResult != DialogResult.Cancel)
                                    {
                                        if (dlgResult == DialogResult.Yes)
                                        {
                                            SaveCurrentProject(Settings.Default.LastProjectPath);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath4);
                                        }

                                        else
                                        {
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath4);
                                        }
                                    }
                                }
                                else
                                {
                                    ClearCurrentProject();
                                    LoadStoredProject(Settings.Default.RecentProjectPath4);
                                }
                            }
                        }
                        else
                        {
                            ClearCurrentProject();
                            LoadStoredProject(Settings.Default.RecentProjectPath4);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Project not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("Failed to open project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            SMD3system.NotifyObservers();
            SMD3system.NotifyObservers();
        }


        private void recentProject5ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Identical to the slot 1 handler except that it reads RecentProjectPath5.
            try
            {
                if (Settings.Default.RecentProjectPath5 != "-" && Settings.Default.RecentProjectPath5 != "")
                {
                    if (File.Exists(Settings.Default.RecentProjectPath5))
                    {
                        if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                        {
                            if (SMD3system.ProjectName == "Untitled")
                            {
                                DialogResult dlgResult = WantToSaveProjectDialog();

                                if (dlgResult != DialogResult.Cancel)
                                {
                                    if (dlgResult == DialogResult.Yes)
                                    {
                                        SaveFileDialog sfd = new SaveFileDialog();
                                        sfd.Filter = "Project Files | *.xml";
                                        sfd.DefaultExt = "xml";
                                        if (sfd.ShowDialog() == DialogResult.OK)
                                        {
                                            SaveCurrentProject(sfd.FileName);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath5);
                                        }
                                    }
                                    else
                                    {
                                        ClearCurrentProject();
                                        LoadStoredProject(Settings.Default.RecentProjectPath5);
                                    }
                                }
                            }

                            else
                            {
                                if (!CompareCurrentProject())
                                {
                                    DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                                    if (dlgResult != DialogResult.Cancel)
                                    {
                                        if (dlgResult == DialogResult.Yes)
                                        {
                                            SaveCurrentProject(Settings.Default.LastProjectPath);
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath5);
                                        }

                                        else
                                        {
                                            ClearCurrentProject();
                                            LoadStoredProject(Settings.Default.RecentProjectPath5);
                                        }
                                    }
                                }
                                else
                                {
                                    ClearCurrentProject();
                                    LoadStoredProject(Settings.Default.RecentProjectPath5);
                                }
                            }
                        }
                        else
                        {
                            ClearCurrentProject();
                            LoadStoredProject(Settings.Default.RecentProjectPath5);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Project not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                MessageBox.Show("Failed to open project", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            SMD3system.NotifyObservers();
            SMD3system.NotifyObservers();
        }


        private void connectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Connecting is delegated to ControlOverview, and the notification then updates the
            // connected count in the status bar.
            this.ControlOverview.requestConnectSystem();
            SMD3system.NotifyObservers();
        }


        private void disconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ControlOverview.requestDisconnectSystem();
            SMD3system.NotifyObservers();
        }


        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddDevice();
        }


        private void statusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Status();
        }


        private void controllerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Controller();
        }


        private void SystemControllerMenu_Click(object sender, EventArgs e)
        {
            ControllerSystem();
        }


        private void renameSystemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // RenameItem receives the system. SystemName changes only on OK, but observers are
            // notified either way.
            RenameItem rItem = new RenameItem(SMD3system);

            if (rItem.ShowDialog() == DialogResult.OK)
            {
                SMD3system.SystemName = rItem.name;
            }

            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// These device commands act on the tree's selected node. They rely on Update having
        /// enabled the Device menu only when that node is a single SMD3model.
        /// </summary>
        private void statusDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewOverview_StatusFormRequest(sender: viewOverview.treeView1.SelectedNode.Tag as SMD3model, e: null);
            SMD3system.NotifyObservers();
        }


        private void controllerDeviceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ViewOverview_ControlFormRequest(sender: viewOverview.treeView1.SelectedNode.Tag as SMD3model, e: null);
            SMD3system.NotifyObservers();
        }


        private void blinkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            (viewOverview.treeView1.SelectedNode.Tag as SMD3model).Ident();
            // After Ident, Update rewrites the menu text from the device's identStatusFlag.
            SMD3system.NotifyObservers();
        }


        private void clearFaultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            (viewOverview.treeView1.SelectedNode.Tag as SMD3model).Clearfaults();
            SMD3system.NotifyObservers();
        }


        private void EmergencyStopMenu_Click(object sender, EventArgs e)
        {
            (viewOverview.treeView1.SelectedNode.Tag as SMD3model).EmergencyStop();
            // This menu stops only the device selected in the tree, whereas the toolbar button
            // calls EmergencyStopSystem with null.
            SMD3system.NotifyObservers();
        }


        private void QuickStopMenu_Click(object sender, EventArgs e)
        {
            (viewOverview.treeView1.SelectedNode.Tag as SMD3model).SafeStop();
            // The menu quick stop acts on the tree's device, while the toolbar quick stop calls
            // SafeStopSystem with null.
            SMD3system.NotifyObservers();
        }


        private void cOMPortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ViewConnection is wired to the overview controller and shown modally; Update
            // disables this item for dummy devices.
            ViewConnection vPort = new ViewConnection((viewOverview.treeView1.SelectedNode.Tag as SMD3model));
            vPort.WireUp(ControlOverview, SMD3system);
            vPort.ShowDialog();
            SMD3system.NotifyObservers();
        }


        /// <summary>
        /// The device's panels are closed before it is removed from both the selection and the
        /// system, so no panel keeps a removed model.
        /// </summary>
        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SMD3model _sender = viewOverview.treeView1.SelectedNode.Tag as SMD3model;


            if (_sender.viewMotorMotion != null)
            {
                _sender.viewMotorMotion.Close();
            }
            if (_sender.viewStatus != null)
            {
                _sender.viewStatus.Close();
            }

            this.ControlOverview.requestRemoveSelectedSMD3(_sender);
            // Unlike most handlers, this one does not call NotifyObservers itself.
            this.ControlOverview.requestRemoveSMD3(_sender);
        }
        

        private void savePropertiesToEEPROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveToHardware();
        }

        
        private void ResetToFactoryDefaultsMenu_Click(object sender, EventArgs e)
        {
            ResetToFactoryDefaults();
        }


        private void OptionsMenu_Click(object sender, EventArgs e)
        {
            OpenSettings();
        }


        private void newScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NewScript();
        }


        private void openScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenScript();
        }


        private void closeScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CloseScript();
        }


        private void saveScriptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveScript();
        }


        private void saveScriptAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveScriptAs();
        }


        private void runToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StartScript();
        }


        private void stopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StopExecutionScript();
        }

        
        private void StepIntoMenu_Click(object sender, EventArgs e)
        {
            StepIntoScript();
        }


        private void StepOverMenu_Click(object sender, EventArgs e)
        {
            StepOverScript();
        }


        private void StepOutMenu_Click(object sender, EventArgs e)
        {
            StepOutScript();
        }






        /// <summary>
        /// ///////////////// TOOL STRIP ITEMS  ///////////////////
        /// </summary>



        private void NewProjectTool_Click(object sender, EventArgs e)
        {
            NewProject();
        }


        private void OpenProjectTool_Click(object sender, EventArgs e)
        {
            OpenProject();
        }


        private void CloseProjectTool_Click(object sender, EventArgs e)
        {
            CloseProject();
        }


        private void SaveProjectTool_Click(object sender, EventArgs e)
        {
            SaveProject();
        }


        private void SaveProjectAsTool_Click(object sender, EventArgs e)
        {
            SaveProjectAs();
        }


        private void SaveToHardwareTool_Click(object sender, EventArgs e)
        {
            SaveToHardware();
        }


        /// <summary>
        /// A null argument passes no device subset, so the call goes to the whole system. The
        /// tooltip says this stops all devices.
        /// </summary>
        private void EmergencyStopTool_Click(object sender, EventArgs e)
        {
            SMD3system.EmergencyStopSystem(null);
        }


        /// <summary>
        /// Set while the pointer is over the emergency stop button. ViewMain_Activated reads it so
        /// that a click which only activates the window still fires the stop.
        /// </summary>
        private bool emergencyStopFocus = false;
        private void emergencyStopTool_MouseEnter(object sender, EventArgs e)
        {
            emergencyStopFocus = true;
        }


        private void emergencyStopTool_MouseLeave(object sender, EventArgs e)
        {
            emergencyStopFocus = false;
        }


        private void FaultsClearTool_Click(object sender, EventArgs e)
        {
            // Acts on every device, not only the selection, and does not notify observers.
            SMD3system.ClearFaultsAllSMD3();
        }


        private void ResetToFactoryDefaultsTool_Click(object sender, EventArgs e)
        {
            ResetToFactoryDefaults();
        }


        private void StatusTool_Click(object sender, EventArgs e)
        {
            Status();
        }


        private void ControllerTool_Click(object sender, EventArgs e)
        {
            Controller();
        }


        private void ControllerSystemTool_Click(object sender, EventArgs e)
        {
            ControllerSystem();
        }


        private void AddTool_Click(object sender, EventArgs e)
        {
            AddDevice();
        }


        private void OptionsTool_Click(object sender, EventArgs e)
        {
            OpenSettings();
        }


        private void ConnectTool_Click(object sender, EventArgs e)
        {
            this.ControlOverview.requestConnectSystem();
            SMD3system.NotifyObservers();
        }


        private void DisconnectTool_Click(object sender, EventArgs e)
        {
            this.ControlOverview.requestDisconnectSystem();
            SMD3system.NotifyObservers();
        }


        private void SafeStopTool_Click(object sender, EventArgs e)
        {
            // Like the emergency stop button, this passes null rather than a device subset.
            SMD3system.SafeStopSystem(null);
        }


        private void NewScriptTool_Click(object sender, EventArgs e)
        {
            NewScript();
        }


        private void OpenScriptTool_Click(object sender, EventArgs e)
        {
            OpenScript();
        }


        private void CloseScriptTool_Click(object sender, EventArgs e)
        {
            CloseScript();
        }


        private void SaveScriptTool_Click(object sender, EventArgs e)
        {
            SaveScript();
        }


        private void SaveScriptAsTool_Click(object sender, EventArgs e)
        {
            SaveScriptAs();
        }


        private void RunScriptTool_Click(object sender, EventArgs e)
        {
            StartScript();
        }


        private void StopScriptTool_Click(object sender, EventArgs e)
        {
            StopExecutionScript();
        }


        private void StepInto_Click(object sender, EventArgs e)
        {
            StepIntoScript();
        }


        private void StepOver_Click(object sender, EventArgs e)
        {
            StepOverScript();
        }


        private void StepOut_Click(object sender, EventArgs e)
        {
            StepOutScript();
        }






        /// <summary>
        /// Uses the same save prompts as closing a project, and any Cancel, or a cancelled save
        /// dialog, keeps the window open. An unchanged named project still has its dock layout
        /// written back to its file.
        /// </summary>
        private void ViewMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // With no project open, closing goes straight to the window size check. Any
                // InvalidOperationException from the prompts or saves is ignored and the close
                // continues.
                if (SMD3system.ProjectName != null && SMD3system.ProjectName != "")
                {
                    if (SMD3system.ProjectName == "Untitled")
                    {
                        DialogResult dlgResult = WantToSaveProjectDialog();

                        // No closes without saving; the empty block is the "do nothing" choice.
                        if (dlgResult == DialogResult.No)
                        {
                        }

                        else if (dlgResult == DialogResult.Yes)
                        {
                            SaveFileDialog sfd = new SaveFileDialog();
                            sfd.Filter = "Project Files | *.xml";
                            sfd.DefaultExt = "xml";
                            if (sfd.ShowDialog() == DialogResult.OK)
                            {
                                SaveCurrentProject(sfd.FileName);
                            }
                            else
                            {
                                // A cancelled save dialog cancels the whole close, so unsaved work
                                // is not discarded silently.
                                e.Cancel = true;
                            }
                        }

                        else if (dlgResult == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                        }
                    }

                    else
                    {
                        if (!CompareCurrentProject())
                        {
                            DialogResult dlgResult = WantToSaveChangesToProjectDialog();

                            if (dlgResult == DialogResult.No)
                            {
                            }

                            else if (dlgResult == DialogResult.Yes)
                            {
                                // Yes saves to the file the project came from and lets the close
                                // continue.
                                SaveCurrentProject(Settings.Default.LastProjectPath);
                            }

                            else if (dlgResult == DialogResult.Cancel)
                            {
                                e.Cancel = true;
                            }
                        }
                        else
                        {
                            SaveLayout(Settings.Default.LastProjectPath);
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {

            }

            // Closing while maximized clears the stored size, so the next start opens maximized
            // instead of at the stale restored size.
            if (this.WindowState == FormWindowState.Maximized)
            {
                ResetFormSize();
            }
        }


        /// <summary>
        /// The size is stored only when the user finishes a resize, not on every intermediate
        /// Resize.
        /// </summary>
        private void ViewMain_ResizeEnd(object sender, EventArgs e)
        {
            // Height and width come from the outer Size, the same property ViewMain_Load restores.
            Settings.Default.ViewMainSizeY = this.Size.Height;
            Settings.Default.ViewMainSizeX = this.Size.Width;
            Settings.Default.Save();
        }


        /// <summary>
        /// The Checked state has already been flipped by CheckOnClick when this runs. A recreated
        /// explorer docks above the properties panel if that panel is visible, and on the left
        /// otherwise.
        /// </summary>
        private void ProjectExplorerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ProjectExplorerToolStripMenuItem.Checked)
            {
                // A disposed explorer is rebuilt, wired, docked and linked again; its closed,
                // status and controller events are attached anew because the old subscriptions
                // belonged to the old instance.
                if (viewOverview.IsDisposed == true)
                {
                    viewOverview = new ViewOverview();
                    viewOverview.WireUp(ControlOverview, SMD3system);

                    if (viewProperty.IsHidden == false && viewProperty.IsDisposed == false)
                    {
                        // 0.3 gives the explorer 30 percent of the shared pane above the
                        // properties panel, mirroring the 0.7 the properties panel takes below it
                        // at startup.
                        viewOverview.Show(viewProperty.Pane, DockAlignment.Top, 0.3);
                    }
                    else
                    {
                        viewOverview.Show(dockPanel1, DockState.DockLeft);
                    }

                    this.SMD3system.ViewOverview = viewOverview;
                    viewOverview.ProjectExplorerClosed += ViewOverview_ProjectExplorerClosed;
                    viewOverview.StatusFormRequest += ViewOverview_StatusFormRequest;
                    viewOverview.ControlFormRequest += ViewOverview_ControlFormRequest;
                }

                else if (viewOverview.IsHidden == true)
                {
                    viewOverview.Show(dockPanel1);
                }

                SMD3system.NotifyObservers();
                SMD3system.NotifyObservers();
            }

            else
            {
                if (viewOverview.IsHidden == false && viewOverview.IsDisposed == false)
                {
                    // Unchecking hides instead of closing, so the instance and its handlers
                    // survive until it is checked again.
                    viewOverview.Hide();
                }
            }
        }


        private void DevicePropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.DevicePropertiesToolStripMenuItem.Checked)
            {
                if (viewProperty.IsDisposed == true)
                {
                    viewProperty = new ViewProperty();
                    viewProperty.WireUp(ControlProperty, SMD3system);

                    if (viewOverview.IsHidden == false && viewOverview.IsDisposed == false)
                    {
                        // Docked below the explorer with 0.7 of the shared pane, the same split as
                        // the startup layout.
                        viewProperty.Show(viewOverview.Pane, DockAlignment.Bottom, 0.7);
                    }
                    else
                    {
                        viewProperty.Show(dockPanel1, DockState.DockLeft);
                    }

                    this.SMD3system.ViewProperty = viewProperty;
                    viewProperty.DevicePropertiesClosed += ViewProperty_DevicePropertiesClosed;
                }

                else if (viewProperty.IsHidden == true)
                {
                    // Reached through SMD3system.ViewProperty, which every creation path sets to
                    // the same instance as viewProperty.
                    this.SMD3system.ViewProperty.Show(dockPanel1);
                }

                SMD3system.NotifyObservers();
            }

            else
            {
                if (viewProperty.IsHidden == false && viewProperty.IsDisposed == false)
                {
                    viewProperty.Hide();
                }
            }
        }

        
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A new About dialog is created each time and shown modally.
            ViewAbout = new ViewAbout();
            ViewAbout.ShowDialog();
            
        }

        /// <summary>
        /// When the window is inactive, the first click on the emergency stop button only activates
        /// the form. Replaying the click here makes that first click stop the devices.
        /// </summary>
        private void ViewMain_Activated(object sender, EventArgs e)
        {
            // The check depends only on the pointer position, so activating the window by any
            // means while the pointer rests over the button also fires the stop.
            if (emergencyStopFocus == true)
            {
                this.EmergencyStopTool.PerformClick();
            }
        }

        /// <summary>
        /// Unlike the other panels, unchecking the widgets window disposes it. Showing it again
        /// then goes through the FormActive and IsDisposed rebuild path, which restores the device
        /// panels.
        /// </summary>
        private void widgetsWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.widgetsWindowToolStripMenuItem.Checked)
            {
                if (wform.FormActive == false)
                {
                    wform = new WidgetsForm(SMD3system);
                    wform.WidgetClosed += Wform_WidgetClosed;
                    wform.Show(dockPanel1, DockState.Document);
                }

                else if (wform.FormActive == true && wform.IsDisposed == true)
                {
                    wform = new WidgetsForm(SMD3system);
                    wform.WidgetClosed += Wform_WidgetClosed;
                    wform.Show(dockPanel1, DockState.Document);

                    // The rebuilt window is empty, so every flagged device panel and the system
                    // controller are recreated and placed.
                    LoadStatusControllerForms();
                }

                else if (wform.IsHidden == true)
                {
                    // Unlike the request handlers, a hidden window is shown explicitly as a
                    // document tab.
                    wform.Show(dockPanel1, DockState.Document);
                }

                SMD3system.NotifyObservers();
            }

            else
            {
                if (wform.IsHidden == false && wform.IsDisposed == false)
                {
                    wform.Dispose();
                }
            }
        }


        private void commandLineToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.commandLineToolStripMenuItem.Checked)
            {
                if (cmdLineForm.IsDisposed == true)
                {
                    cmdLineForm = new CommandLine();
                    cmdLineForm.WireUp(SMD3system);
                    // Shown before its closed handler is attached, whereas the other rebuilt
                    // panels attach the handler first.
                    cmdLineForm.Show(dockPanel1, DockState.DockBottom);
                    cmdLineForm.CommandLineClosed += CmdLineForm_CommandLineClosed;
                }

                else if (cmdLineForm.IsHidden == true)
                {
                    cmdLineForm.Show(dockPanel1, DockState.DockBottom);
                }

                SMD3system.NotifyObservers();
            }

            else
            {
                if (cmdLineForm.IsHidden == false && cmdLineForm.IsDisposed == false)
                {
                    cmdLineForm.Hide();
                }
            }
        }


        private void scriptingEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.scriptingEditorToolStripMenuItem.Checked)
            {
                if (scriptingForm.IsDisposed == true)
                {
                    scriptingForm = new ScriptingForm();
                    scriptingForm.WireUp(SMD3system);
                    scriptingForm.ScriptingClosed += ScriptingForm_ScriptingClosed;
                    scriptingForm.Show(dockPanel1, DockState.Document);
                }

                else if (scriptingForm.IsHidden == true)
                {
                    scriptingForm.Show(dockPanel1, DockState.Document);
                }

                SMD3system.NotifyObservers();
            }

            else
            {
                if (scriptingForm.IsHidden == false && scriptingForm.IsDisposed == false)
                {
                    scriptingForm.Hide();
                }
            }
        }


        /// <summary>
        /// Restores the saved size, or maximizes when none is saved, then opens the stored device
        /// panels. startup is cleared only after that, so LoadLayout, called during construction,
        /// does not open them twice.
        /// </summary>
        private void ViewMain_Load(object sender, EventArgs e)
        {
            // Example: a stored 1200 by 800 restores that size, while a 0 in either value, as
            // written by ResetFormSize, maximizes instead.
            if (Settings.Default.ViewMainSizeX > 0 && Settings.Default.ViewMainSizeY > 0)
            {
                this.Size = new System.Drawing.Size(Settings.Default.ViewMainSizeX, Settings.Default.ViewMainSizeY);
            }

            else
            {
                this.WindowState = FormWindowState.Maximized;
            }

            // Centring applies to the restored size; a maximized window fills the screen either
            // way.
            CenterToScreen();

            LoadStatusControllerForms();

            startup = false;
            SMD3system.NotifyObservers();
            this.Refresh();

            //allow notification to occur
            ProjectLoaded_MotorRunning_CanNotifyUser = true;
        }




        /// <summary>
        /// ///////////////////////////////////////////////////////////
        /// </summary>



        protected override void Dispose(bool disposing)
        {
            // The disposal, including the base call, runs inside SafeInvoke like Update does.
            this.SafeInvoke(() =>
            {
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            });
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewMain));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewProjectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenProjectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.CloseProjectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.SaveProjectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveProjectAsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.RecentProjectsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.recentProject1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recentProject2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recentProject3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recentProject4ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recentProject5ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.ExitMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.projectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ConnectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.DisconnectMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.AddMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.StatusMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ControllerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.SystemControllerMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.RenameSystemMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.DeviceMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.statusDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.controllerDeviceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IdentMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.EmergencyStopMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.QuickStopMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.clearFaultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.cOMPortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.removeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveToHardwareMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.ResetToFactoryDefaultsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.OptionsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.scriptingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.NewScriptMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenScriptMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.CloseScriptMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.SaveScriptMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.SaveScriptAsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.RunScriptMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.StopScriptMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.StepIntoMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.StepOverMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.StepOutMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ProjectExplorerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DevicePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.widgetsWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.commandLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scriptingEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.StatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.StatusScript = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.NewProjectTool = new System.Windows.Forms.ToolStripButton();
            this.OpenProjectTool = new System.Windows.Forms.ToolStripButton();
            this.CloseProjectTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.SaveProjectTool = new System.Windows.Forms.ToolStripButton();
            this.SaveProjectAsTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.FaultsClearTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.ConnectTool = new System.Windows.Forms.ToolStripButton();
            this.DisconnectTool = new System.Windows.Forms.ToolStripButton();
            this.AddTool = new System.Windows.Forms.ToolStripButton();
            this.StatusTool = new System.Windows.Forms.ToolStripButton();
            this.ControllerTool = new System.Windows.Forms.ToolStripButton();
            this.SystemControllerTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.SaveToHardwareTool = new System.Windows.Forms.ToolStripButton();
            this.ResetToFactoryDefaultsTool = new System.Windows.Forms.ToolStripButton();
            this.OptionsTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.EmergencyStopTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.QuickStopTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.NewScriptTool = new System.Windows.Forms.ToolStripButton();
            this.OpenScriptTool = new System.Windows.Forms.ToolStripButton();
            this.CloseScriptTool = new System.Windows.Forms.ToolStripButton();
            this.SaveScriptTool = new System.Windows.Forms.ToolStripButton();
            this.SaveScriptAsTool = new System.Windows.Forms.ToolStripButton();
            this.RunScriptTool = new System.Windows.Forms.ToolStripButton();
            this.StopScriptTool = new System.Windows.Forms.ToolStripButton();
            this.StepIntoTool = new System.Windows.Forms.ToolStripButton();
            this.StepOverTool = new System.Windows.Forms.ToolStripButton();
            this.StepOutTool = new System.Windows.Forms.ToolStripButton();
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.projectToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.scriptingToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(7, 4, 0, 4);
            this.menuStrip1.Size = new System.Drawing.Size(2200, 42);
            this.menuStrip1.TabIndex = 3;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewProjectMenu,
            this.OpenProjectMenu,
            this.CloseProjectMenu,
            this.toolStripMenuItem1,
            this.SaveProjectMenu,
            this.SaveProjectAsMenu,
            this.toolStripMenuItem3,
            this.RecentProjectsMenu,
            this.toolStripMenuItem4,
            this.ExitMenu});
            this.fileToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(56, 34);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // NewProjectMenu
            // 
            this.NewProjectMenu.Image = ((System.Drawing.Image)(resources.GetObject("NewProjectMenu.Image")));
            this.NewProjectMenu.Name = "NewProjectMenu";
            this.NewProjectMenu.Size = new System.Drawing.Size(258, 34);
            this.NewProjectMenu.Text = "&New project";
            this.NewProjectMenu.Click += new System.EventHandler(this.NewProjectMenu_Click);
            // 
            // OpenProjectMenu
            // 
            this.OpenProjectMenu.Image = ((System.Drawing.Image)(resources.GetObject("OpenProjectMenu.Image")));
            this.OpenProjectMenu.Name = "OpenProjectMenu";
            this.OpenProjectMenu.Size = new System.Drawing.Size(258, 34);
            this.OpenProjectMenu.Text = "&Open project";
            this.OpenProjectMenu.Click += new System.EventHandler(this.LoadProjectMenu_Click);
            // 
            // CloseProjectMenu
            // 
            this.CloseProjectMenu.Image = ((System.Drawing.Image)(resources.GetObject("CloseProjectMenu.Image")));
            this.CloseProjectMenu.Name = "CloseProjectMenu";
            this.CloseProjectMenu.Size = new System.Drawing.Size(258, 34);
            this.CloseProjectMenu.Text = "&Close project";
            this.CloseProjectMenu.Click += new System.EventHandler(this.CloseProjectMenu_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(255, 6);
            // 
            // SaveProjectMenu
            // 
            this.SaveProjectMenu.Image = ((System.Drawing.Image)(resources.GetObject("SaveProjectMenu.Image")));
            this.SaveProjectMenu.Name = "SaveProjectMenu";
            this.SaveProjectMenu.Size = new System.Drawing.Size(258, 34);
            this.SaveProjectMenu.Text = "&Save project";
            this.SaveProjectMenu.Click += new System.EventHandler(this.SaveProjectMenu_Click);
            // 
            // SaveProjectAsMenu
            // 
            this.SaveProjectAsMenu.Image = ((System.Drawing.Image)(resources.GetObject("SaveProjectAsMenu.Image")));
            this.SaveProjectAsMenu.Name = "SaveProjectAsMenu";
            this.SaveProjectAsMenu.Size = new System.Drawing.Size(258, 34);
            this.SaveProjectAsMenu.Text = "Save project &as...";
            this.SaveProjectAsMenu.Click += new System.EventHandler(this.SaveProjectAsMenu_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(255, 6);
            // 
            // RecentProjectsMenu
            // 
            this.RecentProjectsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.recentProject1ToolStripMenuItem,
            this.recentProject2ToolStripMenuItem,
            this.recentProject3ToolStripMenuItem,
            this.recentProject4ToolStripMenuItem,
            this.recentProject5ToolStripMenuItem});
            this.RecentProjectsMenu.Name = "RecentProjectsMenu";
            this.RecentProjectsMenu.Size = new System.Drawing.Size(258, 34);
            this.RecentProjectsMenu.Text = "Recent projects";
            // 
            // recentProject1ToolStripMenuItem
            // 
            this.recentProject1ToolStripMenuItem.Name = "recentProject1ToolStripMenuItem";
            this.recentProject1ToolStripMenuItem.Size = new System.Drawing.Size(242, 34);
            this.recentProject1ToolStripMenuItem.Text = "RecentProject1";
            this.recentProject1ToolStripMenuItem.Click += new System.EventHandler(this.recentProject1ToolStripMenuItem_Click);
            // 
            // recentProject2ToolStripMenuItem
            // 
            this.recentProject2ToolStripMenuItem.Name = "recentProject2ToolStripMenuItem";
            this.recentProject2ToolStripMenuItem.Size = new System.Drawing.Size(242, 34);
            this.recentProject2ToolStripMenuItem.Text = "RecentProject2";
            this.recentProject2ToolStripMenuItem.Click += new System.EventHandler(this.recentProject2ToolStripMenuItem_Click);
            // 
            // recentProject3ToolStripMenuItem
            // 
            this.recentProject3ToolStripMenuItem.Name = "recentProject3ToolStripMenuItem";
            this.recentProject3ToolStripMenuItem.Size = new System.Drawing.Size(242, 34);
            this.recentProject3ToolStripMenuItem.Text = "RecentProject3";
            this.recentProject3ToolStripMenuItem.Click += new System.EventHandler(this.recentProject3ToolStripMenuItem_Click);
            // 
            // recentProject4ToolStripMenuItem
            // 
            this.recentProject4ToolStripMenuItem.Name = "recentProject4ToolStripMenuItem";
            this.recentProject4ToolStripMenuItem.Size = new System.Drawing.Size(242, 34);
            this.recentProject4ToolStripMenuItem.Text = "RecentProject4";
            this.recentProject4ToolStripMenuItem.Click += new System.EventHandler(this.recentProject4ToolStripMenuItem_Click);
            // 
            // recentProject5ToolStripMenuItem
            // 
            this.recentProject5ToolStripMenuItem.Name = "recentProject5ToolStripMenuItem";
            this.recentProject5ToolStripMenuItem.Size = new System.Drawing.Size(242, 34);
            this.recentProject5ToolStripMenuItem.Text = "RecentProject5";
            this.recentProject5ToolStripMenuItem.Click += new System.EventHandler(this.recentProject5ToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(255, 6);
            // 
            // ExitMenu
            // 
            this.ExitMenu.Name = "ExitMenu";
            this.ExitMenu.Size = new System.Drawing.Size(258, 34);
            this.ExitMenu.Text = "&Exit";
            this.ExitMenu.Click += new System.EventHandler(this.ExitMenu_Click);
            // 
            // projectToolStripMenuItem
            // 
            this.projectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ConnectMenu,
            this.DisconnectMenu,
            this.toolStripMenuItem5,
            this.AddMenu,
            this.toolStripMenuItem6,
            this.StatusMenu,
            this.ControllerMenu,
            this.SystemControllerMenu,
            this.toolStripMenuItem7,
            this.RenameSystemMenu,
            this.toolStripMenuItem8,
            this.DeviceMenu});
            this.projectToolStripMenuItem.Name = "projectToolStripMenuItem";
            this.projectToolStripMenuItem.Size = new System.Drawing.Size(89, 34);
            this.projectToolStripMenuItem.Text = "&Project";
            // 
            // ConnectMenu
            // 
            this.ConnectMenu.Image = ((System.Drawing.Image)(resources.GetObject("ConnectMenu.Image")));
            this.ConnectMenu.Name = "ConnectMenu";
            this.ConnectMenu.Size = new System.Drawing.Size(269, 34);
            this.ConnectMenu.Text = "&Connect";
            this.ConnectMenu.Click += new System.EventHandler(this.connectToolStripMenuItem_Click);
            // 
            // DisconnectMenu
            // 
            this.DisconnectMenu.Image = ((System.Drawing.Image)(resources.GetObject("DisconnectMenu.Image")));
            this.DisconnectMenu.Name = "DisconnectMenu";
            this.DisconnectMenu.Size = new System.Drawing.Size(269, 34);
            this.DisconnectMenu.Text = "&Disconnect";
            this.DisconnectMenu.Click += new System.EventHandler(this.disconnectToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(266, 6);
            // 
            // AddMenu
            // 
            this.AddMenu.Image = ((System.Drawing.Image)(resources.GetObject("AddMenu.Image")));
            this.AddMenu.Name = "AddMenu";
            this.AddMenu.Size = new System.Drawing.Size(269, 34);
            this.AddMenu.Text = "&Add device...";
            this.AddMenu.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(266, 6);
            // 
            // StatusMenu
            // 
            this.StatusMenu.Image = ((System.Drawing.Image)(resources.GetObject("StatusMenu.Image")));
            this.StatusMenu.Name = "StatusMenu";
            this.StatusMenu.Size = new System.Drawing.Size(269, 34);
            this.StatusMenu.Text = "Devices status";
            this.StatusMenu.ToolTipText = "Device(s) status";
            this.StatusMenu.Click += new System.EventHandler(this.statusToolStripMenuItem_Click);
            // 
            // ControllerMenu
            // 
            this.ControllerMenu.Image = ((System.Drawing.Image)(resources.GetObject("ControllerMenu.Image")));
            this.ControllerMenu.Name = "ControllerMenu";
            this.ControllerMenu.Size = new System.Drawing.Size(269, 34);
            this.ControllerMenu.Text = "Devices controller";
            this.ControllerMenu.ToolTipText = "Device(s) controller";
            this.ControllerMenu.Click += new System.EventHandler(this.controllerToolStripMenuItem_Click);
            // 
            // SystemControllerMenu
            // 
            this.SystemControllerMenu.Image = ((System.Drawing.Image)(resources.GetObject("SystemControllerMenu.Image")));
            this.SystemControllerMenu.Name = "SystemControllerMenu";
            this.SystemControllerMenu.Size = new System.Drawing.Size(269, 34);
            this.SystemControllerMenu.Text = "System controller";
            this.SystemControllerMenu.Click += new System.EventHandler(this.SystemControllerMenu_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(266, 6);
            // 
            // RenameSystemMenu
            // 
            this.RenameSystemMenu.Name = "RenameSystemMenu";
            this.RenameSystemMenu.Size = new System.Drawing.Size(269, 34);
            this.RenameSystemMenu.Text = "Rename system";
            this.RenameSystemMenu.Click += new System.EventHandler(this.renameSystemToolStripMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(266, 6);
            // 
            // DeviceMenu
            // 
            this.DeviceMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusDeviceToolStripMenuItem,
            this.controllerDeviceToolStripMenuItem,
            this.IdentMenu,
            this.toolStripMenuItem9,
            this.EmergencyStopMenu,
            this.QuickStopMenu,
            this.clearFaultsToolStripMenuItem,
            this.toolStripMenuItem10,
            this.cOMPortToolStripMenuItem,
            this.toolStripMenuItem11,
            this.removeToolStripMenuItem});
            this.DeviceMenu.Name = "DeviceMenu";
            this.DeviceMenu.Size = new System.Drawing.Size(269, 34);
            this.DeviceMenu.Text = "Device";
            // 
            // statusDeviceToolStripMenuItem
            // 
            this.statusDeviceToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("statusDeviceToolStripMenuItem.Image")));
            this.statusDeviceToolStripMenuItem.Name = "statusDeviceToolStripMenuItem";
            this.statusDeviceToolStripMenuItem.Size = new System.Drawing.Size(252, 34);
            this.statusDeviceToolStripMenuItem.Text = "Status";
            this.statusDeviceToolStripMenuItem.Click += new System.EventHandler(this.statusDeviceToolStripMenuItem_Click);
            // 
            // controllerDeviceToolStripMenuItem
            // 
            this.controllerDeviceToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("controllerDeviceToolStripMenuItem.Image")));
            this.controllerDeviceToolStripMenuItem.Name = "controllerDeviceToolStripMenuItem";
            this.controllerDeviceToolStripMenuItem.Size = new System.Drawing.Size(252, 34);
            this.controllerDeviceToolStripMenuItem.Text = "Controller";
            this.controllerDeviceToolStripMenuItem.Click += new System.EventHandler(this.controllerDeviceToolStripMenuItem_Click);
            // 
            // IdentMenu
            // 
            this.IdentMenu.Name = "IdentMenu";
            this.IdentMenu.Size = new System.Drawing.Size(252, 34);
            this.IdentMenu.Text = "Ident";
            this.IdentMenu.Click += new System.EventHandler(this.blinkToolStripMenuItem_Click);
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            this.toolStripMenuItem9.Size = new System.Drawing.Size(249, 6);
            // 
            // EmergencyStopMenu
            // 
            this.EmergencyStopMenu.Image = ((System.Drawing.Image)(resources.GetObject("EmergencyStopMenu.Image")));
            this.EmergencyStopMenu.Name = "EmergencyStopMenu";
            this.EmergencyStopMenu.Size = new System.Drawing.Size(252, 34);
            this.EmergencyStopMenu.Text = "Emergency stop";
            this.EmergencyStopMenu.Click += new System.EventHandler(this.EmergencyStopMenu_Click);
            // 
            // QuickStopMenu
            // 
            this.QuickStopMenu.Image = ((System.Drawing.Image)(resources.GetObject("QuickStopMenu.Image")));
            this.QuickStopMenu.Name = "QuickStopMenu";
            this.QuickStopMenu.Size = new System.Drawing.Size(252, 34);
            this.QuickStopMenu.Text = "Quick stop";
            this.QuickStopMenu.Click += new System.EventHandler(this.QuickStopMenu_Click);
            // 
            // clearFaultsToolStripMenuItem
            // 
            this.clearFaultsToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("clearFaultsToolStripMenuItem.Image")));
            this.clearFaultsToolStripMenuItem.Name = "clearFaultsToolStripMenuItem";
            this.clearFaultsToolStripMenuItem.Size = new System.Drawing.Size(252, 34);
            this.clearFaultsToolStripMenuItem.Text = "Clear faults";
            this.clearFaultsToolStripMenuItem.Click += new System.EventHandler(this.clearFaultsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            this.toolStripMenuItem10.Size = new System.Drawing.Size(249, 6);
            // 
            // cOMPortToolStripMenuItem
            // 
            this.cOMPortToolStripMenuItem.Name = "cOMPortToolStripMenuItem";
            this.cOMPortToolStripMenuItem.Size = new System.Drawing.Size(252, 34);
            this.cOMPortToolStripMenuItem.Text = "COM Port";
            this.cOMPortToolStripMenuItem.Click += new System.EventHandler(this.cOMPortToolStripMenuItem_Click);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            this.toolStripMenuItem11.Size = new System.Drawing.Size(249, 6);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("removeToolStripMenuItem.Image")));
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new System.Drawing.Size(252, 34);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new System.EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SaveToHardwareMenu,
            this.ResetToFactoryDefaultsMenu,
            this.OptionsMenu});
            this.toolsToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(72, 34);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // SaveToHardwareMenu
            // 
            this.SaveToHardwareMenu.Image = ((System.Drawing.Image)(resources.GetObject("SaveToHardwareMenu.Image")));
            this.SaveToHardwareMenu.Name = "SaveToHardwareMenu";
            this.SaveToHardwareMenu.Size = new System.Drawing.Size(363, 34);
            this.SaveToHardwareMenu.Text = "&Save properties to hardware";
            this.SaveToHardwareMenu.Click += new System.EventHandler(this.savePropertiesToEEPROMToolStripMenuItem_Click);
            // 
            // ResetToFactoryDefaultsMenu
            // 
            this.ResetToFactoryDefaultsMenu.Image = ((System.Drawing.Image)(resources.GetObject("ResetToFactoryDefaultsMenu.Image")));
            this.ResetToFactoryDefaultsMenu.Name = "ResetToFactoryDefaultsMenu";
            this.ResetToFactoryDefaultsMenu.Size = new System.Drawing.Size(363, 34);
            this.ResetToFactoryDefaultsMenu.Text = "&Reset to factory defaults";
            this.ResetToFactoryDefaultsMenu.Click += new System.EventHandler(this.ResetToFactoryDefaultsMenu_Click);
            // 
            // OptionsMenu
            // 
            this.OptionsMenu.Image = ((System.Drawing.Image)(resources.GetObject("OptionsMenu.Image")));
            this.OptionsMenu.Name = "OptionsMenu";
            this.OptionsMenu.Size = new System.Drawing.Size(363, 34);
            this.OptionsMenu.Text = "&Options";
            this.OptionsMenu.Click += new System.EventHandler(this.OptionsMenu_Click);
            // 
            // scriptingToolStripMenuItem
            // 
            this.scriptingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewScriptMenu,
            this.OpenScriptMenu,
            this.CloseScriptMenu,
            this.toolStripMenuItem12,
            this.SaveScriptMenu,
            this.SaveScriptAsMenu,
            this.toolStripMenuItem2,
            this.RunScriptMenu,
            this.StopScriptMenu,
            this.StepIntoMenu,
            this.StepOverMenu,
            this.StepOutMenu});
            this.scriptingToolStripMenuItem.Name = "scriptingToolStripMenuItem";
            this.scriptingToolStripMenuItem.Size = new System.Drawing.Size(106, 34);
            this.scriptingToolStripMenuItem.Text = "Scripting";
            this.scriptingToolStripMenuItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NewScriptMenu
            // 
            this.NewScriptMenu.Image = ((System.Drawing.Image)(resources.GetObject("NewScriptMenu.Image")));
            this.NewScriptMenu.Name = "NewScriptMenu";
            this.NewScriptMenu.Size = new System.Drawing.Size(291, 34);
            this.NewScriptMenu.Text = "New script";
            this.NewScriptMenu.Click += new System.EventHandler(this.newScriptToolStripMenuItem_Click);
            // 
            // OpenScriptMenu
            // 
            this.OpenScriptMenu.Image = ((System.Drawing.Image)(resources.GetObject("OpenScriptMenu.Image")));
            this.OpenScriptMenu.Name = "OpenScriptMenu";
            this.OpenScriptMenu.Size = new System.Drawing.Size(291, 34);
            this.OpenScriptMenu.Text = "Open script";
            this.OpenScriptMenu.Click += new System.EventHandler(this.openScriptToolStripMenuItem_Click);
            // 
            // CloseScriptMenu
            // 
            this.CloseScriptMenu.Image = ((System.Drawing.Image)(resources.GetObject("CloseScriptMenu.Image")));
            this.CloseScriptMenu.Name = "CloseScriptMenu";
            this.CloseScriptMenu.Size = new System.Drawing.Size(291, 34);
            this.CloseScriptMenu.Text = "Close script";
            this.CloseScriptMenu.Click += new System.EventHandler(this.closeScriptToolStripMenuItem_Click);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            this.toolStripMenuItem12.Size = new System.Drawing.Size(288, 6);
            // 
            // SaveScriptMenu
            // 
            this.SaveScriptMenu.Image = ((System.Drawing.Image)(resources.GetObject("SaveScriptMenu.Image")));
            this.SaveScriptMenu.Name = "SaveScriptMenu";
            this.SaveScriptMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control)));
            this.SaveScriptMenu.Size = new System.Drawing.Size(291, 34);
            this.SaveScriptMenu.Text = "Save script";
            this.SaveScriptMenu.Click += new System.EventHandler(this.saveScriptToolStripMenuItem_Click);
            // 
            // SaveScriptAsMenu
            // 
            this.SaveScriptAsMenu.Image = ((System.Drawing.Image)(resources.GetObject("SaveScriptAsMenu.Image")));
            this.SaveScriptAsMenu.Name = "SaveScriptAsMenu";
            this.SaveScriptAsMenu.Size = new System.Drawing.Size(291, 34);
            this.SaveScriptAsMenu.Text = "Save script as...";
            this.SaveScriptAsMenu.Click += new System.EventHandler(this.saveScriptAsToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(288, 6);
            // 
            // RunScriptMenu
            // 
            this.RunScriptMenu.Image = ((System.Drawing.Image)(resources.GetObject("RunScriptMenu.Image")));
            this.RunScriptMenu.Name = "RunScriptMenu";
            this.RunScriptMenu.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.RunScriptMenu.Size = new System.Drawing.Size(291, 34);
            this.RunScriptMenu.Text = "Run script";
            this.RunScriptMenu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.RunScriptMenu.Click += new System.EventHandler(this.runToolStripMenuItem_Click);
            // 
            // StopScriptMenu
            // 
            this.StopScriptMenu.Image = ((System.Drawing.Image)(resources.GetObject("StopScriptMenu.Image")));
            this.StopScriptMenu.Name = "StopScriptMenu";
            this.StopScriptMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F5 | System.Windows.Forms.Keys.Shift)));
            this.StopScriptMenu.Size = new System.Drawing.Size(291, 34);
            this.StopScriptMenu.Text = "Stop script";
            this.StopScriptMenu.Click += new System.EventHandler(this.stopToolStripMenuItem_Click);
            // 
            // StepIntoMenu
            // 
            this.StepIntoMenu.Image = ((System.Drawing.Image)(resources.GetObject("StepIntoMenu.Image")));
            this.StepIntoMenu.Name = "StepIntoMenu";
            this.StepIntoMenu.ShortcutKeys = System.Windows.Forms.Keys.F11;
            this.StepIntoMenu.Size = new System.Drawing.Size(291, 34);
            this.StepIntoMenu.Text = "Step Into";
            this.StepIntoMenu.Click += new System.EventHandler(this.StepIntoMenu_Click);
            // 
            // StepOverMenu
            // 
            this.StepOverMenu.Image = ((System.Drawing.Image)(resources.GetObject("StepOverMenu.Image")));
            this.StepOverMenu.Name = "StepOverMenu";
            this.StepOverMenu.ShortcutKeys = System.Windows.Forms.Keys.F10;
            this.StepOverMenu.Size = new System.Drawing.Size(291, 34);
            this.StepOverMenu.Text = "Step Over";
            this.StepOverMenu.Click += new System.EventHandler(this.StepOverMenu_Click);
            // 
            // StepOutMenu
            // 
            this.StepOutMenu.Image = ((System.Drawing.Image)(resources.GetObject("StepOutMenu.Image")));
            this.StepOutMenu.Name = "StepOutMenu";
            this.StepOutMenu.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F11 | System.Windows.Forms.Keys.Shift)));
            this.StepOutMenu.Size = new System.Drawing.Size(291, 34);
            this.StepOutMenu.Text = "Step Out";
            this.StepOutMenu.Click += new System.EventHandler(this.StepOutMenu_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ProjectExplorerToolStripMenuItem,
            this.DevicePropertiesToolStripMenuItem,
            this.widgetsWindowToolStripMenuItem,
            this.commandLineToolStripMenuItem,
            this.scriptingEditorToolStripMenuItem});
            this.viewToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(101, 34);
            this.viewToolStripMenuItem.Text = "&Window";
            // 
            // ProjectExplorerToolStripMenuItem
            // 
            this.ProjectExplorerToolStripMenuItem.CheckOnClick = true;
            this.ProjectExplorerToolStripMenuItem.Name = "ProjectExplorerToolStripMenuItem";
            this.ProjectExplorerToolStripMenuItem.Size = new System.Drawing.Size(265, 34);
            this.ProjectExplorerToolStripMenuItem.Text = "&Project explorer";
            this.ProjectExplorerToolStripMenuItem.Click += new System.EventHandler(this.ProjectExplorerToolStripMenuItem_Click);
            // 
            // DevicePropertiesToolStripMenuItem
            // 
            this.DevicePropertiesToolStripMenuItem.CheckOnClick = true;
            this.DevicePropertiesToolStripMenuItem.Name = "DevicePropertiesToolStripMenuItem";
            this.DevicePropertiesToolStripMenuItem.Size = new System.Drawing.Size(265, 34);
            this.DevicePropertiesToolStripMenuItem.Text = "&Device properties";
            this.DevicePropertiesToolStripMenuItem.Click += new System.EventHandler(this.DevicePropertiesToolStripMenuItem_Click);
            // 
            // widgetsWindowToolStripMenuItem
            // 
            this.widgetsWindowToolStripMenuItem.CheckOnClick = true;
            this.widgetsWindowToolStripMenuItem.Name = "widgetsWindowToolStripMenuItem";
            this.widgetsWindowToolStripMenuItem.Size = new System.Drawing.Size(265, 34);
            this.widgetsWindowToolStripMenuItem.Text = "&System window";
            this.widgetsWindowToolStripMenuItem.Click += new System.EventHandler(this.widgetsWindowToolStripMenuItem_Click);
            // 
            // commandLineToolStripMenuItem
            // 
            this.commandLineToolStripMenuItem.CheckOnClick = true;
            this.commandLineToolStripMenuItem.Name = "commandLineToolStripMenuItem";
            this.commandLineToolStripMenuItem.Size = new System.Drawing.Size(265, 34);
            this.commandLineToolStripMenuItem.Text = "&Command line";
            this.commandLineToolStripMenuItem.Click += new System.EventHandler(this.commandLineToolStripMenuItem_Click);
            // 
            // scriptingEditorToolStripMenuItem
            // 
            this.scriptingEditorToolStripMenuItem.CheckOnClick = true;
            this.scriptingEditorToolStripMenuItem.Name = "scriptingEditorToolStripMenuItem";
            this.scriptingEditorToolStripMenuItem.Size = new System.Drawing.Size(265, 34);
            this.scriptingEditorToolStripMenuItem.Text = "Scripting &Editor";
            this.scriptingEditorToolStripMenuItem.Click += new System.EventHandler(this.scriptingEditorToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.ForeColor = System.Drawing.Color.Black;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(68, 34);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(223, 34);
            this.aboutToolStripMenuItem.Text = "&About SMD3";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StatusLabel,
            this.StatusScript});
            this.statusStrip1.Location = new System.Drawing.Point(0, 761);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(2, 0, 18, 0);
            this.statusStrip1.Size = new System.Drawing.Size(2200, 35);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // StatusLabel
            // 
            this.StatusLabel.BackColor = System.Drawing.SystemColors.Control;
            this.StatusLabel.ForeColor = System.Drawing.Color.Black;
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(98, 30);
            this.StatusLabel.Text = "0 devices";
            // 
            // StatusScript
            // 
            this.StatusScript.Name = "StatusScript";
            this.StatusScript.Size = new System.Drawing.Size(21, 30);
            this.StatusScript.Text = "-";
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.SystemColors.Control;
            this.toolStrip1.GripMargin = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.NewProjectTool,
            this.OpenProjectTool,
            this.CloseProjectTool,
            this.toolStripSeparator1,
            this.SaveProjectTool,
            this.SaveProjectAsTool,
            this.toolStripSeparator2,
            this.FaultsClearTool,
            this.toolStripSeparator3,
            this.ConnectTool,
            this.DisconnectTool,
            this.AddTool,
            this.StatusTool,
            this.ControllerTool,
            this.SystemControllerTool,
            this.toolStripSeparator5,
            this.SaveToHardwareTool,
            this.ResetToFactoryDefaultsTool,
            this.OptionsTool,
            this.toolStripSeparator4,
            this.EmergencyStopTool,
            this.toolStripSeparator6,
            this.QuickStopTool,
            this.toolStripSeparator7,
            this.NewScriptTool,
            this.OpenScriptTool,
            this.CloseScriptTool,
            this.SaveScriptTool,
            this.SaveScriptAsTool,
            this.RunScriptTool,
            this.StopScriptTool,
            this.StepIntoTool,
            this.StepOverTool,
            this.StepOutTool});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStrip1.Location = new System.Drawing.Point(0, 42);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new System.Windows.Forms.Padding(7, 4, 0, 4);
            this.toolStrip1.Size = new System.Drawing.Size(2200, 46);
            this.toolStrip1.TabIndex = 6;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // NewProjectTool
            // 
            this.NewProjectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.NewProjectTool.Image = ((System.Drawing.Image)(resources.GetObject("NewProjectTool.Image")));
            this.NewProjectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NewProjectTool.Name = "NewProjectTool";
            this.NewProjectTool.Size = new System.Drawing.Size(28, 35);
            this.NewProjectTool.Text = "New project";
            this.NewProjectTool.Click += new System.EventHandler(this.NewProjectTool_Click);
            // 
            // OpenProjectTool
            // 
            this.OpenProjectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OpenProjectTool.Image = ((System.Drawing.Image)(resources.GetObject("OpenProjectTool.Image")));
            this.OpenProjectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OpenProjectTool.Name = "OpenProjectTool";
            this.OpenProjectTool.Size = new System.Drawing.Size(28, 35);
            this.OpenProjectTool.Text = "Open project";
            this.OpenProjectTool.Click += new System.EventHandler(this.OpenProjectTool_Click);
            // 
            // CloseProjectTool
            // 
            this.CloseProjectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CloseProjectTool.Image = ((System.Drawing.Image)(resources.GetObject("CloseProjectTool.Image")));
            this.CloseProjectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CloseProjectTool.Name = "CloseProjectTool";
            this.CloseProjectTool.Size = new System.Drawing.Size(28, 35);
            this.CloseProjectTool.Text = "Close project";
            this.CloseProjectTool.Click += new System.EventHandler(this.CloseProjectTool_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 38);
            // 
            // SaveProjectTool
            // 
            this.SaveProjectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveProjectTool.Image = ((System.Drawing.Image)(resources.GetObject("SaveProjectTool.Image")));
            this.SaveProjectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveProjectTool.Name = "SaveProjectTool";
            this.SaveProjectTool.Size = new System.Drawing.Size(28, 35);
            this.SaveProjectTool.Text = "Save project";
            this.SaveProjectTool.Click += new System.EventHandler(this.SaveProjectTool_Click);
            // 
            // SaveProjectAsTool
            // 
            this.SaveProjectAsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveProjectAsTool.Image = ((System.Drawing.Image)(resources.GetObject("SaveProjectAsTool.Image")));
            this.SaveProjectAsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveProjectAsTool.Name = "SaveProjectAsTool";
            this.SaveProjectAsTool.Size = new System.Drawing.Size(28, 35);
            this.SaveProjectAsTool.Text = "Save project as...";
            this.SaveProjectAsTool.Click += new System.EventHandler(this.SaveProjectAsTool_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 38);
            // 
            // FaultsClearTool
            // 
            this.FaultsClearTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.FaultsClearTool.Image = ((System.Drawing.Image)(resources.GetObject("FaultsClearTool.Image")));
            this.FaultsClearTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.FaultsClearTool.Name = "FaultsClearTool";
            this.FaultsClearTool.Size = new System.Drawing.Size(28, 35);
            this.FaultsClearTool.Text = "Clear faults";
            this.FaultsClearTool.ToolTipText = "Clear faults";
            this.FaultsClearTool.Click += new System.EventHandler(this.FaultsClearTool_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 38);
            // 
            // ConnectTool
            // 
            this.ConnectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ConnectTool.Image = ((System.Drawing.Image)(resources.GetObject("ConnectTool.Image")));
            this.ConnectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ConnectTool.Name = "ConnectTool";
            this.ConnectTool.Size = new System.Drawing.Size(28, 35);
            this.ConnectTool.Text = "Connect all devices";
            this.ConnectTool.Click += new System.EventHandler(this.ConnectTool_Click);
            // 
            // DisconnectTool
            // 
            this.DisconnectTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.DisconnectTool.Image = ((System.Drawing.Image)(resources.GetObject("DisconnectTool.Image")));
            this.DisconnectTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.DisconnectTool.Name = "DisconnectTool";
            this.DisconnectTool.Size = new System.Drawing.Size(28, 35);
            this.DisconnectTool.Text = "Disconnect all devices";
            this.DisconnectTool.Click += new System.EventHandler(this.DisconnectTool_Click);
            // 
            // AddTool
            // 
            this.AddTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.AddTool.Image = ((System.Drawing.Image)(resources.GetObject("AddTool.Image")));
            this.AddTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.AddTool.Name = "AddTool";
            this.AddTool.Size = new System.Drawing.Size(28, 35);
            this.AddTool.Text = "Add device...";
            this.AddTool.Click += new System.EventHandler(this.AddTool_Click);
            // 
            // StatusTool
            // 
            this.StatusTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StatusTool.Image = ((System.Drawing.Image)(resources.GetObject("StatusTool.Image")));
            this.StatusTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StatusTool.Name = "StatusTool";
            this.StatusTool.Size = new System.Drawing.Size(28, 35);
            this.StatusTool.Text = "Devices status";
            this.StatusTool.Click += new System.EventHandler(this.StatusTool_Click);
            // 
            // ControllerTool
            // 
            this.ControllerTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ControllerTool.Image = ((System.Drawing.Image)(resources.GetObject("ControllerTool.Image")));
            this.ControllerTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ControllerTool.Name = "ControllerTool";
            this.ControllerTool.Size = new System.Drawing.Size(28, 35);
            this.ControllerTool.Text = "Devices controller";
            this.ControllerTool.Click += new System.EventHandler(this.ControllerTool_Click);
            // 
            // SystemControllerTool
            // 
            this.SystemControllerTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SystemControllerTool.Image = ((System.Drawing.Image)(resources.GetObject("SystemControllerTool.Image")));
            this.SystemControllerTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SystemControllerTool.Name = "SystemControllerTool";
            this.SystemControllerTool.Size = new System.Drawing.Size(28, 35);
            this.SystemControllerTool.Text = "System controller";
            this.SystemControllerTool.Click += new System.EventHandler(this.ControllerSystemTool_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 38);
            // 
            // SaveToHardwareTool
            // 
            this.SaveToHardwareTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveToHardwareTool.Image = ((System.Drawing.Image)(resources.GetObject("SaveToHardwareTool.Image")));
            this.SaveToHardwareTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveToHardwareTool.Name = "SaveToHardwareTool";
            this.SaveToHardwareTool.Size = new System.Drawing.Size(28, 35);
            this.SaveToHardwareTool.Text = "toolStripButton8";
            this.SaveToHardwareTool.ToolTipText = "Save to hardware";
            this.SaveToHardwareTool.Click += new System.EventHandler(this.SaveToHardwareTool_Click);
            // 
            // ResetToFactoryDefaultsTool
            // 
            this.ResetToFactoryDefaultsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ResetToFactoryDefaultsTool.Image = ((System.Drawing.Image)(resources.GetObject("ResetToFactoryDefaultsTool.Image")));
            this.ResetToFactoryDefaultsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.ResetToFactoryDefaultsTool.Name = "ResetToFactoryDefaultsTool";
            this.ResetToFactoryDefaultsTool.Size = new System.Drawing.Size(28, 35);
            this.ResetToFactoryDefaultsTool.Text = "Reset to factory defaults";
            this.ResetToFactoryDefaultsTool.Click += new System.EventHandler(this.ResetToFactoryDefaultsTool_Click);
            // 
            // OptionsTool
            // 
            this.OptionsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OptionsTool.Image = ((System.Drawing.Image)(resources.GetObject("OptionsTool.Image")));
            this.OptionsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OptionsTool.Name = "OptionsTool";
            this.OptionsTool.Size = new System.Drawing.Size(28, 35);
            this.OptionsTool.Text = "Options";
            this.OptionsTool.Click += new System.EventHandler(this.OptionsTool_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 38);
            // 
            // EmergencyStopTool
            // 
            this.EmergencyStopTool.BackColor = System.Drawing.Color.Transparent;
            this.EmergencyStopTool.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EmergencyStopTool.ForeColor = System.Drawing.Color.White;
            this.EmergencyStopTool.Image = ((System.Drawing.Image)(resources.GetObject("EmergencyStopTool.Image")));
            this.EmergencyStopTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.EmergencyStopTool.Margin = new System.Windows.Forms.Padding(7, 1, 7, 2);
            this.EmergencyStopTool.Name = "EmergencyStopTool";
            this.EmergencyStopTool.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.EmergencyStopTool.Size = new System.Drawing.Size(239, 35);
            this.EmergencyStopTool.Text = "EMERGENCY STOP";
            this.EmergencyStopTool.ToolTipText = "Stop ALL devices immediately";
            this.EmergencyStopTool.Click += new System.EventHandler(this.EmergencyStopTool_Click);
            this.EmergencyStopTool.MouseEnter += new System.EventHandler(this.emergencyStopTool_MouseEnter);
            this.EmergencyStopTool.MouseLeave += new System.EventHandler(this.emergencyStopTool_MouseLeave);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 38);
            // 
            // QuickStopTool
            // 
            this.QuickStopTool.BackColor = System.Drawing.Color.Transparent;
            this.QuickStopTool.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.QuickStopTool.ForeColor = System.Drawing.Color.White;
            this.QuickStopTool.Image = ((System.Drawing.Image)(resources.GetObject("QuickStopTool.Image")));
            this.QuickStopTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.QuickStopTool.Margin = new System.Windows.Forms.Padding(7, 1, 0, 2);
            this.QuickStopTool.Name = "QuickStopTool";
            this.QuickStopTool.Size = new System.Drawing.Size(174, 35);
            this.QuickStopTool.Text = "QUICK STOP";
            this.QuickStopTool.ToolTipText = "Stop the selected devices in 1 sec";
            this.QuickStopTool.Click += new System.EventHandler(this.SafeStopTool_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(6, 38);
            // 
            // NewScriptTool
            // 
            this.NewScriptTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.NewScriptTool.Image = ((System.Drawing.Image)(resources.GetObject("NewScriptTool.Image")));
            this.NewScriptTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.NewScriptTool.Name = "NewScriptTool";
            this.NewScriptTool.Size = new System.Drawing.Size(28, 35);
            this.NewScriptTool.Text = "New Script";
            this.NewScriptTool.Click += new System.EventHandler(this.NewScriptTool_Click);
            // 
            // OpenScriptTool
            // 
            this.OpenScriptTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.OpenScriptTool.Image = ((System.Drawing.Image)(resources.GetObject("OpenScriptTool.Image")));
            this.OpenScriptTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.OpenScriptTool.Name = "OpenScriptTool";
            this.OpenScriptTool.Size = new System.Drawing.Size(28, 35);
            this.OpenScriptTool.Text = "Open script";
            this.OpenScriptTool.Click += new System.EventHandler(this.OpenScriptTool_Click);
            // 
            // CloseScriptTool
            // 
            this.CloseScriptTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.CloseScriptTool.Image = ((System.Drawing.Image)(resources.GetObject("CloseScriptTool.Image")));
            this.CloseScriptTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.CloseScriptTool.Name = "CloseScriptTool";
            this.CloseScriptTool.Size = new System.Drawing.Size(28, 35);
            this.CloseScriptTool.Text = "Close script";
            this.CloseScriptTool.Click += new System.EventHandler(this.CloseScriptTool_Click);
            // 
            // SaveScriptTool
            // 
            this.SaveScriptTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveScriptTool.Image = ((System.Drawing.Image)(resources.GetObject("SaveScriptTool.Image")));
            this.SaveScriptTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveScriptTool.Name = "SaveScriptTool";
            this.SaveScriptTool.Size = new System.Drawing.Size(28, 35);
            this.SaveScriptTool.Text = "Save script (Ctrl+S)";
            this.SaveScriptTool.Click += new System.EventHandler(this.SaveScriptTool_Click);
            // 
            // SaveScriptAsTool
            // 
            this.SaveScriptAsTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.SaveScriptAsTool.Image = ((System.Drawing.Image)(resources.GetObject("SaveScriptAsTool.Image")));
            this.SaveScriptAsTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.SaveScriptAsTool.Name = "SaveScriptAsTool";
            this.SaveScriptAsTool.Size = new System.Drawing.Size(28, 35);
            this.SaveScriptAsTool.Text = "Save script As...";
            this.SaveScriptAsTool.Click += new System.EventHandler(this.SaveScriptAsTool_Click);
            // 
            // RunScriptTool
            // 
            this.RunScriptTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.RunScriptTool.Image = ((System.Drawing.Image)(resources.GetObject("RunScriptTool.Image")));
            this.RunScriptTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.RunScriptTool.Name = "RunScriptTool";
            this.RunScriptTool.Size = new System.Drawing.Size(28, 35);
            this.RunScriptTool.Text = "Run script (F5)";
            this.RunScriptTool.Click += new System.EventHandler(this.RunScriptTool_Click);
            // 
            // StopScriptTool
            // 
            this.StopScriptTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StopScriptTool.Image = ((System.Drawing.Image)(resources.GetObject("StopScriptTool.Image")));
            this.StopScriptTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StopScriptTool.Name = "StopScriptTool";
            this.StopScriptTool.Size = new System.Drawing.Size(28, 35);
            this.StopScriptTool.Text = "Stop script (Shift+F5)";
            this.StopScriptTool.Click += new System.EventHandler(this.StopScriptTool_Click);
            // 
            // StepIntoTool
            // 
            this.StepIntoTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StepIntoTool.Image = ((System.Drawing.Image)(resources.GetObject("StepIntoTool.Image")));
            this.StepIntoTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StepIntoTool.Name = "StepIntoTool";
            this.StepIntoTool.Size = new System.Drawing.Size(28, 35);
            this.StepIntoTool.Text = "Step Into (F11)";
            this.StepIntoTool.Click += new System.EventHandler(this.StepInto_Click);
            // 
            // StepOverTool
            // 
            this.StepOverTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StepOverTool.Image = ((System.Drawing.Image)(resources.GetObject("StepOverTool.Image")));
            this.StepOverTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StepOverTool.Name = "StepOverTool";
            this.StepOverTool.Size = new System.Drawing.Size(28, 35);
            this.StepOverTool.Text = "Step Over (F10)";
            this.StepOverTool.Click += new System.EventHandler(this.StepOver_Click);
            // 
            // StepOutTool
            // 
            this.StepOutTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.StepOutTool.Image = ((System.Drawing.Image)(resources.GetObject("StepOutTool.Image")));
            this.StepOutTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.StepOutTool.Name = "StepOutTool";
            this.StepOutTool.Size = new System.Drawing.Size(28, 35);
            this.StepOutTool.Text = "Step Out (Shift+F11)";
            this.StepOutTool.Click += new System.EventHandler(this.StepOut_Click);
            // 
            // dockPanel1
            // 
            this.dockPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel1.Location = new System.Drawing.Point(0, 88);
            this.dockPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.dockPanel1.Name = "dockPanel1";
            this.dockPanel1.Size = new System.Drawing.Size(2200, 673);
            this.dockPanel1.TabIndex = 7;
            this.dockPanel1.Theme = new PlainDockTheme();
            this.dockPanel1.Theme.Extender.FloatWindowFactory = new CustomFloatWindowFactory();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Pause.png");
            this.imageList1.Images.SetKeyName(1, "Continue.png");
            this.imageList1.Images.SetKeyName(2, "Start.png");
            // 
            // ViewMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2200, 796);
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ViewMain";
            this.Text = "SMD3";
            this.Activated += new System.EventHandler(this.ViewMain_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ViewMain_FormClosing);
            this.Load += new System.EventHandler(this.ViewMain_Load);
            this.ResizeEnd += new System.EventHandler(this.ViewMain_ResizeEnd);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// One controller object of each kind for the lifetime of the window; every WireUp reuses
        /// them for new panels and new systems.
        /// </summary>
        private ControlMain ControlMain = new ControlMain();
        private ControlOverview ControlOverview = new ControlOverview();
        private ControlProperty ControlProperty = new ControlProperty();
        private ControlMotorMotion ControlMotorMotion = new ControlMotorMotion();

        /// <summary>
        /// Replaced on each project load, so code must read this field at the time of use rather
        /// than keep its own reference.
        /// </summary>
        private SMD3system SMD3system = new SMD3system();
        /// <summary>
        /// Scratch copy of the file's system, filled by CompareCurrentProject and SaveLayout(path).
        /// </summary>
        private SMD3system SMD3SystemStored = new SMD3system();
        private ViewOverview viewOverview;
        private ViewProperty viewProperty;
        /// <summary>
        /// The most recently created status panel; each device keeps its own reference on its
        /// model.
        /// </summary>
        private ViewStatus viewStatus;
        private ViewMotorMotion viewMotorMotion;
        /// <summary>
        /// Never null after construction, and recreated whenever it was closed or disposed.
        /// </summary>
        private WidgetsForm wform;
        private CommandLine cmdLineForm;
        private ScriptingForm scriptingForm;
        private ViewWizard viewWizard; //View of the new project
        private ViewAbout ViewAbout;

        /// <summary>
        /// Created once in the constructor and reused for every LoadFromXml call.
        /// </summary>
        private DeserializeDockContent m_deserializeDockContent;

        /// <summary>
        /// Set when the out-of-sync warning is shown and cleared on each project load, so the
        /// warning appears at most once per load.
        /// </summary>
        private bool ProjectLoaded_MotorRunning_UserNotification;
        /// <summary>
        /// False until ViewMain_Load finishes, which holds back the warning during the startup
        /// load.
        /// </summary>
        private bool ProjectLoaded_MotorRunning_CanNotifyUser;

        /// <summary>
        /// True during construction; ViewMain_Load clears it after opening the stored panels, and
        /// LoadLayout opens them only once it is false.
        /// </summary>
        private bool startup = true;

        private System.ComponentModel.IContainer components;

        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private StatusStrip statusStrip1;
        private ToolStripMenuItem NewProjectMenu;
        private ToolStripMenuItem SaveProjectMenu;
        private ToolStripMenuItem OpenProjectMenu;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;

        private ToolStripMenuItem ProjectExplorerToolStripMenuItem;
        private ToolStripMenuItem DevicePropertiesToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem ExitMenu;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripStatusLabel StatusLabel;

        private ToolStripMenuItem SaveToHardwareMenu;

        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem CloseProjectMenu;
        private ToolStripMenuItem SaveProjectAsMenu;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStrip toolStrip1;

        private DockPanel dockPanel1;

        private ToolStripButton EmergencyStopTool;
        private ToolStripButton SaveProjectTool;
        private ToolStripButton SaveProjectAsTool;
        private ToolStripButton OpenProjectTool;
        private ToolStripButton NewProjectTool;
        private ToolStripButton CloseProjectTool;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;

        private ToolStripButton SaveToHardwareTool;
        private ToolStripButton FaultsClearTool;
        private ToolStripMenuItem RecentProjectsMenu;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripMenuItem recentProject1ToolStripMenuItem;
        private ToolStripMenuItem recentProject2ToolStripMenuItem;
        private ToolStripMenuItem recentProject3ToolStripMenuItem;
        private ToolStripMenuItem recentProject4ToolStripMenuItem;
        private ToolStripMenuItem recentProject5ToolStripMenuItem;
        private ToolStripMenuItem projectToolStripMenuItem;
        private ToolStripMenuItem ConnectMenu;
        private ToolStripMenuItem DisconnectMenu;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem AddMenu;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem StatusMenu;
        private ToolStripMenuItem ControllerMenu;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem RenameSystemMenu;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem DeviceMenu;
        private ToolStripMenuItem statusDeviceToolStripMenuItem;
        private ToolStripMenuItem controllerDeviceToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem clearFaultsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem cOMPortToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem IdentMenu;
        private ToolStripMenuItem widgetsWindowToolStripMenuItem;

        private ToolStripMenuItem ResetToFactoryDefaultsMenu;
        private ToolStripButton ResetToFactoryDefaultsTool;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton StatusTool;
        private ToolStripButton ControllerTool;
        private ToolStripButton SystemControllerTool;
        private ToolStripMenuItem SystemControllerMenu;
        private ToolStripButton AddTool;
        private ToolStripMenuItem OptionsMenu;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton OptionsTool;
        private ToolStripButton ConnectTool;
        private ToolStripButton DisconnectTool;
        private ToolStripMenuItem EmergencyStopMenu;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripButton QuickStopTool;
        private ToolStripMenuItem QuickStopMenu;
        private ToolStripMenuItem commandLineToolStripMenuItem;
        private ToolStripMenuItem scriptingEditorToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton NewScriptTool;
        private ToolStripButton OpenScriptTool;
        private ToolStripButton CloseScriptTool;
        private ToolStripButton SaveScriptTool;
        private ToolStripButton SaveScriptAsTool;
        private ToolStripButton RunScriptTool;
        private ToolStripButton StopScriptTool;
        private ToolStripMenuItem scriptingToolStripMenuItem;
        private ToolStripMenuItem RunScriptMenu;
        private ToolStripMenuItem NewScriptMenu;
        private ToolStripMenuItem OpenScriptMenu;
        private ToolStripMenuItem CloseScriptMenu;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem SaveScriptMenu;
        private ToolStripMenuItem SaveScriptAsMenu;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem StopScriptMenu;
        private ToolStripButton StepIntoTool;
        private ToolStripButton StepOverTool;
        private ToolStripButton StepOutTool;
        private ImageList imageList1;
        private ToolStripMenuItem StepIntoMenu;
        private ToolStripMenuItem StepOverMenu;
        private ToolStripMenuItem StepOutMenu;
        private ToolStripStatusLabel StatusScript;






        /// <summary>
        /// Factory for the dock panel's floating windows. Every floating window it creates is a
        /// CustomFloatWindow.
        /// </summary>
        public class CustomFloatWindowFactory : DockPanelExtender.IFloatWindowFactory
        {
            /// <summary>
            /// Both overloads return the custom window, so every floating panel gets the same
            /// window behaviour.
            /// </summary>
            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds)
            {
                return new CustomFloatWindow(dockPanel, pane, bounds);
            }

            public FloatWindow CreateFloatWindow(DockPanel dockPanel, DockPane pane)
            {
                return new CustomFloatWindow(dockPanel, pane);
            }
        }

        /// <summary>
        /// Floating panels become independent resizable windows. They have no owner and appear in
        /// the taskbar, and double-clicking the title bar does not dock them again.
        /// </summary>
        public class CustomFloatWindow : FloatWindow
        {
            public CustomFloatWindow(DockPanel dockPanel, DockPane pane) : base(dockPanel, pane)
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                DoubleClickTitleBarToDock = false;
                ShowInTaskbar = true;
                // Clearing the owner keeps the floating window independent of the main form, so it
                // is not minimized or hidden together with it.
                Owner = null;
            }

            public CustomFloatWindow(DockPanel dockPanel, DockPane pane, Rectangle bounds) : base(dockPanel, pane, bounds)
            {
                FormBorderStyle = FormBorderStyle.Sizable;
                DoubleClickTitleBarToDock = false;
                ShowInTaskbar = true;
                Owner = null;
            }
        }
    }
}
