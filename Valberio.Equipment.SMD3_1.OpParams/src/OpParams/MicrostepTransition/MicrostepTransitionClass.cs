/*
 * Read-write double parameter sent with mnemonic THIGH through OpParamsDoubleReadWriteSpecial,
 * bounded from 1 to 46875, with an emulated default of 500.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.MicrostepTransition
{
  public class MicrostepTransitionClass : OpParamsDoubleReadWriteSpecial
  {
    public override string Mnemonic => "THIGH";

    protected override double MaximumValue => 46875;

    protected override double MinimumValue => 1;

    protected override double EmulatedValueDefault => 500;

    public MicrostepTransitionClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
	}
}
