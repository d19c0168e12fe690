/*
 * Holds the status and error words decoded from each device reply. Each word is a 16-bit [Flags]
 * enum, so several conditions can be set at once and are tested with bitwise AND or HasFlag.
 */
namespace Valberio.Equipment.SMD3_1
{
    public class ResponseFlags
    {
        public Errors Error { get; set; }
        public States Status { get; set; }

        /// <summary>
        /// Bit 0x0020 has no named member here. A reply with that bit still keeps it after the
        /// cast, but ToString then prints a number instead of names.
        /// </summary>
        [System.Flags]
        public enum States : ushort
        {
            None = 0,
            JoystickConnected = 0x0001,
            LimitNegative = 0x0002,
            LimitPositive = 0x0004,
            ExternalEnable = 0x0008,
            IdentModeActive = 0x0010,
            MotorStandby = 0x0040,
            BakeActive = 0x0080,
            TargetVelocityReached = 0x0100
        }
        [System.Flags]
        public enum Errors : ushort
        {
            None = 0,
            TemperatureSensorShorted = 0x0001,
            TemperatureSensorOpen = 0x0002,
            MotorOverTemperature = 0x0004,
            MotorShort = 0x0008,
            ExternalInhibit = 0x0010,
            EmergencyStop = 0x0020,
            ConfigurationError = 0x0040
        }
    }
}
