/*
 * Sets up L as a read-write boolean parameter with false as its emulated default. It sits
 * alongside the separate L+ and L- settings, which are built the same way.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.LimitsEnable
{
    public class LimitsEnableClass : OpParamsBoolReadWrite
    {
        public override string Mnemonic { get { return "L"; } }

        protected override bool EmulatedValueDefault
        {
            get { return false; }
        }

        public LimitsEnableClass(OpParamsClass op, OpParamsBase<bool>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
