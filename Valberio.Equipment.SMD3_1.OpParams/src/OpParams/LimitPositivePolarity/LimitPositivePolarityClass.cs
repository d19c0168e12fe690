/*
 * Sets up LP+ as a read-write parameter typed by Polarity. It matches LP- in base class and in its
 * emulated default of ActiveHigh, whose implicit value is 0.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.LimitPositivePolarity
{
    public class LimitPositivePolarityClass : OpParamsReadWrite<Polarity>
    {
        public override string Mnemonic { get { return "LP+"; } }

        protected override Polarity EmulatedValueDefault
        {
            get { return Polarity.ActiveHigh; }
        }

        public LimitPositivePolarityClass(OpParamsClass op, OpParamsBase<Polarity>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
