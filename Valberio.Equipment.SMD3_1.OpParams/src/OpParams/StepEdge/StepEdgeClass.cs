/*
 * Sets up EDGE as a read-write parameter typed by Edge, choosing between Rising and Both. Rising,
 * with value 0, is the emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.StepEdge
{
    public class StepEdgeClass : OpParamsReadWrite<Edge>
    {
        public override string Mnemonic { get { return "EDGE"; } }

        protected override Edge EmulatedValueDefault
        {
            get { return Edge.Rising; }
        }

        public StepEdgeClass(OpParamsClass op, OpParamsBase<Edge>.SendReceiveCallback sendReceiveMethod, bool emulate)
            : base(op, sendReceiveMethod, emulate)
        {
        }
    }
}
