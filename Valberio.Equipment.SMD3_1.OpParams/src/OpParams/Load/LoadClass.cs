/*
 * Sets up LOAD as an argument-free command on the write-only no-argument base, giving its mnemonic
 * and an emulated integer default of 1, as LOADFD does.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.Load
{
    public class LoadClass : OpParamsWriteOnlyNoArg
    {
        public override string Mnemonic { get { return "LOAD"; } }

        protected override int EmulatedValueDefault
        {
            get { return 1; }
        }

        public LoadClass(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
