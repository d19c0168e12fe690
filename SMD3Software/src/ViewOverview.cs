using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Valberio.Extensions;
using WeifenLuo.WinFormsUI.Docking;

namespace SMD3_Software
{
    /// <summary>
    /// Project explorer: a tree with the system node and one node per device (Tag = the SMD3model).
    /// A tick selects the device through ControlOverview; the ticks always mirror
    /// SMD3system.smd3SelectedArray, which Update copies into the tree. Disconnected devices are grey.
    /// </summary>
    public class ViewOverview : DockContent, View
    {
        public TreeView treeView1;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem statusMenuItem;
        private ToolStripMenuItem controllerMenuItem;

        private SMD3system _SMD3system;
        private ControlOverview _ControlOverview;
        private bool _FormActive = false;
        /// <summary>
        /// True while code (not the user) changes ticks or the selected node, so the tree events
        /// do not act on those changes.
        /// </summary>
        private bool _updating = false;

        public bool FormActive { get => _FormActive; set => _FormActive = value; }

        public event EventHandler<EventArgs> ProjectExplorerClosed;
        /// <summary>
        /// Raised with the device as sender.
        /// </summary>
        public event EventHandler<EventArgs> StatusFormRequest;
        /// <summary>
        /// Raised with the device as sender, or with a null sender for the system controller.
        /// </summary>
        public event EventHandler<EventArgs> ControlFormRequest;

        public ViewOverview()
        {
            treeView1 = new TreeView();
            contextMenu = new ContextMenuStrip();
            statusMenuItem = new ToolStripMenuItem("Status");
            controllerMenuItem = new ToolStripMenuItem("Controller");

            statusMenuItem.Click += StatusMenuItem_Click;
            controllerMenuItem.Click += ControllerMenuItem_Click;
            contextMenu.Items.AddRange(new ToolStripItem[] { statusMenuItem, controllerMenuItem });
            contextMenu.Opening += ContextMenu_Opening;

            treeView1.CheckBoxes = true;
            treeView1.HideSelection = false;
            treeView1.ShowNodeToolTips = true;
            treeView1.Dock = DockStyle.Fill;
            treeView1.ContextMenuStrip = contextMenu;
            treeView1.AfterCheck += TreeView1_AfterCheck;
            treeView1.AfterSelect += TreeView1_AfterSelect;

            Controls.Add(treeView1);
            ClientSize = new Size(250, 200);
            Name = "ViewOverview";
            Text = "Project explorer";
            Load += ViewOverview_Load;
            FormClosing += ViewOverview_FormClosing;
        }

        public void WireUp(ControlOverview paramControl, SMD3system paramSmdSystem)
        {
            if (_SMD3system != null)
            {
                _SMD3system.RemoveObserver(this);
                _SMD3system.SystemStatus -= SMD3system_SystemStatus;
            }
            _SMD3system = paramSmdSystem;
            _ControlOverview = paramControl;
            _ControlOverview.SetModel(paramSmdSystem);
            _ControlOverview.SetView(this);

            paramSmdSystem.AddObserver(this);
            // Connection changes reach the system only as SystemStatus, not as an observer call.
            paramSmdSystem.SystemStatus += SMD3system_SystemStatus;
            RefreshTree();
        }

        public void Update(SMD3system paramSmdSystem)
        {
            if (IsDisposed)
            {
                return;
            }
            this.SafeInvoke(RefreshTree);
        }

        private void SMD3system_SystemStatus(object sender, EventArgs e)
        {
            Update(_SMD3system);
        }

        /// <summary>
        /// Rebuilds the nodes when devices were added, removed or reordered, then copies names,
        /// connection state and the selection into the tree.
        /// </summary>
        private void RefreshTree()
        {
            if (_SMD3system == null || IsDisposed)
            {
                return;
            }
            _updating = true;
            try
            {
                var devices = _SMD3system.smd3Array.ToList();
                TreeNode root = treeView1.Nodes.Count == 1 ? treeView1.Nodes[0] : null;
                bool same = root != null && root.Nodes.Count == devices.Count;
                for (int i = 0; same && i < devices.Count; i++)
                {
                    same = root.Nodes[i].Tag == devices[i];
                }

                if (!same)
                {
                    object selectedTag = treeView1.SelectedNode?.Tag;
                    treeView1.BeginUpdate();
                    treeView1.Nodes.Clear();
                    root = treeView1.Nodes.Add("");
                    root.Tag = _SMD3system;
                    foreach (SMD3model smd in devices)
                    {
                        root.Nodes.Add(new TreeNode() { Tag = smd });
                    }
                    root.ExpandAll();
                    treeView1.EndUpdate();
                    treeView1.SelectedNode = selectedTag == _SMD3system ? root
                        : root.Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == selectedTag);
                }

                root.Text = string.IsNullOrEmpty(_SMD3system.SystemName) ? "System" : _SMD3system.SystemName;
                foreach (TreeNode node in root.Nodes)
                {
                    SMD3model smd = (SMD3model)node.Tag;
                    if (node.Text != smd.nameSMD3)
                    {
                        node.Text = smd.nameSMD3;
                    }
                    node.ForeColor = smd.smd3Connected ? SystemColors.WindowText : SystemColors.GrayText;
                    node.ToolTipText = smd.smd3Connected ? "Connected" : "Not connected";
                    bool ticked = _SMD3system.smd3SelectedArray.Contains(smd);
                    if (node.Checked != ticked)
                    {
                        node.Checked = ticked;
                    }
                }
                bool all = devices.Count > 0 && devices.All(d => _SMD3system.smd3SelectedArray.Contains(d));
                if (root.Checked != all)
                {
                    root.Checked = all;
                }
            }
            finally
            {
                _updating = false;
            }
        }

