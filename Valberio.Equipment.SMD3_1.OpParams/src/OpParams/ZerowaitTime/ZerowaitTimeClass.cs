/*
 * Read-write double parameter TZW on the plain OpParamsDoubleReadWrite base rather than the
 * Special one, bounded from 0 to 2796, with an emulated default of 100.
 */
namespace Valberio.Equipment.SMD3_1.OpParams.ZerowaitTime
{
  public class ZerowaitTimeClass : OpParamsDoubleReadWrite
  {
    public override string Mnemonic => "TZW";

    protected override double MaximumValue => 2796;

    protected override double MinimumValue => 0;

    protected override double EmulatedValueDefault => 100;

    public ZerowaitTimeClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}
	}
}
