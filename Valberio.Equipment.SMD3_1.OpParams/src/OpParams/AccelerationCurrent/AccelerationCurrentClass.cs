/*
 * Sets up IA as a read-write double parameter, with a range of 0 to 1.044 and an emulated default
 * of 1.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.AccelerationCurrent
{
    public class AccelerationCurrentClass : OpParamsDoubleReadWrite
    {
        public override string Mnemonic { get { return "IA"; } }

        protected override double MaximumValue
        {
            get { return 1.044; }
        }

        protected override double MinimumValue
        {
            get { return 0; }
        }

        protected override double EmulatedValueDefault
        {
            // IA uses the same bounds as IH and IR, so the three current settings share one range.
            get { return 1; }
        }

        public AccelerationCurrentClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
