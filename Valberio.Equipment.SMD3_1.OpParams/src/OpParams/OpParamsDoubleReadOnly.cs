/*
 * Exposes a read-only double parameter. Query takes either the emulated value or the first reply
 * field, parsed with invariant culture so "1.5" reads the same under any locale. It then rejects
 * anything outside the inclusive MinimumValue..MaximumValue range. The emulation flag is kept as
 * its own copy next to the one in the base class.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams
{
    public abstract class OpParamsDoubleReadOnly : OpParamsReadOnly<double>
    {
        private bool EmulationMode;

        protected abstract double MinimumValue { get; }
        protected abstract double MaximumValue { get; }

        public OpParamsDoubleReadOnly(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate) : base(op, sendReceiveMethod, emulate)
        {
            this.EmulationMode = emulate;
            this.EmulatedValue = EmulatedValueDefault;
        }

        public override double Query()
        {
            double returnValue;
            string[] readResponse = new string[0];

            if (EmulationMode)
            {
                returnValue = EmulatedValue;
            }
            else
            {
                readResponse = this.SendReceive();
                if (readResponse[0].Contains("ERR")) throw new System.IO.InvalidDataException(string.Join(",", readResponse));
                returnValue = System.Convert.ToDouble(readResponse[0], System.Globalization.CultureInfo.InvariantCulture);
            }
            // The bounds check also applies in emulation mode. There the exception message is
            // empty, because readResponse stays an empty array.
            if (returnValue > MaximumValue || returnValue < MinimumValue) throw new System.ArgumentOutOfRangeException(string.Join(",", readResponse));
            return returnValue;
        }
    }
}
