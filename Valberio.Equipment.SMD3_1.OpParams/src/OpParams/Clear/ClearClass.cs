/*
 * Sets up CLR as an argument-free command on the write-only no-argument base, and supplies just a
 * mnemonic and an emulated integer default of 1.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.Clear
{
    public class ClearClass : OpParamsWriteOnlyNoArg
    {
        public override string Mnemonic { get { return "CLR"; } }

        protected override int EmulatedValueDefault
        {
            get { return 1; }
        }

        public ClearClass(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
