/*
 * Read-only double parameter queried with mnemonic TMOT; it gives the base class limits of −270
 * through 1260 and an emulated reading of 70.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.MotorTemperature
{
  public class MotorTemperatureClass : OpParamsDoubleReadOnly
  {
    public override string Mnemonic => "TMOT";

    protected override double MinimumValue => -270;

    protected override double MaximumValue => 1260;

    protected override double EmulatedValueDefault => 70;

    public MotorTemperatureClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
	}
}
