using Valberio.Equipment.SMD3_1;

namespace SMD3_Software
{
    /// <summary>
    /// Create link between the Model (SMD3model) and the User interface (ViewController, ViewOverview...)
    /// </summary>
    public class ControlOverview : Control
    {
        private SMD3system _SMD3system;
        private View _View;
        /// <summary>
        /// Constructor of ControlOverview
        /// </summary>
        public ControlOverview()
        {
        }
        /// <summary>
        /// Constructor of ControlOverview
        /// </summary>
        /// <param name="paramSmdSystem">Model in the MVC</param>
        /// <param name="paramView">User interface in the MVC</param>
        public ControlOverview(SMD3system paramSmdSystem, View paramView)
        {
            // Every request method goes through _SMD3system, so a model must be set before any
            // request or it throws NullReferenceException.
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

        /// <summary>
        /// Request from the overview form to add a Smd3 to the array.
        /// </summary>
        /// <param name="paramName">Name</param>
        /// <param name="paramComport">ComPort of the device</param>
        /// <param name="paramBaudrate">Baudrate of the device</param>
        public void requestAddSMD3(string paramName, string paramComport, int paramBaudrate)
        {
            // Passes the call straight to the model, which raises the observer notification; the
            // controller adds no validation of the name, port or baud rate.
            _SMD3system.AddSMD3(paramName, paramComport, paramBaudrate);
        }
        /// <summary>
        /// Request from the overview form to add a simulated Smd3 to the array.
        /// </summary>
        /// <param name="paramName">Name</param>
        public void requestAddDummySMD3(string paramName)
        {
            _SMD3system.AddDummySMD3(paramName);
        }
        /// <summary>
        /// Allows to remove a Smd3 to the list.
        /// </summary>
        /// <param name="paramSMD3">SMD3model</param>
        public void requestRemoveSMD3(SMD3model paramSMD3)
        {
            // Removing stops and disconnects the device before it leaves the list, but the device
            // stays in the selection.
            _SMD3system.RemoveSMD3(paramSMD3);
        }
        /// <summary>
        /// Allows to add a Smd3 to the selected Smd3s.
        /// </summary>
        /// <param name="paramSMD3">SMD3model</param>
        public void requestAddSelectedSMD3(SMD3model paramSMD3)
        {
            _SMD3system.AddSelectedSMD3(paramSMD3);
        }
        /// <summary>
        /// Allows to remove a Smd3 to the selected Smd3.
        /// </summary>
        /// <param name="paramSMD3">SMD3model</param>
        public void requestRemoveSelectedSMD3(SMD3model paramSMD3)
        {
            _SMD3system.RemoveSelectedSMD3(paramSMD3);
        }

        /// <summary>
        /// Allows to show the property of the selected Smd3s in Property grid.
        /// </summary>
        public void requestPropertyGridSMD3()
        {

        }
        /// <summary>
        /// Allows to clear the system form Smd3s.
        /// </summary>
        public void requestClearSystem()
        {
            // Clearing disconnects every device and empties the device list, but leaves the
            // selection untouched.
            _SMD3system.ClearSystem();
        }
        /// <summary>
        /// Allows to clear the selection of Smd3s.
        /// </summary>
        public void requestClearSelectedSMD3()
        {
            _SMD3system.ClearSelectedSMD3();
        }
        /// <summary>
        /// Connect all Smd3.
        /// </summary>
        public void requestConnectSystem()
        {
            // Returns without waiting for the connections, and sends no observer notification;
            // poll requestCheckSystemConnected to see the result.
            _SMD3system.ConnectAllSMD3();
        }
        /// <summary>
        /// Check if all the Smd3 are connected.
        /// </summary>
        /// <returns>True or False</returns>
        public bool requestCheckSystemConnected()
        {
            // Returns true when the system contains no devices.
            return _SMD3system.SystemConnected();
        }
        /// <summary>
        /// Disconnect all Smd3.
        /// </summary>
        public void requestDisconnectSystem()
        {
            _SMD3system.DisconnectAllSMD3();
        }
        /// <summary>
        /// Read Temperature if system
        /// </summary>
        /// <param name="smd3"></param>
        public void requestMotorTemperature(SMD3model smd3)
        {
            _SMD3system.GetMotorTemperature(smd3);
        }
    }
}
