namespace SMD3_Software
{
    /// <summary>
    /// Create link between the Model (SMD3system) and the device property grid (ViewProperty)
    /// </summary>
    public class ControlProperty : Control
    {
        private SMD3system _SMD3system;
        private View _View;

        public ControlProperty()
        {
        }

        public void SetModel(SMD3system paramSmdSystem)
        {
            _SMD3system = paramSmdSystem;
        }

        public void SetView(View paramView)
        {
            _View = paramView;
        }

        /// <summary>
        /// Selected Smd3s shown in the property grid.
        /// </summary>
        public System.Collections.Generic.List<SMD3model> requestSelectedSMD3()
        {
            return _SMD3system.GetSelectedSMD3();
        }
    }
}
