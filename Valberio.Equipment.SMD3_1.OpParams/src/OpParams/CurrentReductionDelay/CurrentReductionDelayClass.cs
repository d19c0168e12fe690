/*
 * Sets up IHD as a read-write double parameter ranging from 0 to 327, with an emulated default of
 * 10.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.CurrentReductionDelay
{
    public class CurrentReductionDelayClass : OpParamsDoubleReadWrite
    {
        public override string Mnemonic { get { return "IHD"; } }

        protected override double MaximumValue
        {
            // This range is narrower than that of PDDEL, whose upper bound is 5570.
            get { return 327; }
        }

        protected override double MinimumValue
        {
            get { return 0; }
        }

        protected override double EmulatedValueDefault
        {
            get { return 10; }
        }

        public CurrentReductionDelayClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
