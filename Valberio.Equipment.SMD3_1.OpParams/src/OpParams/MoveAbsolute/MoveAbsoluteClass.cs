/*
 * Sets up RUNA as a write-only integer parameter limited to ±8,388,607, with 1 as the emulated
 * default.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.MoveAbsolute
{
    public class MoveAbsoluteClass : OpParamsIntWriteOnly
    {
        public override string Mnemonic { get { return "RUNA"; } }

        protected override int MaximumValue
        {
            get { return Convert.ToInt32(Math.Pow(2.0, 23.0) - 1.0); }
        }

        protected override int MinimumValue
        {
            // Negates the maximum, so the range is symmetric and stops at −8,388,607. That is one
            // short of the −8,388,608 minimum used by PACT and PREL.
            get { return -Convert.ToInt32(Math.Pow(2.0, 23.0) - 1.0); }
        }

        protected override int EmulatedValueDefault
        {
            get { return 1; }
        }

        public MoveAbsoluteClass(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
