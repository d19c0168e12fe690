/*
 * No-argument STOP command: Command calls SendReceive without arguments, maps ERR replies to
 * exceptions, and does nothing in emulation.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.Stop
{
  public class StopClass : OpParamsWriteOnlyNoArg
  {
        public override string Mnemonic => "STOP";

        protected override int EmulatedValueDefault => 0;

        public StopClass(
          OpParamsClass op,
          SendReceiveCallback sendReceiveMethod,
          bool emulate)
          : base(op, sendReceiveMethod, emulate)
        { }
  }
}
