/*
 * Sets up INTERP as a read-write parameter typed by Interp, whose members are Normal and
 * Interp256Microstep. Normal, with value 0, is the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.StepInterpolation
{
    public class StepInterpolationClass : OpParamsReadWrite<Interp>
    {
        public override string Mnemonic { get { return "INTERP"; } }

        protected override Interp EmulatedValueDefault
        {
            get { return Interp.Normal; }
        }

        public StepInterpolationClass(OpParamsClass op, OpParamsBase<Interp>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
