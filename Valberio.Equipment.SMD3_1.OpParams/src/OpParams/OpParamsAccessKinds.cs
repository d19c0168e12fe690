/*
 * Sits between OpParamsBase<T> and the concrete parameters as the access-kind layer. Generic
 * read-only, write-only, no-argument and read-write bases expose public Query and Command wrappers
 * over the base's _Query and _Command. Typed int and string subclasses override those wrappers.
 * Each class that declares EmulationMode keeps its own copy of the emulate flag; when the flag is
 * set, the class skips SendReceive and either works on EmulatedValue or does nothing. When not
 * emulating, the first reply line is searched for ERR text, and a match is turned into an
 * exception.
 */
using System;

namespace Valberio.Equipment.SMD3_1.OpParams
{
	/// <summary>
	/// Query forwards to _Query unchanged; typed subclasses override it to add emulation.
	/// </summary>
	public abstract class OpParamsReadOnly<T> : OpParamsBase<T>
	{
		public OpParamsReadOnly(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{ }
		
		public virtual T Query()
		{
			return _Query();
		}
	}

	/// <summary>
	/// Command forwards to _Command unchanged; typed subclasses override it to add range checks or
	/// emulation.
	/// </summary>
	public abstract class OpParamsWriteOnly<T> : OpParamsBase<T>
	{
		public OpParamsWriteOnly(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{ }

		public virtual void Command(T value)
		{
			_Command(value);
		}
	}

	public abstract class OpParamsWriteOnlyNoArg : OpParamsBase<int>
	{
		private bool EmulationMode;
		
		public OpParamsWriteOnlyNoArg(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{

			EmulationMode = emulate;

		}

		/// <summary>
		/// Only the first reply line is checked, and an empty reply counts as success. The specific
		/// ERR -2, ERR -1 and ERR -5 tests must come before the generic ERR match, which would
		/// otherwise catch all of them.
		/// </summary>
		public void Command()
		{
			if (!EmulationMode)
			{
				
				string[] response = SendReceive();
				if (response.Length > 0)
				{
					if (response[0].Contains("ERR -2"))
						throw new System.IO.InvalidDataException(string.Join(",", response));
					if (response[0].Contains("ERR -1"))
						throw new System.InvalidOperationException(string.Join(",", response));
					if (response[0].Contains("ERR -5"))
						throw new System.InvalidOperationException();
					if (response[0].Contains("ERR"))
						throw new System.Exception(string.Join(",", response));
				}
			}

			
		}
	}

	public abstract class OpParamsReadWrite<T> : OpParamsBase<T>
	{
		public OpParamsReadWrite(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{ }

		public virtual void Command(T value)
		{
			_Command(value);
		}

		public virtual T Query()
		{
			return _Query();
		}
	}

	public abstract class OpParamsIntWriteOnly : OpParamsWriteOnly<int>
  {
    private bool EmulationMode;

		protected abstract int MinimumValue { get; }

		protected abstract int MaximumValue { get; }


    public OpParamsIntWriteOnly(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{
			EmulationMode = emulate;
			// The constructor reads EmulatedValueDefault, which is overridden in the concrete
			// class, so that class's value becomes the starting EmulatedValue.
			EmulatedValue = EmulatedValueDefault;
			
		}


    /// <summary>
    /// Emulation stores the value before the range check, so bounds apply only to real sends. The
    /// bounds are inclusive: with MaximumValue 8,388,607, a value of 8,388,607 passes to
    /// base.Command and 8,388,608 throws.
    /// </summary>
    public override void Command(int value)
    {
      if (EmulationMode)
      {
        EmulatedValue = value;
        return;
      }
      if ((value > MaximumValue) || (value < MinimumValue))
      {
        throw new ArgumentOutOfRangeException();
      }
      base.Command(value);

    }

  }

  public abstract class OpParamsStringReadOnly : OpParamsReadOnly<string>
  {
		private bool EmulationMode;

		public OpParamsStringReadOnly(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{
			EmulationMode = emulate;
			EmulatedValue = EmulatedValueDefault;
		}

		public override String Query()
		{
			if (EmulationMode)
			{
				return EmulatedValue;
			}
			else
			{
				// Returns the first reply line with no ERR check; an empty reply array makes the
				// indexer throw IndexOutOfRangeException.
				return SendReceive()[0];
			}
		}
	}

  public abstract class OpParamsStringReadWrite : OpParamsReadWrite<string>
  {
    private bool EmulationMode;

    public OpParamsStringReadWrite(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{
			EmulationMode = emulate;
			EmulatedValue = EmulatedValueDefault;
		}

    public override void Command(string value)
    {
      if (EmulationMode)
      {
        EmulatedValue = value;
        return;
      }

			// The value is sent as the only argument; any ERR in the first reply line becomes an
			// InvalidDataException carrying all lines joined by commas.
			string[] response = SendReceive(new[] { value });
			if ((response.Length > 0) && response[0].Contains("ERR"))
				throw new System.IO.InvalidDataException(string.Join(",", response));
		}

		public override String Query()
		{
			if (EmulationMode)
			{
				return EmulatedValue;
			}
			else
			{
				return SendReceive()[0];
			}
				
			
    }

  }
  public abstract class OpParamsStringWriteOnly : OpParamsWriteOnly<string>
	{
		private bool EmulationMode;

		public OpParamsStringWriteOnly(
			OpParamsClass op,
			SendReceiveCallback sendReceiveMethod,
			bool emulate)
			: base(op, sendReceiveMethod, emulate)
		{
			EmulationMode = emulate;
			EmulatedValue = EmulatedValueDefault;
		}

		public override void Command(string value)
		{
			if (EmulationMode)
			{
				EmulatedValue = value;
				return;
			}

			// Same send and ERR check as OpParamsStringReadWrite.Command.
			string[] response = SendReceive(new[] { value });
			if ((response.Length > 0) && response[0].Contains("ERR"))
				throw new System.IO.InvalidDataException(string.Join(",", response));
		}

	}

}
