/*
 * Read-write double parameter sent as VMAX through OpParamsDoubleReadWriteSpecial, bounded from 1
 * to 15000, with an emulated default of 500.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.StepFrequency
{
  public class StepFrequencyClass : OpParamsDoubleReadWriteSpecial 
  {
    public override string Mnemonic => "VMAX";

    protected override double MaximumValue => 15000;

    protected override double MinimumValue => 1;

    protected override double EmulatedValueDefault => 500;

    public StepFrequencyClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
	}
}
