/*
 * Sets up JSMODE as a read-write parameter typed by Jsmode. Its emulated default is Continuous,
 * the member with implicit value 1, rather than SingleStep.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.JoystickMode
{
    public class JoystickModeClass : OpParamsReadWrite<Jsmode>
    {
        public override string Mnemonic { get { return "JSMODE"; } }

        protected override Jsmode EmulatedValueDefault
        {
            get { return Jsmode.Continuous; }
        }

        public JoystickModeClass(OpParamsClass op, OpParamsBase<Jsmode>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
