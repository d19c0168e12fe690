/*
 * Wraps a boolean device parameter. In emulation mode, Command and Query only read and write the
 * stored EmulatedValue. Otherwise the value is sent as 0 or 1 through the send-receive callback,
 * and a first reply field containing "ERR" becomes an InvalidDataException.
 */
using System;
using System.IO;

namespace Valberio.Equipment.SMD3_1.OpParams
{
    /// <summary>
    /// Boolean parameter carried on the wire as 0 or 1.
    /// </summary>
    public abstract class OpParamsBoolReadWrite : OpParamsReadWrite<bool>
    {
        /// <summary>
        /// Set only in the constructor, so one instance stays in emulation or device mode for its
        /// whole life.
        /// </summary>
        private bool EmulationMode;

        public OpParamsBoolReadWrite(OpParamsClass op, OpParamsBase<bool>.SendReceiveCallback sendReceiveMethod, bool emulate) : base(op, sendReceiveMethod, emulate)
        {
            EmulationMode = emulate;
            EmulatedValue = EmulatedValueDefault;
        }

        public override void Command(bool value)
        {
            if (EmulationMode)
            {
                EmulatedValue = value;
            }
            else
            {
                // Converting through double turns true into "1" and false into "0".
                string[] readResponse = this.SendReceive(new string[] { Convert.ToDouble(value).ToString() });
                // An empty reply is accepted as an acknowledgement, with no error check.
                if (readResponse.Length == 0) return;
                if (readResponse[0].Contains("ERR")) throw new System.IO.InvalidDataException(string.Join(",", readResponse));
            }
        }
        public override bool Query()
        {
            if (EmulationMode) return EmulatedValue;
            else
            {
                string[] readResponse = SendReceive();
                if (readResponse[0].Contains("ERR"))
                    throw new InvalidDataException(string.Join(",", readResponse));
                // Any nonzero integer reads as true; a non-integer reply throws FormatException.
                return Convert.ToBoolean(Convert.ToInt32(readResponse[0]));
            }
        }
    }
}