        /// <summary>
        /// A user tick on a device selects it (and makes it the selected node, which the Device menu
        /// acts on); a tick on the system node selects every device, clearing it clears the selection.
        /// </summary>
        private void TreeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (_updating || _ControlOverview == null)
            {
                return;
            }
            SMD3model smd = e.Node.Tag as SMD3model;
            if (smd != null)
            {
                if (e.Node.Checked)
                {
                    _updating = true;
                    treeView1.SelectedNode = e.Node;
                    _updating = false;
                    _ControlOverview.requestAddSelectedSMD3(smd);
                }
                else
                {
                    _ControlOverview.requestRemoveSelectedSMD3(smd);
                }
            }
            else if (e.Node.Checked)
            {
                foreach (SMD3model item in _SMD3system.smd3Array.ToList())
                {
                    _ControlOverview.requestAddSelectedSMD3(item);
                }
            }
            else
            {
                _ControlOverview.requestClearSelectedSMD3();
            }
            // The request notifies only on a change; this puts the tick back in line otherwise.
            RefreshTree();
        }

        /// <summary>
        /// The main window enables the Device menu from the selected node, so it is told.
        /// </summary>
        private void TreeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!_updating && _SMD3system != null)
            {
                _SMD3system.NotifyObservers();
            }
        }

        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeNode node = treeView1.GetNodeAt(treeView1.PointToClient(Cursor.Position)) ?? treeView1.SelectedNode;
            if (node == null)
            {
                e.Cancel = true;
                return;
            }
            treeView1.SelectedNode = node;
            // The system node offers only the system controller.
            statusMenuItem.Visible = node.Tag is SMD3model;
        }

        private void StatusMenuItem_Click(object sender, EventArgs e)
        {
            SMD3model smd = treeView1.SelectedNode?.Tag as SMD3model;
            if (smd != null)
            {
                StatusFormRequest?.Invoke(smd, EventArgs.Empty);
            }
        }

        private void ControllerMenuItem_Click(object sender, EventArgs e)
        {
            if (treeView1.SelectedNode != null)
            {
                ControlFormRequest?.Invoke(treeView1.SelectedNode.Tag as SMD3model, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ticks the device at this index of SMD3system.smd3Array (scripts call this from their thread).
        /// </summary>
        public void TickTreeviewCheckBox(int index)
        {
            this.SafeInvoke(() =>
            {
                if (index >= 0 && index < _SMD3system.smd3Array.Count)
                {
                    _ControlOverview.requestAddSelectedSMD3(_SMD3system.smd3Array[index]);
                }
            });
        }

        public void TickTreeviewAllBox()
        {
            this.SafeInvoke(() =>
            {
                foreach (SMD3model item in _SMD3system.smd3Array.ToList())
                {
                    _ControlOverview.requestAddSelectedSMD3(item);
                }
            });
        }

        public void TickTreeviewClearBox()
        {
            this.SafeInvoke(() => _ControlOverview.requestClearSelectedSMD3());
        }

        /// <summary>
        /// Drops the node of a device taken out of the system, and its tick with it.
        /// </summary>
        public void removeDevice(SMD3model paramSMD3)
        {
            this.SafeInvoke(() =>
            {
                _ControlOverview.requestRemoveSelectedSMD3(paramSMD3);
                if (treeView1.Nodes.Count == 1)
                {
                    TreeNode node = treeView1.Nodes[0].Nodes.Cast<TreeNode>().FirstOrDefault(n => n.Tag == paramSMD3);
                    node?.Remove();
                }
            });
        }

        /// <summary>
        /// With exactly one device in the system, ticks it and makes it the selected node.
        /// </summary>
        public void TreeviewIfOneSelectDevice()
        {
            this.SafeInvoke(() =>
            {
                if (_SMD3system.smd3Array.Count != 1)
                {
                    return;
                }
                RefreshTree();
                _updating = true;
                treeView1.SelectedNode = treeView1.Nodes[0].Nodes[0];
                _updating = false;
                if (_SMD3system.smd3SelectedArray.Contains(_SMD3system.smd3Array[0]))
                {
                    // Already ticked: the main window still has to see the new selected node.
                    _SMD3system.NotifyObservers();
                }
                else
                {
                    _ControlOverview.requestAddSelectedSMD3(_SMD3system.smd3Array[0]);
                }
            });
        }

        private void ViewOverview_Load(object sender, EventArgs e)
        {
            FormActive = true;
            ProjectExplorerClosed?.Invoke(this, null);
        }

        private void ViewOverview_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormActive = false;
            if (_SMD3system != null)
            {
                _SMD3system.SystemStatus -= SMD3system_SystemStatus;
            }
            ProjectExplorerClosed?.Invoke(this, null);
        }
    }
}
