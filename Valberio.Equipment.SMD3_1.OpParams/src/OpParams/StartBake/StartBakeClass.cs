/*
 * Sets up RUNB as an argument-free command on the write-only no-argument base, with an emulated
 * integer default of 0, as ESTOP has.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.StartBake
{
    public class StartBakeClass : OpParamsWriteOnlyNoArg
    {
        public override string Mnemonic { get { return "RUNB"; } }

        protected override int EmulatedValueDefault
        {
            get { return 0; }
        }

        public StartBakeClass(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
