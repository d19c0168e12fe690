/*
 * Write-only string command RUNV; the string is sent as the single argument, an ERR reply raises
 * InvalidDataException, and emulation just keeps the string, with "+" as its default.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams.MoveVelocity
{
  public class MoveVelocityClass : OpParamsStringWriteOnly
  {
        public override string Mnemonic => "RUNV";

        protected override String EmulatedValueDefault => "+";

        public MoveVelocityClass(
          OpParamsClass op,
          SendReceiveCallback sendReceiveMethod,
          bool emulate)
          : base(op, sendReceiveMethod, emulate)
        { }
	}
}
