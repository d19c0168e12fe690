/*
 * Sets up FW as a read-only double parameter bounded from 0 to 1,000,000, with 100.1 as its
 * emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.FirmwareVersion
{
    public class FirmwareVersionClass : OpParamsDoubleReadOnly
    {
        public override string Mnemonic { get { return "FW"; } }

        /// <summary>
        /// The minimum is declared before the maximum here, but member order has no effect on the
        /// overrides.
        /// </summary>
        protected override double MinimumValue
        {
            get { return 0; }
        }

        protected override double MaximumValue
        {
            get { return 1000000; }
        }

        protected override double EmulatedValueDefault
        {
            get { return 100.1; }
        }

        public FirmwareVersionClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
