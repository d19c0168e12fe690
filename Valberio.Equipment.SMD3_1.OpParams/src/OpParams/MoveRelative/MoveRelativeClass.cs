/*
 * Write-only integer command RUNR; when not emulating, OpParamsIntWriteOnly rejects values outside
 * ±8,388,607, and in emulation it simply stores the value.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.MoveRelative
{
	public class MoveRelativeClass : OpParamsIntWriteOnly
  {
        public override string Mnemonic => "RUNR";

    /// <summary>
    /// Math.Pow returns the double 8,388,607.0, which Convert.ToInt32 turns into the exact int
    /// 8,388,607.
    /// </summary>
    protected override int MaximumValue => Convert.ToInt32(Math.Pow(2, 23) - 1);

    protected override int MinimumValue => -Convert.ToInt32(Math.Pow(2, 23) - 1);

    protected override int EmulatedValueDefault => 1;

    public MoveRelativeClass(
          OpParamsClass op,
          SendReceiveCallback sendReceiveMethod,
          bool emulate)
          : base(op, sendReceiveMethod, emulate)
        { }
	}
}
