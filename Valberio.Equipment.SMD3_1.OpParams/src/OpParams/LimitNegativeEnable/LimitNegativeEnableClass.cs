/*
 * Sets up L- as a read-write boolean parameter, built the same way as L+ and L, with false as its
 * emulated default and no members besides the constructor.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.LimitNegativeEnable
{
    public class LimitNegativeEnableClass : OpParamsBoolReadWrite
    {
        public override string Mnemonic { get { return "L-"; } }

        protected override bool EmulatedValueDefault
        {
            get { return false; }
        }

        public LimitNegativeEnableClass(OpParamsClass op, OpParamsBase<bool>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
