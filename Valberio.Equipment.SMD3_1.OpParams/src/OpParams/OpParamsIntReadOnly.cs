/*
 * Exposes a read-only integer parameter that adds inclusive MinimumValue..MaximumValue bounds on
 * top of the inherited Query.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams
{
    public abstract class OpParamsIntReadOnly : OpParamsReadOnly<int>
    {
        private bool EmulationMode;

        protected abstract int MinimumValue { get; }
        protected abstract int MaximumValue { get; }

        public OpParamsIntReadOnly(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate) : base(op, sendReceiveMethod, emulate)
        {
            this.EmulationMode = emulate;
            this.EmulatedValue = EmulatedValueDefault;
        }

        public override int Query()
        {
            // The bounds check runs on whatever the inherited Query returns, whether that came
            // from the device or from emulation.
            int returnValue = base.Query();
            if (returnValue > MaximumValue || returnValue < MinimumValue) throw new System.ArgumentOutOfRangeException();
            return returnValue;
        }
    }
}
