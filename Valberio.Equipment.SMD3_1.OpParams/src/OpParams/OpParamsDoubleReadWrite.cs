/*
 * Exposes a double parameter that can be read and written, with both directions checked against
 * the inclusive MinimumValue..MaximumValue range. Values are sent and parsed with invariant
 * culture. Emulation mode stores and returns EmulatedValue without calling the device.
 */
using System;
using System.Globalization;
using System.IO;

namespace Valberio.Equipment.SMD3_1.OpParams
{
    public abstract class OpParamsDoubleReadWrite : OpParamsReadWrite<double>
    {
        private bool EmulationMode;

        protected abstract double MinimumValue { get; }
        protected abstract double MaximumValue { get; }

        public OpParamsDoubleReadWrite(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate) : base(op, sendReceiveMethod, emulate)
        {
            EmulationMode = emulate;
            EmulatedValue = EmulatedValueDefault;
        }

        public override void Command(double value)
        {
            // The bounds are inclusive and checked before anything is sent. For example, with a
            // range of 0..10, 10 is accepted and 10.1 throws, and no request goes out.
            if (value > MaximumValue || value < MinimumValue) throw new System.ArgumentOutOfRangeException();
            if (EmulationMode)
            {
                EmulatedValue = value;
                return;
            }
            string[] readResponse = this.SendReceive(new string[] { value.ToString(CultureInfo.InvariantCulture) });
            // An empty reply body means the write was accepted.
            if (readResponse.Length == 0) return;
            if (readResponse[0].Contains("ERR")) throw new System.IO.InvalidDataException(string.Join(",", readResponse));
        }

        public override double Query()
        {
            // In emulation the stored value is returned without the range check that device
            // replies go through. Command already bounded it, but a value set directly through
            // EmulatedValue is not checked.
            if (EmulationMode) return EmulatedValue;
            double returnValue;
            string[] readResponse = SendReceive();
            if (readResponse[0].Contains("ERR"))
                throw new InvalidDataException(string.Join(",", readResponse));
            returnValue = Convert.ToDouble(readResponse[0], CultureInfo.InvariantCulture);
            if (returnValue > MaximumValue || returnValue < MinimumValue) throw new System.ArgumentOutOfRangeException(string.Join(",", readResponse));
            return returnValue;
        }
    }
}
