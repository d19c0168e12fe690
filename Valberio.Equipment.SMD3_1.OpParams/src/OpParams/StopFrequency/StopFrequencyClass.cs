/*
 * Read-write double parameter VSTOP through OpParamsDoubleReadWriteSpecial, accepting 1 to 15000,
 * with an emulated default of 10.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.StopFrequency
{
  public class StopFrequencyClass : OpParamsDoubleReadWriteSpecial
  {
    public override string Mnemonic => "VSTOP";

    protected override double MaximumValue => 15000;

    protected override double MinimumValue => 1;

    protected override double EmulatedValueDefault => 10;

    public StopFrequencyClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
	}
}
