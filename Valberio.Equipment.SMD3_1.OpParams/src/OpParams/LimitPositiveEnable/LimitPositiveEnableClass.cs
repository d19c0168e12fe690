/*
 * Sets up L+ as a read-write boolean parameter that mirrors L- in base class and default, with
 * false as the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.LimitPositiveEnable
{
    public class LimitPositiveEnableClass : OpParamsBoolReadWrite
    {
        public override string Mnemonic { get { return "L+"; } }

        protected override bool EmulatedValueDefault
        {
            get { return false; }
        }

        public LimitPositiveEnableClass(OpParamsClass op, OpParamsBase<bool>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
