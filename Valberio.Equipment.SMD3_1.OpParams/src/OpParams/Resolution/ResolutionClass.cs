/*
 * Sets up RES as a read-write parameter typed by Res, whose member values equal their microstep
 * counts. MicroStep256, with value 256, is the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.Resolution
{
    public class ResolutionClass : OpParamsReadWrite<Res>
    {
        public override string Mnemonic { get { return "RES"; } }

        protected override Res EmulatedValueDefault
        {
            get { return Res.MicroStep256; }
        }

        public ResolutionClass(OpParamsClass op, OpParamsBase<Res>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
