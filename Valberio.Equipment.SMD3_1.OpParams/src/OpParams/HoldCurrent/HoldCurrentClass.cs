/*
 * Sets up IH as a read-write double parameter with the same 0 to 1.044 range as IA and IR.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.HoldCurrent
{
    public class HoldCurrentClass : OpParamsDoubleReadWrite
    {
        public override string Mnemonic { get { return "IH"; } }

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
            // This is a tenth of the emulated run and acceleration current defaults, which are
            // both 1.
            get { return 0.1; }
        }

        public HoldCurrentClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
