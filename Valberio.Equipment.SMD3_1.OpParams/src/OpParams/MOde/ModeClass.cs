/*
 * Sets up MODE as a read-write parameter typed by the Mode enum, with Remote, whose implicit value
 * is 2, as the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.MOde
{
    public class ModeClass : OpParamsReadWrite<Mode>
    {
        public override string Mnemonic { get { return "MODE"; } }

        protected override Mode EmulatedValueDefault
        {
            get { return Mode.Remote; }
        }

        public ModeClass(OpParamsClass op, OpParamsBase<Mode>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
