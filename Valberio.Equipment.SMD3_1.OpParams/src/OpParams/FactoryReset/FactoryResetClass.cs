/*
 * Sets up LOADFD as an argument-free command on the write-only no-argument base, and supplies its
 * mnemonic and an emulated integer default of 1.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.FactoryReset
{
    public class FactoryResetClass : OpParamsWriteOnlyNoArg
    {
        public override string Mnemonic { get { return "LOADFD"; } }

        protected override int EmulatedValueDefault
        {
            get { return 1; }
        }

        public FactoryResetClass(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
