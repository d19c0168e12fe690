/*
 * Sets up PREL as a read-write double parameter with the same signed 24-bit bounds and the same
 * zero emulated default as PACT.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.RelativePosition
{
    public class RelativePositionClass : OpParamsDoubleReadWrite
    {
        public override string Mnemonic { get { return "PREL"; } }

        protected override double MaximumValue
        {
            get { return Math.Pow(2.0, 23.0) - 1.0; }
        }

        protected override double MinimumValue
        {
            // −2^23 = −8,388,608, one beyond the negated maximum of 8,388,607, so this range is
            // not symmetric.
            get { return -Math.Pow(2.0, 23.0); }
        }

        protected override double EmulatedValueDefault
        {
            get { return 0; }
        }

        public RelativePositionClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
