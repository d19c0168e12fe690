using Valberio.Equipment.SMD3_1;

namespace SMD3_Software
{
    /// <summary>
    /// Create link between the Model (SMD3model) and the User interface (ViewController, ViewOverview...)
    /// </summary>
    public class ControlMain : Control
    {
        /// <summary>
        /// Stored for the controller but not used by any member shown here.
        /// </summary>
        private SMD3system _SMD3system;
        private View _View;
        /// <summary>
        /// Constructor of ControlMain
        /// </summary>
        public ControlMain()
        {
        }
        /// <summary>
        /// Constructor of ControlMain
        /// </summary>
        /// <param name="paramSmdSystem">Model in the MVC</param>
        /// <param name="paramView">User interface in the MVC</param>
        public ControlMain(SMD3system paramSmdSystem, View paramView)
        {
            // Either reference may be null if the parameterless constructor is used; set them with
            // SetModel and SetView before use.
            _SMD3system = paramSmdSystem;
            _View = paramView;
        }

        public void SetModel(SMD3system paramSmdSystem)
        {
            _SMD3system = paramSmdSystem;
        }

        public void SetView(View paramView)
        {
            _View = paramView;
        }

    }
}
