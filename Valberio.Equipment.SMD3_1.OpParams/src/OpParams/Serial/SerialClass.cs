/*
 * Sets up SER as a read-only string parameter with no bounds to supply, whose emulated default is
 * the fixed text 00000-000.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.Serial
{
    public class SerialClass : OpParamsStringReadOnly
    {
        public override string Mnemonic { get { return "SER"; } }

        protected override string EmulatedValueDefault
        {
            get { return "00000-000"; }
        }

        public SerialClass(OpParamsClass op, OpParamsBase<string>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
