/*
 * Sets up LP as a Polarity parameter on the write-only base, with ActiveHigh as its emulated
 * default. It is the only polarity setting here that is not derived from the read-write base.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.LimitsPolarity
{
    public class LimitsPolarityClass : OpParamsWriteOnly<Polarity>
    {
        public override string Mnemonic { get { return "LP"; } }

        protected override Polarity EmulatedValueDefault
        {
            get { return Polarity.ActiveHigh; }
        }

        public LimitsPolarityClass(OpParamsClass op, OpParamsBase<Polarity>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
