/*
 * Sets up BAKET as a read-write integer parameter bounded from 0 to 200, and hands its mnemonic,
 * limits and emulated default to the base class.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.BakeTemperature
{
    public class BakeTemperatureClass : OpParamsIntReadWrite
    {
        public override string Mnemonic { get { return "BAKET"; } }

        protected override int MaximumValue
        {
            get { return 200; }
        }

        protected override int MinimumValue
        {
            get { return 0; }
        }

        protected override int EmulatedValueDefault
        {
            // The emulated default equals the maximum of 200.
            get { return 200; }
        }

        public BakeTemperatureClass(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
