/*
 * Sets up ESTOP as an argument-free command on the write-only no-argument base. Its emulated
 * integer default is 0, while CLR, LOAD and LOADFD use 1.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.EmergencyStop
{
    public class EmergencyStopClass : OpParamsWriteOnlyNoArg
    {
        public override string Mnemonic { get { return "ESTOP"; } }

        protected override int EmulatedValueDefault
        {
            get { return 0; }
        }

        public EmergencyStopClass(OpParamsClass op, OpParamsBase<int>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
