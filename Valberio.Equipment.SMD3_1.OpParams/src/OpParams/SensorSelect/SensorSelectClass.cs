/*
 * Read-write parameter holding a Tsel value, exchanged with mnemonic TSEL, with Thermocouple as
 * its emulated default.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.SensorSelect
{
  public class SensorSelectClass : OpParamsReadWrite<Tsel>
  {
    public override string Mnemonic => "TSEL";

    protected override Tsel EmulatedValueDefault => Tsel.Thermocouple;


    public SensorSelectClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
	}
}
