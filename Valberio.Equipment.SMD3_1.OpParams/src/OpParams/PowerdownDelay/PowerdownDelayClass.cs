/*
 * Sets up PDDEL as a read-write double parameter ranging from 0 to 5570, with 10.0 as its emulated
 * default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.PowerdownDelay
{
    public class PowerdownDelayClass : OpParamsDoubleReadWrite
    {
        public override string Mnemonic { get { return "PDDEL"; } }

        protected override double MaximumValue
        {
            get { return 5570; }
        }

        protected override double MinimumValue
        {
            get { return 0; }
        }

        protected override double EmulatedValueDefault
        {
            // This matches the emulated default of IHD, though the PDDEL ceiling of 5570 is far
            // above the IHD ceiling of 327.
            get { return 10.0; }
        }

        public PowerdownDelayClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
