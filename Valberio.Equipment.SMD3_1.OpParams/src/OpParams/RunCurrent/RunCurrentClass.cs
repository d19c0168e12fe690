/*
 * Sets up IR as a read-write double parameter that shares the 0 to 1.044 range of IA and IH.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.RunCurrent
{
    public class RunCurrentClass : OpParamsDoubleReadWrite
    {
        public override string Mnemonic { get { return "IR"; } }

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
            // The emulated default is 1, just under the 1.044 ceiling, the same as IA.
            get { return 1; }
        }

        public RunCurrentClass(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
