/*
 * Sets up DMAX as a double parameter on the same special base as AMAX, with identical bounds and
 * emulated default. The two stay matched only if both are edited together.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.Deceleration
{
    public class DecelerationClass : OpParamsDoubleReadWriteSpecial
    {
        public override string Mnemonic { get { return "DMAX"; } }

        protected override double MaximumValue
        {
            // 65535 × 65.48361853 ≈ 4,291,468.94, the same ceiling as AMAX.
            get { return (Math.Pow(2.0, 16.0) - 1.0) * 65.48361853; }
        }

        protected override double MinimumValue
        {
            get { return 0; }
        }

        protected override double EmulatedValueDefault
        {
            get { return 100.0; }
        }

        public DecelerationClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
