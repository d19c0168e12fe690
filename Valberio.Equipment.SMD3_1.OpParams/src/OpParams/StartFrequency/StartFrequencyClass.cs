/*
 * Read-write double parameter VSTART through OpParamsDoubleReadWriteSpecial, allowed from 0 to
 * 15000 and emulated at 0; unlike VMAX and VSTOP, its minimum is zero.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.StartFrequency
{
  public class StartFrequencyClass : OpParamsDoubleReadWriteSpecial
  {
    public override string Mnemonic => "VSTART";

    protected override double MaximumValue => 15000;

    protected override double MinimumValue => 0;

    protected override double EmulatedValueDefault => 0;

    public StartFrequencyClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
	}
}
