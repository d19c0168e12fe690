/*
 * Sets up IDENT as a read-write boolean parameter whose emulated default is false. The class adds
 * only a mnemonic and that default to its base.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.Identify
{
    public class IdentifyClass : OpParamsBoolReadWrite
    {
        public override string Mnemonic { get { return "IDENT"; } }

        protected override bool EmulatedValueDefault
        {
            get { return false; }
        }

        public IdentifyClass(OpParamsClass op, OpParamsBase<bool>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
