/*
 * Passes each motion request from ViewMotorMotion straight on to the SMD3system given to SetModel,
 * without checking or changing it, so the model alone decides which devices act.
 * ViewMotorMotion.WireUp calls SetModel and SetView before any button can send a request. A
 * request made before SetModel has no system and throws a NullReferenceException. Requests that
 * take an SMD3model pass it through as given, null included.
 */
namespace SMD3_Software
{
    /// <summary>
    /// Create link between the Model (SMD3system) and the device widgets (ViewMotorMotion, ViewStatus).
    /// A null device means the selected Smd3s.
    /// </summary>
    public class ControlMotorMotion : Control
    {
        /// <summary>
        /// Set by SetModel; every request method dereferences it.
        /// </summary>
        private SMD3system _SMD3system;
        private View _View;

        public ControlMotorMotion()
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

        public void requestMotionType(SMD3model.MotionType motion, SMD3model smd)
        {
            _SMD3system.SetMotionTypeSystem(motion, smd);
        }

        public void requestVelocityType(SMD3model.VelocityType velocity, SMD3model smd)
        {
            _SMD3system.SetVelocityTypeSystem(velocity, smd);
        }

        public void requestPositionType(SMD3model.PositionType position, SMD3model smd)
        {
            _SMD3system.SetPositionTypeSystem(position, smd);
        }

        public void requestRunVelocity(SMD3model smd, string direction)
        {
            _SMD3system.RunVelocitySystem(smd, direction);
        }

        public void requestRunAbsolute(SMD3model smd, int position)
        {
            _SMD3system.RunAbsoluteSystem(smd, position);
        }

        public void requestRunRelative(SMD3model smd, int position)
        {
            _SMD3system.RunRelativeSystem(smd, position);
        }

        public void requestRunBake(SMD3model smd)
        {
            _SMD3system.RunBakeSystem(smd);
        }

        public void requestRunHome(SMD3model smd, string direction)
        {
            _SMD3system.RunHomeSystem(smd, direction);
        }

        public void requestStop(SMD3model smd)
        {
            _SMD3system.StopSystem(smd);
        }

        /// <summary>
        /// The quick stop request is sent on as SafeStopSystem.
        /// </summary>
        public void requestQuickStop(SMD3model smd)
        {
            _SMD3system.SafeStopSystem(smd);
        }

        public void requestEmergencyStop(SMD3model smd)
        {
            _SMD3system.EmergencyStopSystem(smd);
        }

        /// <summary>
        /// Takes no device, so it cannot be narrowed to one unit; a device widget calls
        /// AbsoluteReset on its own model instead.
        /// </summary>
        public void requestResetOriginPosition()
        {
            _SMD3system.ResetOriginPosition();
        }

        /// <summary>
        /// Also takes no device; only the system controller routes Clear faults through here, since
        /// a device widget calls Clearfaults on its model.
        /// </summary>
        public void requestClearFaults()
        {
            _SMD3system.ClearFaultsAllSMD3();
        }
    }
}
