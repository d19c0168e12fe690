/*
 * Puts every command and setting of one motor controller behind a single object. The main
 * constructor builds one object per command or setting and hands each the same three things: this
 * instance as owner, a callback bound to the caller's send/receive delegate, and the emulate flag.
 * The properties are get-only, so the set built there stays fixed for the life of the instance.
 * The single-argument constructor chains to the main one, so both build the same set. All traffic
 * to the device passes through the one delegate, so however it handles errors, ordering or threads
 * applies to every member alike.
 */
using System;
using Valberio.Equipment.SMD3_1.OpParams.MOde;
using Valberio.Equipment.SMD3_1.OpParams.JoystickMode;
using Valberio.Equipment.SMD3_1.OpParams.UseExternalEnable;
using Valberio.Equipment.SMD3_1.OpParams.MicrostepTransition;
using Valberio.Equipment.SMD3_1.OpParams.SensorSelect;
using Valberio.Equipment.SMD3_1.OpParams.MotorTemperature;
using Valberio.Equipment.SMD3_1.OpParams.LimitsEnable;
using Valberio.Equipment.SMD3_1.OpParams.LimitsPolarity;
using Valberio.Equipment.SMD3_1.OpParams.LimitPositiveEnable;
using Valberio.Equipment.SMD3_1.OpParams.LimitNegativeEnable;
using Valberio.Equipment.SMD3_1.OpParams.LimitPositivePolarity;
using Valberio.Equipment.SMD3_1.OpParams.LimitNegativePolarity;
using Valberio.Equipment.SMD3_1.OpParams.LimitsStopMode;
using Valberio.Equipment.SMD3_1.OpParams.Acceleration;
using Valberio.Equipment.SMD3_1.OpParams.Deceleration;
using Valberio.Equipment.SMD3_1.OpParams.Resolution;
using Valberio.Equipment.SMD3_1.OpParams.StartFrequency;
using Valberio.Equipment.SMD3_1.OpParams.StopFrequency;
using Valberio.Equipment.SMD3_1.OpParams.StepFrequency;
using Valberio.Equipment.SMD3_1.OpParams.ActualStepFrequency;
using Valberio.Equipment.SMD3_1.OpParams.ActualPosition;
using Valberio.Equipment.SMD3_1.OpParams.StepEdge;
using Valberio.Equipment.SMD3_1.OpParams.Load;
using Valberio.Equipment.SMD3_1.OpParams.Store;
using Valberio.Equipment.SMD3_1.OpParams.Stop;
using Valberio.Equipment.SMD3_1.OpParams.Clear;
using Valberio.Equipment.SMD3_1.OpParams.Serial;
using Valberio.Equipment.SMD3_1.OpParams.RunCurrent;
using Valberio.Equipment.SMD3_1.OpParams.HoldCurrent;
using Valberio.Equipment.SMD3_1.OpParams.PowerdownDelay;
using Valberio.Equipment.SMD3_1.OpParams.CurrentReductionDelay;
using Valberio.Equipment.SMD3_1.OpParams.FreeWheel;
using Valberio.Equipment.SMD3_1.OpParams.ZerowaitTime;
using Valberio.Equipment.SMD3_1.OpParams.JoystickAutoSelect;
using Valberio.Equipment.SMD3_1.OpParams.Identify;
using Valberio.Equipment.SMD3_1.OpParams.BakeTemperature;
using Valberio.Equipment.SMD3_1.OpParams.MoveAbsolute;
using Valberio.Equipment.SMD3_1.OpParams.MoveRelative;
using Valberio.Equipment.SMD3_1.OpParams.MoveVelocity;
using Valberio.Equipment.SMD3_1.OpParams.EmergencyStop;
using Valberio.Equipment.SMD3_1.OpParams.AccelerationCurrent;
using Valberio.Equipment.SMD3_1.OpParams.RelativePosition;
using Valberio.Equipment.SMD3_1.OpParams.StartBake;
using Valberio.Equipment.SMD3_1.OpParams.StartHome;
using Valberio.Equipment.SMD3_1.OpParams.QuickStop;
using Valberio.Equipment.SMD3_1.OpParams.StepInterpolation;
using System.IO.Ports;
using Valberio.Equipment.SMD3_1.OpParams.FirmwareVersion;
using Valberio.Equipment.SMD3_1.OpParams.FactoryReset;

