/*
 * Defines a write-only operation parameter with no argument, sent under the mnemonic SSTOP, with
 * an emulated default of 0.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.QuickStop
{
	public class QuickStopClass : OpParamsWriteOnlyNoArg
	{
		public override string Mnemonic => "SSTOP";

		protected override int EmulatedValueDefault => 0;

		public QuickStopClass(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{ }
	}
}
