/*
 * Read-write parameter holding a StopMode, exchanged with mnemonic LSM; Query and Command come
 * unchanged from OpParamsReadWrite, and SoftStop is its emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.LimitsStopMode
{
  public class LimitsStopModeClass : OpParamsReadWrite<StopMode>
  {
    public override string Mnemonic => "LSM";

    protected override StopMode EmulatedValueDefault => StopMode.SoftStop;

    public LimitsStopModeClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
  }
}