namespace Valberio.Equipment.SMD3_1.OpParams
{
  /// <summary>
  /// Root object for one controller. It builds one object per device setting or command, and all of
  /// them share the same send/receive delegate, the same emulate flag and this instance as their
  /// owner.
  /// </summary>
  public class OpParamsClass
  {
    /// <summary>
    /// Takes a command mnemonic and its argument strings and returns the reply lines. Callers read
    /// element 0 as the primary reply.
    /// </summary>
    public delegate string[] SendReceive(string mnemonic, string[] arguments);
		/// <summary>
		/// Handed in by the caller and kept as is. The single-argument constructor leaves it null.
		/// </summary>
		public ResponseFlags Flag;
		#region Functional
		/// <summary>
		/// The type comes from the namespace MOde, capitalised as it stands. Like every property
		/// here, it can only be assigned in a constructor of this class; being virtual, a derived
		/// class can override the getter, but the backing value is still filled by the constructor
		/// below.
		/// </summary>
		public virtual ModeClass Mode { get; }
		public virtual JoystickModeClass JoystickMode { get; }
		public virtual UseExternalEnableClass UseExternalEnable { get; }
		public virtual SensorSelectClass SensorSelect { get; }
		/// <summary>
		/// The namespace-qualified type names the same MotorTemperatureClass that the constructor
		/// creates unqualified through its using directive.
		/// </summary>
		public virtual MotorTemperature.MotorTemperatureClass MotorTemperature { get; }
		/// <summary>
		/// RunCurrent and HoldCurrent are also written with namespaces that share the property
		/// names, and the constructor uses the same qualified form for them.
		/// </summary>
		public virtual RunCurrent.RunCurrentClass RunCurrent { get; }
		public virtual HoldCurrent.HoldCurrentClass HoldCurrent { get; }
		public virtual PowerdownDelayClass PowerdownDelay { get; }
		public virtual CurrentReductionDelay.CurrentReductionDelayClass CurrentReductionDelay { get; }
		/// <summary>
		/// The property is Freewheel, its namespace FreeWheel and its class FreewheelClass; all
		/// three spellings refer to this one member.
		/// </summary>
		public virtual FreeWheel.FreewheelClass Freewheel { get; }
		public virtual ResolutionClass Resolution { get; }
		public virtual BakeTemperatureClass BakeTemperature { get; }
		#endregion

		#region Limit Switch Configuration
		/// <summary>
		/// The combined enable and the per-side enables are separate objects with their own
		/// callbacks, and nothing in this class links their values.
		/// </summary>
		public virtual LimitsEnableClass LimitsEnable { get; }
		public virtual LimitPositiveEnableClass LimitPositiveEnable { get; }
		public virtual LimitNegativeEnableClass LimitNegativeEnable { get; }
		/// <summary>
		/// This is declared with the other limit settings but is assigned at the very end of the
		/// constructor.
		/// </summary>
		public virtual LimitsPolarityClass LimitsPolarity { get; }
		public virtual LimitPositivePolarityClass LimitPositivePolarity { get; }
		public virtual LimitNegativePolarityClass LimitNegativePolarity { get; }
		public virtual LimitsStopModeClass LimitsStopMode { get; }

		#endregion

		#region RampAX
		public virtual AccelerationClass Acceleration { get; }

		public virtual DecelerationClass Deceleration { get; }

		public virtual StartFrequencyClass StartFrequency { get; }

    public virtual StopFrequencyClass StopFrequency { get; }

    public virtual StepFrequencyClass StepFrequency { get; }

    /// <summary>
    /// These members are built exactly like the writable settings; this class gives them no
    /// read-only handling.
    /// </summary>
    public virtual ActualStepFrequencyClass ActualStepFrequency { get; }

    public virtual ActualPositionClass ActualPosition { get; }
    #endregion

    #region StepDirection
    public virtual StepEdgeClass StepEdge { get; }

    #endregion

    #region StepInterpolation
    public virtual StepInterpolationClass StepInterpolation { get; }
    #endregion

    #region Non-Volatile Memory Management
    /// <summary>
    /// Load and Store are plain members like the rest; this class never calls them itself.
    /// </summary>
    public virtual LoadClass Load { get; }

