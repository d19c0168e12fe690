/*
 * Sets up PACT as a read-write double parameter whose bounds match a signed 24-bit integer, with
 * an emulated default of zero.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.ActualPosition
{
    public class ActualPositionClass : OpParamsDoubleReadWrite
    {
        public override string Mnemonic { get { return "PACT"; } }

        protected override double MaximumValue
        {
            // 2^23 − 1 = 8,388,607, while the minimum is −8,388,608, one step further out, as in
            // two's complement.
            get { return Math.Pow(2.0, 23.0) - 1.0; }
        }

        protected override double MinimumValue
        {
            get { return -Math.Pow(2.0, 23.0); }
        }

        protected override double EmulatedValueDefault
        {
            get { return 0; }
        }

        public ActualPositionClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
