/*
 * Sets up AUTOJS as a read-write boolean parameter on the shared boolean base, and supplies its
 * mnemonic and false as the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.JoystickAutoSelect
{
    public class JoystickAutoSelectClass : OpParamsBoolReadWrite
    {
        public override string Mnemonic { get { return "AUTOJS"; } }

        protected override bool EmulatedValueDefault
        {
            get { return false; }
        }

        public JoystickAutoSelectClass(OpParamsClass op, OpParamsBase<bool>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
