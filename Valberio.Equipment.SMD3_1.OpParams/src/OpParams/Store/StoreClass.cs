/*
 * No-argument STORE command run by OpParamsWriteOnlyNoArg, which makes no SendReceive call in
 * emulation and otherwise throws on ERR replies.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.Store
{
  public class StoreClass : OpParamsWriteOnlyNoArg
  {
    public override string Mnemonic => "STORE";

    protected override int EmulatedValueDefault => 1;

    public StoreClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
  }
}
