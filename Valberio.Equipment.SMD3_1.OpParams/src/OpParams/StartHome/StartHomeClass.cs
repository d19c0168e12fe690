/*
 * Sets up RUNH as a write-only string parameter rather than an argument-free command like RUNB.
 * Its emulated default is the single character +.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.StartHome
{
    public class StartHomeClass : OpParamsStringWriteOnly
    {
        public override string Mnemonic { get { return "RUNH"; } }

        protected override string EmulatedValueDefault
        {
            get { return "+"; }
        }

        public StartHomeClass(OpParamsClass op, OpParamsBase<string>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