    public virtual StoreClass Store { get; }
    #endregion

    #region Motion Stopping and Error Recovery
    public virtual StopClass Stop { get; }

    public virtual MicrostepTransitionClass MicrostepTransition { get; }

    public virtual ClearClass Clear { get; }
    #endregion

    #region Serial Interface Configuration
    public virtual SerialClass Serial { get; }
    #endregion
    #region Zero Wait Mode
    public virtual ZerowaitTimeClass ZerowaitTime { get; }
    #endregion
    /// <summary>
    /// JoystickAutoSelect and Identify sit outside any region but are built like every other
    /// member.
    /// </summary>
    public virtual JoystickAutoSelectClass JoystickAutoSelect { get; }
    public virtual IdentifyClass Identify { get; }
    #region Move
    public virtual MoveAbsoluteClass MoveAbsolute { get; }
		public virtual MoveRelativeClass MoveRelative { get; }

		public virtual MoveVelocityClass MoveVelocity { get; }
		#endregion

		/// <summary>
		/// EmergencyStop, QuickStop and Stop are three independent objects, each with its own
		/// callback to the same delegate.
		/// </summary>
		public virtual EmergencyStopClass EmergencyStop { get; }

		public virtual AccelerationCurrentClass AccelerationCurrent { get; }

		public virtual RelativePositionClass RelativePosition { get; }

		#region Baking
		public virtual StartBakeClass StartBake { get; }
		#endregion
		#region Homing
		public virtual StartHomeClass StartHome { get; }
		#endregion

		public virtual QuickStopClass QuickStop { get; }

		#region Reset
		public virtual FactoryResetClass FactoryReset { get; }
		#endregion

		#region Information
		/// <summary>
		/// This is the last member the constructor creates.
		/// </summary>
		public virtual FirmwareVersionClass FirmwareVersion { get; }

