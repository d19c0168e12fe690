using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Valberio.Extensions;
using WeifenLuo.WinFormsUI.Docking;

namespace SMD3_Software
{
    /// <summary>
    /// Device properties: a PropertyGrid over the selected devices (several at once). An edit sets
    /// the model's property, which queues the command to the device; the device's answer comes back
    /// as SystemStatus and refreshes the grid.
    /// </summary>
    public class ViewProperty : DockContent, View
    {
        public PropertyGrid propertyGrid1;

        private SMD3system _SMD3system;
        private ControlProperty _ControlProperty;
        private bool _FormActive = false;

        public bool FormActive { get => _FormActive; set => _FormActive = value; }

        public event EventHandler<EventArgs> DevicePropertiesClosed;

        public ViewProperty()
        {
            propertyGrid1 = new PropertyGrid();
            propertyGrid1.Dock = DockStyle.Fill;
            propertyGrid1.ToolbarVisible = false;
            propertyGrid1.PropertyValueChanged += PropertyGrid1_PropertyValueChanged;

            Controls.Add(propertyGrid1);
            ClientSize = new Size(250, 400);
            Name = "ViewProperty";
            Text = "Device properties";
            Load += ViewProperty_Load;
            FormClosing += ViewProperty_FormClosing;
        }

        public void WireUp(ControlProperty paramControl, SMD3system paramSmdSystem)
        {
            if (_SMD3system != null)
            {
                _SMD3system.RemoveObserver(this);
                _SMD3system.SystemStatus -= SMD3system_SystemStatus;
            }
            _SMD3system = paramSmdSystem;
            _ControlProperty = paramControl;
            _ControlProperty.SetModel(paramSmdSystem);
            _ControlProperty.SetView(this);

            paramSmdSystem.AddObserver(this);
            // Values the device reports back reach the system only as SystemStatus.
            paramSmdSystem.SystemStatus += SMD3system_SystemStatus;
            RefreshGrid();
        }

        public void Update(SMD3system paramSmdSystem)
        {
            if (IsDisposed)
            {
                return;
            }
            this.SafeInvoke(RefreshGrid);
        }

        private void SMD3system_SystemStatus(object sender, EventArgs e)
        {
            Update(_SMD3system);
        }

        /// <summary>
        /// Shows the selection anew when it changed, otherwise repaints the shown values.
        /// </summary>
        private void RefreshGrid()
        {
            if (_ControlProperty == null || IsDisposed)
            {
                return;
            }
            SMD3model[] selected = _ControlProperty.requestSelectedSMD3().ToArray();
            object[] shown = propertyGrid1.SelectedObjects ?? new object[0];
            if (!shown.SequenceEqual(selected))
            {
                propertyGrid1.SelectedObjects = selected;
            }
            else if (selected.Length > 0)
            {
                // A repaint reads the values anew and, unlike Refresh, keeps the selected row and
                // an edit in progress.
                propertyGrid1.Invalidate(true);
            }
        }

        /// <summary>
        /// A new name, for one, shows in the project explorer.
        /// </summary>
        private void PropertyGrid1_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            _SMD3system?.NotifyObservers();
        }

        private void ViewProperty_Load(object sender, EventArgs e)
        {
            FormActive = true;
            DevicePropertiesClosed?.Invoke(this, null);
        }

        private void ViewProperty_FormClosing(object sender, FormClosingEventArgs e)
        {
            FormActive = false;
            if (_SMD3system != null)
            {
                _SMD3system.SystemStatus -= SMD3system_SystemStatus;
            }
            DevicePropertiesClosed?.Invoke(this, null);
        }
    }
}
