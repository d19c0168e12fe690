/*
 * Sets up F as a read-write parameter typed by the Freewheel enum, taking NormalOperation,
 * Freewheel or CoilShortedLS. NormalOperation, with value 0, is the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.FreeWheel
{
    public class FreewheelClass : OpParamsReadWrite<Freewheel>
    {
        public override string Mnemonic { get { return "F"; } }

        protected override Freewheel EmulatedValueDefault
        {
            get { return Freewheel.NormalOperation; }
        }

        public FreewheelClass(OpParamsClass op, OpParamsBase<Freewheel>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
