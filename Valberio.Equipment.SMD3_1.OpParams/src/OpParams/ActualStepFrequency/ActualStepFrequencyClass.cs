/*
 * Read-only double parameter queried with mnemonic VACT; it hands the base class bounds symmetric
 * around zero and an emulated reading of 0.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.ActualStepFrequency
{
  public class ActualStepFrequencyClass : OpParamsDoubleReadOnly
  {
    public override string Mnemonic => "VACT";

    /// <summary>
    /// Worked value: (2^23 − 1) × 0.7152557373 = 8,388,607 × 0.7152557373 ≈ 5,999,999.3, and the
    /// minimum is the same magnitude negated.
    /// </summary>
    protected override double MaximumValue => (Math.Pow(2, 23) - 1) * .7152557373;

    protected override double MinimumValue => -(Math.Pow(2, 23) - 1) * .7152557373;

    protected override double EmulatedValueDefault => 0;

    public ActualStepFrequencyClass(
      OpParamsClass op,
      SendReceiveCallback sendReceiveMethod,
      bool emulate)
      : base(op, sendReceiveMethod, emulate)
    {}

	}
}
