/*
 * Sets up AMAX as a double parameter on the OpParamsDoubleReadWriteSpecial base. It hands that
 * base its mnemonic, a range starting at zero and an emulated default of 100.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.Acceleration
{
    public class AccelerationClass : OpParamsDoubleReadWriteSpecial
    {
        public override string Mnemonic { get { return "AMAX"; } }

        protected override double MaximumValue
        {
            // Works out to 65535 × 65.48361853 ≈ 4,291,468.94.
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

        public AccelerationClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
