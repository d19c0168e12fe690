/*
 * Sets up LP- as a read-write parameter typed by Polarity, with ActiveHigh as its emulated
 * default. Unlike LP, it derives from the read-write base rather than the write-only one.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.LimitNegativePolarity
{
    public class LimitNegativePolarityClass : OpParamsReadWrite<Polarity>
    {
        public override string Mnemonic { get { return "LP-"; } }

        protected override Polarity EmulatedValueDefault
        {
            get { return Polarity.ActiveHigh; }
        }

        public LimitNegativePolarityClass(OpParamsClass op, OpParamsBase<Polarity>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
