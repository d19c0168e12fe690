/*
 * Sets up EXTEN as a read-write boolean parameter on the shared boolean base, and supplies its
 * mnemonic and false as the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.UseExternalEnable
{
    public class UseExternalEnableClass : OpParamsBoolReadWrite
    {
        public override string Mnemonic { get { return "EXTEN"; } }

        protected override bool EmulatedValueDefault
        {
            get { return false; }
        }

        public UseExternalEnableClass(OpParamsClass op, OpParamsBase<bool>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
