/*
 * Exposes a read-write integer parameter that checks inclusive bounds before delegating writes and
 * after delegating reads. It keeps no emulation flag of its own, so emulation is left to the
 * inherited members.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams
{
    public abstract class OpParamsIntReadWrite : OpParamsReadWrite<int>
    {
        protected abstract int MinimumValue { get; }
        protected abstract int MaximumValue { get; }

        public OpParamsIntReadWrite(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate) : base(op, sendReceiveMethod, emulate)
        {
        }

        public override void Command(int value)
        {
            // For example, with bounds of 1..8, writing 0 or 9 throws before anything reaches the
            // inherited Command.
            if (value > MaximumValue || value < MinimumValue)
                throw new System.ArgumentOutOfRangeException();
            else
                base.Command(value);
        }

        public override int Query()
        {
            int returnValue = base.Query();
            if (returnValue > MaximumValue || returnValue < MinimumValue)
                throw new System.ArgumentOutOfRangeException();
            else
                return returnValue;
        }
    }
}