		#endregion
		/// <summary>
		/// Every member object is created here, so a property added to this class stays null until
		/// it gets a line here too. Each object is passed the Invoke of the same delegate, so a
		/// null sendReceiveMethod throws NullReferenceException at the first of these lines. The
		/// order of these lines has no effect except in that case.
		/// </summary>
		public OpParamsClass(SendReceive sendReceiveMethod, bool emulate, ResponseFlags flag)
    {
			// Flag is assigned before any member is built, so a member constructor that reads it
			// through its owner sees the value passed in. Members get this instance, not the flag
			// itself, and since Flag is a public field it can be replaced later.
			Flag = flag;
			// Every member receives this instance before the constructor has finished, so a member
			// constructor that read another property of its owner would find null for any member
			// not yet created. Passing Invoke as a method group converts it to whatever compatible
			// delegate type the member's parameter declares, still bound to sendReceiveMethod.
			Mode = new ModeClass(this, sendReceiveMethod.Invoke, emulate);
			JoystickMode = new JoystickModeClass(this, sendReceiveMethod.Invoke, emulate);
			UseExternalEnable = new UseExternalEnableClass(this, sendReceiveMethod.Invoke, emulate);
			SensorSelect = new SensorSelectClass(this, sendReceiveMethod.Invoke, emulate);
			// The unqualified name resolves through the using directive to the same type the
			// property declares.
			MotorTemperature = new MotorTemperatureClass(this, sendReceiveMethod.Invoke, emulate);
      // emulate is not stored on this class. Each member keeps the value it was given, so all
      // share the one value fixed at construction.
      RunCurrent = new RunCurrent.RunCurrentClass(this, sendReceiveMethod.Invoke, emulate);
			HoldCurrent = new HoldCurrent.HoldCurrentClass(this, sendReceiveMethod.Invoke, emulate);
			PowerdownDelay = new PowerdownDelayClass(this, sendReceiveMethod.Invoke, emulate);
			CurrentReductionDelay = new CurrentReductionDelay.CurrentReductionDelayClass(this, sendReceiveMethod.Invoke, emulate);
			Freewheel = new FreeWheel.FreewheelClass(this, sendReceiveMethod.Invoke, emulate);
			Resolution = new ResolutionClass(this, sendReceiveMethod.Invoke, emulate);
			BakeTemperature = new BakeTemperatureClass(this, sendReceiveMethod.Invoke, emulate);
			LimitsEnable = new LimitsEnableClass(this, sendReceiveMethod.Invoke, emulate);
      LimitPositiveEnable = new LimitPositiveEnableClass(this, sendReceiveMethod.Invoke, emulate);
      LimitNegativeEnable = new LimitNegativeEnableClass(this, sendReceiveMethod.Invoke, emulate);
			// LimitsPolarity is left out of this run of limit settings here.
			LimitPositivePolarity = new LimitPositivePolarityClass(this, sendReceiveMethod.Invoke, emulate);
			LimitNegativePolarity = new LimitNegativePolarityClass(this, sendReceiveMethod.Invoke, emulate);
			LimitsStopMode = new LimitsStopModeClass(this, sendReceiveMethod.Invoke, emulate);
			Acceleration = new AccelerationClass(this, sendReceiveMethod.Invoke, emulate);
			Deceleration = new DecelerationClass(this, sendReceiveMethod.Invoke, emulate);
			StartFrequency = new StartFrequencyClass(this, sendReceiveMethod.Invoke, emulate);
			StopFrequency = new StopFrequencyClass(this, sendReceiveMethod.Invoke, emulate);
			StepFrequency = new StepFrequencyClass(this, sendReceiveMethod.Invoke, emulate);
			ActualStepFrequency = new ActualStepFrequencyClass(this, sendReceiveMethod.Invoke, emulate);
			ActualPosition = new ActualPositionClass(this, sendReceiveMethod.Invoke, emulate);
			StepEdge = new StepEdgeClass(this, sendReceiveMethod.Invoke, emulate);
			StepInterpolation = new StepInterpolationClass(this, sendReceiveMethod.Invoke, emulate);
			Load = new LoadClass(this, sendReceiveMethod.Invoke, emulate);
			Store = new StoreClass(this, sendReceiveMethod.Invoke, emulate);
			Stop = new StopClass(this, sendReceiveMethod.Invoke, emulate);
			MicrostepTransition = new MicrostepTransitionClass(this, sendReceiveMethod.Invoke, emulate);
			Clear = new ClearClass(this, sendReceiveMethod.Invoke, emulate);
			Serial = new SerialClass(this, sendReceiveMethod.Invoke, emulate);
      ZerowaitTime = new ZerowaitTimeClass(this, sendReceiveMethod.Invoke, emulate);
      JoystickAutoSelect = new JoystickAutoSelectClass(this, sendReceiveMethod.Invoke, emulate);
      Identify = new IdentifyClass(this, sendReceiveMethod.Invoke, emulate);
			MoveAbsolute = new MoveAbsoluteClass(this, sendReceiveMethod.Invoke, emulate);
			MoveRelative = new MoveRelativeClass(this, sendReceiveMethod.Invoke, emulate);
			MoveVelocity = new MoveVelocityClass(this, sendReceiveMethod.Invoke, emulate);
			EmergencyStop = new EmergencyStopClass(this, sendReceiveMethod.Invoke, emulate);
			AccelerationCurrent = new AccelerationCurrentClass(this, sendReceiveMethod.Invoke, emulate);
			RelativePosition = new RelativePositionClass(this, sendReceiveMethod.Invoke, emulate);
			StartBake = new StartBakeClass(this, sendReceiveMethod.Invoke, emulate);
			StartHome = new StartHomeClass(this, sendReceiveMethod.Invoke, emulate);
			QuickStop = new QuickStopClass(this, sendReceiveMethod.Invoke, emulate);
			// Every member created up to here has the same shape: owner, callback and emulate
			// flag.
			FactoryReset = new FactoryResetClass(this, sendReceiveMethod.Invoke, emulate);
			// LimitsPolarity is created late, away from the other limit settings. Nothing depends
			// on that order.
			LimitsPolarity = new LimitsPolarityClass(this, sendReceiveMethod.Invoke, emulate);
			// When this line finishes, every property is non-null.
			FirmwareVersion = new FirmwareVersionClass(this, sendReceiveMethod.Invoke, emulate);
    }

    /// <summary>
    /// Drives real hardware with emulation off and a null Flag.
    /// </summary>
    public OpParamsClass(SendReceive sendReceiveMethod) : this(sendReceiveMethod, false, null)
    {

		}
	}
}
