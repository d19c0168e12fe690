/*
 * Holds the configuration and live state of one serial-connected motor controller and mirrors each
 * property change to the device through smd3API. Property setters clamp or reject the value, store
 * it in a backing field and enqueue a delegate on the ConcurrentQueue q. Bgw_DoWork runs those
 * delegates on a BackgroundWorker, one per pass, peeking first and dequeuing only after success.
 * While connected, the same loop queues temperature, velocity and position reads on timers. While
 * disconnected, it steps the DeviceConnection state machine to reconnect, compare serial numbers
 * and push or adopt settings, and changes are broadcast through ModelUpdated.
 */
using Valberio.Equipment.SMD3_1;
using Valberio.Utility.Time;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.IO.Ports;
using System.IO;
using System.Linq;
using System.Collections.Concurrent;

namespace SMD3_Software
{
	/// <summary>
	/// Because the mode, resolution, profile and current properties are marked XmlIgnore while
	/// their underscore fields are public, XmlSerializer stores those settings through the fields
	/// without running any setter. Properties without XmlIgnore, such as zerowaitTime, freewheel or
	/// the limit settings, are restored through their setters, which enqueue device commands on q.
	/// The parameterless constructor that XmlSerializer needs does not start the worker, so those
	/// commands wait until BgwStart runs.
	/// </summary>
	public class SMD3model
	{
		/// <summary>
		/// Set only by the name-only constructor. When true, Connect calls smd3API.Connect() with
		/// no port and returns true without pinging or checking the serial number.
		/// </summary>
		public bool dummySMD3;
		/// <summary>
		/// Scratch value overwritten on every read of microstepTransition_UpperThreshold; it
		/// carries nothing between calls.
		/// </summary>
		double tmp;

		/// <summary>
		/// States walked by the reconnect branch of Bgw_DoWork while smd3Connected is false.
		/// Connect_Device opens the port, and Read_Serial classifies the device as New_Device,
		/// Project_Device or Wrong_Device. Project_Device then moves on to Project_Device_FullySync
		/// or Project_Device_OutOfSync, whose handlers set smd3Connected to true.
		/// </summary>
		public enum DeviceConnection { Connect_Device, Read_Serial, New_Device, Project_Device, Wrong_Device, Project_Device_OutOfSync, Project_Device_FullySync };

		/// <summary>
		/// Not serialized, so a deserialized model starts at Connect_Device, the enum's first
		/// member and therefore its default value.
		/// </summary>
		[XmlIgnore]
		public DeviceConnection DeviceConnection_state;

		/// <summary>
		/// Persisted window flags; the loaded counterparts marked XmlIgnore exist only at run time.
		/// </summary>
		public bool StatusFormActive;
		[XmlIgnore]
		public bool statusFormLoaded;

		public bool ControllerFormActive;
		[XmlIgnore]
		public bool controllerFormLoad;

		[XmlIgnore]
		public ViewStatus viewStatus;

		[XmlIgnore]
		public ViewMotorMotion viewMotorMotion;
		/// <summary>
		/// Saved window positions for the two views, persisted even though the view objects
		/// themselves are not.
		/// </summary>
		public int viewStatus_x;
		public int viewStatus_y;
		public int viewMotormotion_x;
		public int viewMotormotion_y;

		/// <summary>
		/// Every device command and query goes through this object. Queued delegates call it from
		/// the worker thread, while ReadSMD3, ReadSerial_Noqueue and the step-frequency query in
		/// SyncPartialSoftwareToSMD3 call it on whichever thread invokes them.
		/// </summary>
		SMD3 smd3API;
		/// <summary>
		/// Upper bound in amps for run, hold and acceleration current; the setters clamp to it
		/// rather than reject.
		/// </summary>
		private const double MaxCurrent = 1.044;
		/// <summary>
		/// Clock value used by the start and stop frequency caps and by
		/// microstepTransition_UpperThreshold. For example, the cap Fclk / 64 / 2 / r gives
		/// 12000000 / 64 / 2 / 32 = 2929.6875 for an integer resolution value r of 32.
		/// </summary>
		private const double Fclk = 12000000;

		/// <summary>
		/// BusyForNextScriptingInstruction sets this to true at once. It returns to false only when
		/// the delegate queued by ReadyForNextScriptingInstruction runs, which happens after every
		/// action queued before it has run, so a script can poll it to wait for its earlier
		/// commands.
		/// </summary>
		bool scriptingInstructionInQueue;
		[XmlIgnore, Browsable(false)]
		public bool ScriptingInstructionInQueue
		{
			get { return scriptingInstructionInQueue; }
			set { scriptingInstructionInQueue = value; }
		}


		/// <summary>
		/// While true, Bgw_DoWork skips its whole pass except the 1 ms sleep, so no polling, queued
		/// action or reconnect step runs.
		/// </summary>
		public bool bgwPause;
		/// <summary>
		/// Written only by the SerialNumber setter: true when an assignment changed the serial
		/// number, false when it matched.
		/// </summary>
		public bool newDevice;
		/// <summary>
		/// Backing field for smd3Connected; Bgw_DoWork uses it to choose between the polling branch
		/// and the reconnect state machine.
		/// </summary>
		bool _smd3Connected;
		[Browsable(false)]
		[XmlIgnore]
		public bool smd3Connected
		{
			get { return _smd3Connected; }
			set
			{
				// Only a real change has effects. This lets the reconnect states assign false
				// while it is already false without resetting DeviceConnection_state, which would
				// otherwise send every state back to Connect_Device.
				if (value != _smd3Connected)
				{
					_smd3Connected = value;
					// Dropping the connection restarts the reconnect sequence from the
					// port-opening step.
					if (!_smd3Connected)
						DeviceConnection_state = DeviceConnection.Connect_Device;
					// Raised with null event arguments; when the change comes from Bgw_DoWork,
					// subscribers are called on the worker thread.
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		#region Connect

		#region comPort
		/// <summary>
		/// Serialized port name. ChangePort overwrites it when a scan finds the saved serial number
		/// on another port, so later Connect attempts use the new port.
		/// </summary>
		string _comPort;
		[Browsable(false)]
		[DisplayName("COM Port"), Category("Connection"), Description("Serial port name")]
		[TypeConverter(typeof(StringPortListConverter))]
		public string comPort
		{
			get { return _comPort; }
			set { if (value != _comPort) _comPort = value; }
		}
		#endregion comPort

		#region baudrate
		/// <summary>
		/// Baud rate used by Connect; ChangePort probes candidate ports at 115200 regardless of
		/// this value.
		/// </summary>
		int _baudrate;
		[Browsable(false)]
		[DisplayName("Baudrate"), Category("Connection"), Description("Serial port baudrate. [115200]")]
		[TypeConverter(typeof(IntBaudListConverter))]
		public int baudrate
		{
			get { return _baudrate; }
			set { if (value != _baudrate) _baudrate = value; }
		}
		#endregion

		#endregion Connect

		#region Serial number
		/// <summary>
		/// A null serial number means the model has no device yet: Connect then accepts whatever
		/// answers the ping, and Read_Serial routes to New_Device. ReadSMD3 writes this field
		/// directly, so adopting a device's serial there leaves newDevice unchanged.
		/// </summary>
		string _SerialNumber;
		[DisplayName("\t\t\t\t\tSerial Number"), Category("\t\t\t\t\tGeneral"), Description("Product serial number."), ReadOnly(true)]
		public string SerialNumber
		{
			get { return _SerialNumber; }
			set
			{
				if (value != _SerialNumber)
				{
					_SerialNumber = value;
					newDevice = true;
				}
				else
					newDevice = false;
			}
		}
		#endregion Serial number

		#region Firmware version
		/// <summary>
		/// The setter stores without raising ModelUpdated or sending anything; the Read_Serial
		/// state fills it from the device.
		/// </summary>
		double _FirmwareVersion;
		[DisplayName("\t\t\t\tFirmware version"), Category("\t\t\t\t\tGeneral"), Description("Device firmware version."), ReadOnly(true)]
		public double FirmwareVerion
		{
			get { return _FirmwareVersion; }
			set { _FirmwareVersion = value; }
		}
		#endregion

		#region nameSMD3
		string _nameSMD3;
		[DisplayName("\t\t\t\tDevice Name"), Category("\t\t\t\t\tGeneral"), Description("Provide a custom device name to aid in identification. The name will appear in the system tree.")]
		public string nameSMD3
		{
			get
			{
				return _nameSMD3;
			}
			set
			{
				_nameSMD3 = value;
			}
		}
		#endregion

		#region mode
		/// <summary>
		/// Public and serialized, unlike the mode property. ReadSMD3, the joystick-connect handler
		/// and the Project_Device state write it directly, so those updates send no command back to
		/// the device.
		/// </summary>
		public Valberio.Equipment.SMD3_1.Mode _mode;
		[DisplayName("\t\t\tOperation mode"), Category("\t\t\t\t\tGeneral"), Description("Use 'USB Remote control' mode for full control of all functions from your PC.\r\n" +
			"[USB Remote Control]")]
		[TypeConverter(typeof(EnumConvMode))]
		[XmlIgnore]
		public Valberio.Equipment.SMD3_1.Mode mode
		{
			get { return _mode; }
			// Accepted only while the motor is in standby; otherwise a warning box is shown and
			// nothing changes.
			set
			{
				if (standbyStatusFlag == true)
				{
					if (value != Mode.StepDir)
					{
						//Only disable when going out of STEP_AND_DIRECTION
						if (_mode == Mode.StepDir)
						{
							// This check reads _mode before it is overwritten below. The field is
							// set directly because the stepEdge setter refuses changes outside
							// StepDir mode, and the Rising edge command is queued ahead of the
							// mode command.
							_stepEdge = Edge.Rising;
							q.Enqueue(delegate ()
							{
								smd3API.OperationParameters.StepEdge.Command(Edge.Rising);
							});
						}
					}
					// StepDirTrigg also switches the local motion type to Velocity.
					if (value == Mode.StepDirTrigg)
						motion = MotionType.Velocity;

					_mode = value;
					// Like the other queued setters, the delegate reads the field when it runs
					// rather than capturing the value, so two quick assignments send the latest
					// value twice.
					q.Enqueue(delegate ()
					{
						smd3API.OperationParameters.Mode.Command(_mode);
					});
				}
				else
					StopMotorFirstWarning("Mode");
			}
		}
		/// <summary>
		/// Shows a modal warning using the device name as caption; callers return without changing
		/// the value.
		/// </summary>
		void StopMotorFirstWarning(string message)
		{
			MessageBox.Show("Stop motor first!\r\n\r\n" + message + " can only be changed when the motor is at standstill.", nameSMD3, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
		#endregion mode

		#region joystickMode
		public Valberio.Equipment.SMD3_1.Jsmode _joystickMode;
		[DisplayName("\t\tJoystick operation"), Category("\t\t\t\t\tGeneral"),
			Description("Single step - Pressing briefly on a button results in a single step for each press. Pressing the button for >= 0.5 s results in acceleration to the defined step frequency. Releasing the button results in deceleration to the stop frequency.\r\n\r\n" +
						"Continuous - Single press of a step button will start the motor moving, a subsequent press of the same button will stop the motion.\r\n" +
						"[Single step]")]
		[TypeConverter(typeof(EnumConvMode))]
		[XmlIgnore]
		public Valberio.Equipment.SMD3_1.Jsmode joystickMode
		{
			get { return _joystickMode; }
			// Standby-only like mode; the delegate sends whatever _joystickMode holds when it
			// runs.
			set
			{
				if (standbyStatusFlag == true)
				{
					_joystickMode = value;
					q.Enqueue(delegate ()
					{
						smd3API.OperationParameters.JoystickMode.Command(_joystickMode);
					});
				}
				else
					StopMotorFirstWarning("Joystick mode");
			}
		}
		#endregion joystickMode

		#region joystickAutoSelect
		bool _joystickAutoSelect;
		[DisplayName("\tAuto Joystick mode"), Category("\t\t\t\t\tGeneral"), Description("Mode switches automatically to Joystick mode when the Joystick is connected. Motor must be in standby for this to work.\r\n" +
			"[Disabled]")]
		public bool joystickAutoSelect
		{
			get { return _joystickAutoSelect; }
			set
			{
				// Only a changed value is stored and queued.
				if (value != _joystickAutoSelect)
				{
					_joystickAutoSelect = value;
					q.Enqueue(delegate ()
					{
						smd3API.OperationParameters.JoystickAutoSelect.Command(_joystickAutoSelect);
					});
				}
			}
		}
		#endregion

		#region useExternalEnable
		bool _useExternalEnable;
		[DisplayName("External enable"), Category("\t\t\t\t\tGeneral"),
			Description("Enable this option to require an external signal to enable/disable the driver.\r\n\r\n" +
						"The signal must be provided on the 'EN' input of the I/O connector before the motor driver is enabled. This setting applies to all operating modes, " +
						"and may be used to prevent unintentional motor movement.\r\n" +
						"[Disabled]")]
		public bool useExternalEnable
		{
			get { return _useExternalEnable; }
			set
			{
				// No change check: every assignment, including the re-send during sync, queues a
				// command.
				_useExternalEnable = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.UseExternalEnable.Command(_useExternalEnable);
				});
			}
		}
		#endregion

		#region motion
		/// <summary>
		/// motion, velocity and position only store a choice for the views; none of their setters
		/// talks to the device.
		/// </summary>
		MotionType _motion;
		public enum MotionType { Positioning, Velocity, None };
		[Browsable(false)]
		public MotionType motion
		{
			get { return _motion; }
			set
			{
				if (value != _motion)
					_motion = value;
			}
		}
		#endregion motion

		#region velocity
		VelocityType _velocity;
		public enum VelocityType { ClockWise, CounterClockWise, None };
		[Browsable(false)]
		public VelocityType velocity
		{
			get { return _velocity; }
			set
			{
				if (value != _velocity)
					_velocity = value;
			}
		}

		#endregion velocity

		#region position
		PositionType _position;
		public enum PositionType { Absolute, Relative, None };
		[Browsable(false)]
		public PositionType position
		{
			get { return _position; }
			set
			{
				if (value != _position)
					_position = value;
			}
		}
		#endregion position

		/// <summary>
		/// Modal warning for rejected profile values; the caller returns and the stored value stays
		/// as it was.
		/// </summary>
		void ProfileWarning(string message)
		{
			MessageBox.Show("Invalid value!\r\n\r\n" + message + ".", nameSMD3, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		#region startFrequency
		/// <summary>
		/// Two-element pair. Index 0 holds the value passed to the device, or the out value of
		/// Query. Index 1 is the value returned by Query or CommandQuery and is what the getter
		/// shows. The whole array is replaced after each device round trip, and the getter throws
		/// until ReadSMD3, funcResolution or deserialization has filled it.
		/// </summary>
		public double[] _startFrequency;
		[DisplayName("\t\t\t\tStart frequency [Hz]"), Category("\t\t\tProfile"), Description("Set the starting stepping frequency. Start frequency must be less than or equal to stop frequency; the software will adjust the other value if required to maintain this relationship.\r\n\r\n" +
			"The precision, minimum and maximum value are affected by the chosen microstep resolution.\r\n" +
			"[0]")]
		[XmlIgnore]
		public double startFrequency
		{
			get { return (_startFrequency[1]); }
			set
			{
				// Checks compare against index 0 of the other frequencies, the last requested
				// values rather than the displayed ones. A start frequency above the step
				// frequency is rejected outright rather than clamped.
				if (value > _stepFrequency[0])
				{
					ProfileWarning("Start frequency must be less than or equal to Step frequency");
					return;
				}
				// Raises the stop frequency to match through its setter, so that command is queued
				// before this one; for example, start 50 with stop 10 first sets stop to 50.
				if (value > _stopFrequency[0])
				{
					stopFrequency = value;
				}
				// Values below vstart_min are clamped up to it; otherwise the value is capped from
				// above. Resolution value 129 uses the fixed vtarget_max of 15000, and any other
				// uses Fclk / 64 / 2 divided by the resolution's integer value, e.g. 93750 / 32 =
				// 2929.6875.
				if (value < vstart_min)
					value = vstart_min;
				else
				{
					if (_resolution == (Res)129)
					{
						if (value > vtarget_max)
							value = vtarget_max;
					}
					else
					{
						if (value > ((Fclk / 64) / 2.0) / ((int)_resolution))
							value = ((Fclk / 64) / 2.0) / ((int)_resolution);
					}
				}
				_startFrequency[0] = value;
				// The CommandQuery result replaces the pair, so afterwards index 1 shows the value
				// the device reports, and ModelUpdated refreshes the views from the worker thread.
				q.Enqueue(delegate ()
				{
					_startFrequency = smd3API.OperationParameters.StartFrequency.CommandQuery(_startFrequency[0]);
					ModelUpdated?.Invoke(this, null);
				});
				// With the ProfileMirror setting on, stop frequency follows start. By now
				// _startFrequency[0] already holds the new value, so the stop setter's lower-start
				// check does not call back into this setter.
				if (Properties.Settings.Default.ProfileMirror == true)
					stopFrequency = value;

			}
		}
		#endregion startFrequency

		#region acceleration
		public double[] _acceleration;
		[DisplayName("\t\t\tAcceleration [Hz/s]"), Category("\t\t\tProfile"), Description("Set the motor acceleration. The motor accelerates at this rate until it reaches the step frequency. To enter this value in seconds, click the ellipsis button.\r\n\r\n" +
			"The precision, minimum and maximum value are affected by the chosen microstep resolution.\r\n" +
			"[100]")]
		[XmlIgnore]
		[Editor(typeof(VelocityEditor), typeof(UITypeEditor))]
		public double acceleration
		{
			get { return (_acceleration[1]); }
			set
			{
				// With ProfileMirror on, deceleration receives the raw value before clamping; its
				// setter applies the same clamp.
				if (Properties.Settings.Default.ProfileMirror == true)
					deceleration = value;
				// The lower bound is amax_min = 0.1. The upper bound 1 / ((0.05 / r) / 65534)
				// equals 65534 * r / 0.05, e.g. 41,941,760 for an integer resolution value r of
				// 32.
				if (value < amax_min)
					value = amax_min;
				else
				{
					if (value > (1 / ((0.0500 / (int)_resolution) / 65534)))
						value = (1 / ((0.0500 / (int)_resolution) / 65534));
				}
				_acceleration[0] = value;
				q.Enqueue(delegate ()
				{
					_acceleration = smd3API.OperationParameters.Acceleration.CommandQuery(_acceleration[0]);
					ModelUpdated?.Invoke(this, null);
				});
			}
		}
		#endregion acceleration

		#region stepFrequency
		public double[] _stepFrequency;
		[DisplayName("\t\tStep frequency [Hz]"), Category("\t\t\tProfile"), Description("Set target stepping frequency.\r\n" +
			"[1000]")]
		[XmlIgnore]
		public double stepFrequency
		{
			get { return (_stepFrequency[1]); }
			set
			{
				// Step frequency must not fall below the requested start or stop frequency. Such a
				// value is rejected, not clamped, and no other frequency is moved.
				if (value < _startFrequency[0] || value < _stopFrequency[0])
				{
					ProfileWarning("Step frequency must be higher than or equal to Start frequency and Stop frequency");
					return;
				}
				// Clamped to 1..15000 independent of resolution, e.g. 20000 becomes 15000.
				if (value < vtarget_min)
					value = vtarget_min;
				else if (value > vtarget_max)
					value = vtarget_max;
				_stepFrequency[0] = value;
				q.Enqueue(delegate ()
				{
					_stepFrequency = smd3API.OperationParameters.StepFrequency.CommandQuery(_stepFrequency[0]);
					ModelUpdated?.Invoke(this, null);
				});
			}
		}
		#endregion stepFrequency

		#region deceleration
		/// <summary>
		/// Marked read-only in the grid, so it changes through the acceleration mirror, the sync
		/// methods, funcResolution, ReadSMD3 or code. Its clamp matches the one in acceleration.
		/// </summary>
		public double[] _deceleration;
		[DisplayName("\tDeceleration [Hz/s]"), Category("\t\t\tProfile"), Description("Set the motor deceleration. The motor decelerates until it reaches the stop frequency. To enter this value in seconds, click the ellipsis button.\r\n\r\n" +
			"The precision, minimum and maximum value are affected by the chosen microstep resolution.\r\n" +
			"[100]")]
		[XmlIgnore]
		[ReadOnly(true)]
		[Editor(typeof(VelocityEditor), typeof(UITypeEditor))]
		public double deceleration
		{
			get { return (_deceleration[1]); }
			set
			{
				if (value < amax_min)
					value = amax_min;
				else
				{
					if (value > (1 / ((0.0500 / (int)_resolution) / 65534)))
						value = (1 / ((0.0500 / (int)_resolution) / 65534));
				}
				_deceleration[0] = value;
				q.Enqueue(delegate ()
				{
					_deceleration = smd3API.OperationParameters.Deceleration.CommandQuery(_deceleration[0]);
					ModelUpdated?.Invoke(this, null);
				});
			}
		}
		#endregion deceleration

		#region stopFrequency
		public double[] _stopFrequency;
		[DisplayName("Stop frequency [Hz]"), Category("\t\t\tProfile"), Description("Set the stopping step frequency. Stop frequency must be greater than or equal to start frequency; the software will adjust the other value if required to maintain this relationship.\r\n\r\n" +
			"The precision, minimum and maximum value are affected by the chosen microstep resolution.\r\n" +
			"[10]")]
		[XmlIgnore]
		[ReadOnly(true)]
		public double stopFrequency
		{
			get { return (_stopFrequency[1]); }
			set
			{
				// Rejected, not clamped, when above the requested step frequency.
				if (value > _stepFrequency[0])
				{
					ProfileWarning("Stop frequency must be less than or equal to Step frequency");
					return;
				}
				// Pulls the start frequency down through its setter first; for example, stop 5
				// with start 20 queues start = 5 before this command.
				if (value < _startFrequency[0])
				{
					startFrequency = value;
				}
				// The lower bound here is vtarget_min (1), so a stop frequency of 0 becomes 1
				// while start may be 0. The upper cap follows the same resolution rule as
				// startFrequency.
				if (value < vtarget_min)
					value = vtarget_min;
				else
				{
					if (_resolution == (Res)129)
					{
						if (value > vtarget_max)
							value = vtarget_max;
					}
					else
					{
						if (value >= ((Fclk / 64) / 2.0) / ((int)_resolution))
							value = ((Fclk / 64) / 2.0) / ((int)_resolution);
					}
				}
				_stopFrequency[0] = value;
				q.Enqueue(delegate ()
				{
					_stopFrequency = smd3API.OperationParameters.StopFrequency.CommandQuery(_stopFrequency[0]);
					ModelUpdated?.Invoke(this, null);
				});
			}
		}
		#endregion stopFrequency

		#region actualStepFrequency
		double _actualStepFrequency;
		[Browsable(false)]
		[XmlIgnore]
		public double actualStepFrequency
		{
			// Rounded to two decimals on read; the ReadVelocity delegate writes the raw value.
			get { return System.Math.Round(_actualStepFrequency, 2); }
			set
			{
				if (value != _actualStepFrequency)
					_actualStepFrequency = value;
			}
		}
		#endregion actualStepFrequency

		#region actualPosition
		/// <summary>
		/// Write path to the device's absolute position counter; the displayed position comes from
		/// actualPosition_R instead.
		/// </summary>
		int _actualPosition_W;
		[Browsable(false)]
		[XmlIgnore]
		public int actualPosition_W
		{
			get { return _actualPosition_W; }
			set
			{
				// Accepts -8388608 through 8388607 inclusive; anything else shows a range message
				// and queues nothing.
				if (value >= ptarget256_min && value <= ptarget256_max)
				{
					_actualPosition_W = value;
					q.Enqueue(delegate ()
					{
						smd3API.OperationParameters.ActualPosition.Command(_actualPosition_W);
					});
				}
				else
					MessageBox.Show("Enter a value between " + ptarget256_min.ToString() + " and " + ptarget256_max.ToString(), nameSMD3 + ": Value out of range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		double _actualPosition_R;
		[Browsable(false)]
		[XmlIgnore]
		public double actualPosition_R
		{
			// Formats to three decimals and parses back, e.g. 12.34567 reads as 12.346. Both steps
			// use the current culture, so the round trip stays consistent.
			get { return (Convert.ToDouble((_actualPosition_R.ToString("F3")))); }
			set { _actualPosition_R = value; }
		}

		#endregion actualPosition

		#region relativePosition
		/// <summary>
		/// Same range rule as actualPosition_W, writing the relative counter instead.
		/// </summary>
		int _relativePosition_W;
		[Browsable(false)]
		[XmlIgnore]
		public int relativePosition_W
		{
			get { return _relativePosition_W; }
			set
			{
				if (value >= ptarget256_min && value <= ptarget256_max)
				{
					_relativePosition_W = value;
					q.Enqueue(delegate ()
					{
						smd3API.OperationParameters.RelativePosition.Command(_relativePosition_W);
					});
				}
				else
					MessageBox.Show("Enter a value between " + ptarget256_min.ToString() + " and " + ptarget256_max.ToString(), nameSMD3 + ": Value out of range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		double _relativePosition_R;
		[Browsable(false)]
		[XmlIgnore]
		public double relativePosition_R
		{
			get { return (Convert.ToDouble((_relativePosition_R.ToString("F3")))); }
			set { _relativePosition_R = value; }
		}
		#endregion relativePosition

		#region relative redirect
		/// <summary>
		/// relative and absolute only store a number for the views; nothing here sends them.
		/// </summary>
		int _relative;
		[Browsable(false)]
		public int relative
		{
			get { return _relative; }
			set
			{
				if (value != _relative)
					_relative = value;
			}
		}
		#endregion relative redirect

		#region absolute redirect
		int _absolute;
		[Browsable(false)]
		public int absolute
		{
			get { return _absolute; }
			set
			{
				if (value != _absolute)
					_absolute = value;
			}
		}
		#endregion absolute redirect

		#region zerowaitTime
		/// <summary>
		/// Public and not XmlIgnore'd, as is its property, so it is serialized. ReadSMD3 does not
		/// query it, so the model's value is what SyncPartialSoftwareToSMD3 sends.
		/// </summary>
		public double _zerowaitTime;
		[Category("\t\t\tProfile"),
		DisplayName("\t\t\t\t\t\tWait time [ms]"),
		Description("Set the waiting time after ramping down to zero velocity before next movement or direction inversion can start. Time range is about 0 to 2796 ms.\r\n\r\nThis setting avoids excess acceleration e.g. from stop frequency to start frequency.\r\n" +
			"[0]")]
		public double zerowaitTime
		{
			get { return _zerowaitTime; }
			set
			{
				// Clamped to 0..2796, e.g. 3000 becomes 2796; every assignment queues a command.
				if (value < tzerowait_min)
					value = tzerowait_min;
				else if (value > tzerowait_max)
					value = tzerowait_max;
				_zerowaitTime = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.ZerowaitTime.Command(_zerowaitTime);
				});
			}
		}
		#endregion zerowaitTime

		#region microstepTransition
		public double[] _microstepTransition;
		[Category("\t\t\tProfile"),
			DisplayName("\t\t\t\t\t\t\tFull step transition [Hz]"),
			Description("Set the full step/microstepping transition. When velocity falls below this threshold (approximately), the motor switches from full step to the selected microstep resolution. To view the thresholds in detail, click the ellipsis button.\r\n\r\n" +
						"The SMD3 determines the upper threshold automatically and applies hysteresis to avoid possible jitter between the two stepping modes. The upper threshold cannot be adjusted.\r\n" +
						"[500]"), Editor(typeof(FullStepThreshold), typeof(UITypeEditor))]
		[XmlIgnore]
		public double microstepTransition
		{
			get { return _microstepTransition[1]; }
			set
			{
				// Compared with index 0, so re-assigning the requested value queues nothing.
				if (value != _microstepTransition[0])
				{
					// Clamped to the range 1..Thighconv (46875).
					if (value > Thighconv)
						value = Thighconv;
					else if (value < thigh_min)
						value = thigh_min;
					
					_microstepTransition[0] = value;
					q.Enqueue(delegate ()
					{
						_microstepTransition = smd3API.OperationParameters.MicrostepTransition.CommandQuery(_microstepTransition[0]);
						ModelUpdated?.Invoke(this, null);
					});
				}
			}
		}

		[Browsable(false), Category("\t\t\tProfile"),
		DisplayName("Upper threshold [Hz]"),
		Description("")]
		[ReadOnly(true)]
		public double microstepTransition_UpperThreshold
		{
			get
			{
				// Derives the displayed threshold from the value shown by microstepTransition. For
				// 500: 12000000 / 500 / 256 = 93.75, truncated to 93; then 93 * 31 / 32 - 1 =
				// 89.09, floored to 89; then 12000000 / 89 / 256 = 526.685, formatted as 526.69.
				tmp = (int)(Fclk / _microstepTransition[1] / 256);
				tmp = Math.Floor(tmp * 31 / 32 - 1);
				tmp = Fclk / tmp / 256;
				return ((Convert.ToDouble(tmp.ToString("F2"))));

			}

		}

		#endregion microstepTransition

		#region runCurrent
		public double _runCurrent;
		[DisplayName("\t\t\t\t\t\tRun current [A]"), Category("\t\t\t\tMotor"),
		Description("Applies when the motor has reached the target step frequency. Specify a value in the range 0 to 1.044 Amps. Run current must be equal to or less than acceleration current.\r\n" +
			"[1.044]")]
		[XmlIgnore]
		public double runCurrent
		{
			get { return _runCurrent; }
			set
			{
				// Clamp order matters: the acceleration-current cap is tested first, then
				// MaxCurrent, then zero. With acceleration current 0.8, a request of 1.0 becomes
				// 0.8. A negative request becomes 0 as long as acceleration current is not
				// negative.
				if (value > accelerationCurrent)
					_runCurrent = accelerationCurrent;
				else if (value > MaxCurrent)
					_runCurrent = MaxCurrent;
				else if (value < 0)
					_runCurrent = 0;
				else _runCurrent = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.RunCurrent.Command(_runCurrent);
				});
			}
		}
		#endregion runCurrent

		#region holdCurrent
		public double _holdCurrent;
		[DisplayName("\t\t\t\t\tHold current [A]"), Category("\t\t\t\tMotor"),
			Description("Applies when the motor has stopped and is in standby. Specify a value in the range 0 to 1.044 Amps.\r\n" +
						"[0]")]
		[XmlIgnore]
		public double holdCurrent
		{
			get { return _holdCurrent; }
			set
			{
				// Clamped to 0..1.044 with no relation to the other currents.
				if (value > MaxCurrent)
					_holdCurrent = MaxCurrent;
				else if (value < 0)
					_holdCurrent = 0;
				else _holdCurrent = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.HoldCurrent.Command(_holdCurrent);
				});
			}
		}
		#endregion holdCurrent

		#region accelerationCurrent
		public double _accelerationCurrent;
		[DisplayName("\t\t\t\tAcceleration current [A]"), Category("\t\t\t\tMotor"),
			Description("Applies when the motor is accelerating or decelerating. Specify a value in the range 0 to 1.044 Amps. Acceleration current must be equal to or greater than run current.\r\n\r\n" +
						"Set a high acceleration current to overcome the inertia of a large load, and a lower run current to reduce temperature rise in the motor during run if the " +
						"load allows it. Acceleration current is automatically adjusted if required, such that it is not less than run current.\r\n" +
						" [1.044]")]
		[XmlIgnore]
		public double accelerationCurrent
		{
			get { return _accelerationCurrent; }
			set
			{
				// MaxCurrent is checked first, then runCurrent, so with run current 0.5 a request
				// of 0.3 becomes 0.5 and 2.0 becomes 1.044. SyncPartialSoftwareToSMD3 sets run
				// current first, so it is limited by the acceleration current the model already
				// holds.
				if (value > MaxCurrent)
					_accelerationCurrent = MaxCurrent;
				else if (value < runCurrent)
					_accelerationCurrent = runCurrent;
				else if (value < 0)
					_accelerationCurrent = 0;
				else _accelerationCurrent = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.AccelerationCurrent.Command(_accelerationCurrent);
				});
			}
		}
		#endregion accelerationCurrent

		#region currentReductionDelay
		public double _currentReductionDelay;
		[DisplayName("\t\t\tCurrent reduction delay [ms]"), Category("\t\t\t\tMotor"),
			Description("Set the delay per current reduction step that occurs when acceleration current is reduced to hold current. The value can range from 0 to 327 ms.\r\n" +
						"[0]")]
		[XmlIgnore]
		public double currentReductionDelay
		{
			get { return _currentReductionDelay; }
			set
			{
				// Clamped to 0..327 and sent on every assignment.
				if (value > iholddelay_max)
					_currentReductionDelay = iholddelay_max;
				else if (value < 0)
					_currentReductionDelay = 0;
				else _currentReductionDelay = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.CurrentReductionDelay.Command(_currentReductionDelay);
				});
			}
		}
		#endregion currentReductionDelay

		#region powerdownDelay
		public double _powerdownDelay;
		[DisplayName("\t\tPower down delay [ms]"), Category("\t\t\t\tMotor"),
			Description("Delay between motor coming to a standstill and starting to reduce motor current from acceleration current to hold current. The value can range from 0 to 5570 ms.\r\n" +
						"[0]")]
		[XmlIgnore]
		public double powerdownDelay
		{
			get { return _powerdownDelay; }
			set
			{
				// Clamped to 0..5570 and sent on every assignment.
				if (value > pddelay_max)
					_powerdownDelay = pddelay_max;
				else if (value < 0)
					_powerdownDelay = 0;
				else _powerdownDelay = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.PowerdownDelay.Command(_powerdownDelay);
				});
			}
		}
		#endregion powerdownDelay

		#region resolution
		/// <summary>
		/// Public and serialized; it starts at MicroStep256 until read from the device or
		/// deserialized. Its integer value is the divisor in the profile caps.
		/// </summary>
		public Res _resolution = Res.MicroStep256;
		[DisplayName("\t\t\t\t\t\t\tMicroStep resolution"), Category("\t\t\tProfile"),
		Description("Specify the microstep resolution that applies when the step frequency is below the full step transition point. See also full step transition setting.\r\n[32]")]
		[TypeConverter(typeof(EnumConvMode))]
		[XmlIgnore]
		public Res resolution
		{
			get { return _resolution; }
			set
			{
				if (standbyStatusFlag == true)
				{
					// Standby-only. funcResolution is queued so the device re-reports the profile
					// values that depend on resolution, while ModelUpdated fires now, before that
					// queued work runs.
					_resolution = value;
					q.Enqueue(funcResolution);
					ModelUpdated?.Invoke(this, null);
				}
				else
					StopMotorFirstWarning("Resolution");
			}
		}
		#endregion resolution

		#region motorTemperature
		/// <summary>
		/// Written by the ReadTemperature delegate on the worker thread.
		/// </summary>
		double _motorTemperature;
		[Browsable(false)]
		[XmlIgnore]
		public double motorTemperature
		{
			get { return _motorTemperature; }
			set
			{
				if (value != _motorTemperature)
					_motorTemperature = value;
			}
		}
		#endregion motorTemperature

		#region freewheel
		Freewheel _freewheel;
		[DisplayName("\tFreewheel"), Category("\t\t\t\tMotor"),
		Description("Choose behaviour when motor is at standstill.\r\n\r\n" +
					"Use 'Freewheel' for minimum holding torque, which allows the motor shaft to be moved freely, and 'Phases shorted' to achieve maximum holding torque with zero power applied " +
					"to the motor. Both these modes require 'Hold current' to be set to zero.\r\n\r\n" +
					"Use 'Normal' to achieve a holding torque proportional to the 'Hold current' value.\r\n" +
					"[Normal]")]
		[TypeConverter(typeof(EnumConvMode))]
		public Freewheel freewheel
		{
			get { return _freewheel; }
			set
			{
				// No change check; every assignment queues the command.
				_freewheel = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.Freewheel.Command(_freewheel);
				});
			}
		}
		#endregion freewheel

		#region sensorSelect
		Tsel _sensorSelect;
		[DisplayName("Temperature sensor"), Category("\t\t\t\tMotor"), Description("Motors are fitted with either a thermocouple or RTD temperature sensor. Select the option that matches the motor configuration.\r\n" +
		"[Thermocouple]")]
		[TypeConverter(typeof(EnumConvMode))]
		public Tsel sensorSelect
		{
			get { return _sensorSelect; }
			set
			{

				_sensorSelect = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.SensorSelect.Command(_sensorSelect);
				});

			}
		}
		#endregion

		#region bakeTemperature
		int _bakeTemperature;
		[DisplayName("Bake [°C]"), Category("Bake mode"),
		Description("Motor bake temperature setpoint when in bake mode. Newly installed motors will outgas due to water-vapour retention in the materials. The vapour will be released in normal usage over time, but the rate may be accelerated by using bake mode, which self-heats the motor without moving the output shaft.\r\n" +
			"[150]")]
		public int bakeTemperature
		{
			get { return _bakeTemperature; }
			set
			{
				// Accepts 0 through 200 inclusive; anything else shows a message and is neither
				// stored nor sent.
				if (value >= 0 && value <= 200)
				{
					_bakeTemperature = value;
					q.Enqueue(delegate ()
					{
						smd3API.OperationParameters.BakeTemperature.Command(_bakeTemperature);
					});
				}
				else
					MessageBox.Show("Enter a value between 0 and 200", "Value out of range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}
		#endregion bakeTemperature

		#region stepEdge
		Edge _stepEdge;
		[DisplayName("Edge"), Category("Step and direction"), Description("Defines which edge(s) of the step input cause a step.\r\n" +
			"[Rising]")]
		[TypeConverter(typeof(EnumConvMode))]
		public Edge stepEdge
		{
			get { return _stepEdge; }
			set
			{
				// Only a changed value is considered, and it is stored and sent only in StepDir
				// mode; otherwise a warning appears. Leaving StepDir mode resets this field
				// through the mode setter instead.
				if (value != _stepEdge)
				{
					if (mode == Mode.StepDir)
					{
						_stepEdge = value;
						q.Enqueue(delegate ()
						{
							smd3API.OperationParameters.StepEdge.Command(_stepEdge);
						});
					}
					else
					{
						MessageBox.Show("This option can only be changed when in 'Step and Direction' mode.", "Set mode to 'Step and Direction' first", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
		}
		#endregion stepEdge

		#region stepInterpolation
		bool _stepInterpolation;
		[DisplayName("Interpolation"), Category("Step and direction"), Description("When enabled, each commanded step is interpolated into 256 microsteps. This allows smooth motor movement without the penalty of needing to supply a high frequency step signal.\r\n" +
			"[False]")]
		public bool stepInterpolation
		{
			get { return _stepInterpolation; }
			set
			{
				if (value != _stepInterpolation)
				{
					_stepInterpolation = value;
					q.Enqueue(delegate ()
					{
						// The bool goes through Convert.ToInt32 (false 0, true 1) and is then cast
						// to Interp.
						smd3API.OperationParameters.StepInterpolation.Command((Interp)Convert.ToInt32(_stepInterpolation));
					});
				}
			}
		}
		#endregion stepInterpolation

		#region Limits

		#region limitsEnable
		bool _limitsEnable;
		[DisplayName("Global limits enable"), Category("\t\tLimits"), Description("Globally enable or disable limits, while retaining limits configuration.\r\n" +
			"[False]")]
	public bool limitsEnable
		{
			get { return _limitsEnable; }
			set
			{
				// Every assignment queues a command. StatusFlag also reads this value to decide
				// whether limit hits are reported.
				_limitsEnable = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.LimitsEnable.Command(_limitsEnable);
				});
			}
		}
		#endregion

		#region limitPositive
		const string limitsCollectionDescriptionPositive = "Enable -  Enable or disable the limit.\r\n\r\n" +
			"Polarity - Use active high for a normally closed type switch, or active low for a normally open type switch.\r\n\r\n" +
			"Tag - Provide a custom name for this limit switch which is displayed in the status window.\r\n" +
			"[False,Active High,'Positive']";
		bool _limitPositiveEnable;
		Polarity _limitPositivePolarity;
		[DisplayName("Limit positive"), Category("\t\tLimits"),
		Description(limitsCollectionDescriptionPositive)]
		[XmlIgnore]
		[Editor(typeof(LimitsEditor), typeof(UITypeEditor))]
		public string limitPositive
		{
			// Joins enable, polarity and tag with a comma and space for the grid's editor, e.g.
			// True, then the polarity name, then Positive.
			get { return limitPositiveEnable.ToString() + ", " + limitPositivePolarity.ToString() + ", " + limitPositiveName; }
			set
			{
				// The string is split on commas. Part 0 goes to Convert.ToBoolean, part 1 to a
				// case-insensitive Enum.Parse, and part 2 has every space removed, so a tag of
				// Left End becomes LeftEnd and text after a further comma is dropped. Any
				// exception, such as too few parts or an unparsable word, is swallowed. The parts
				// assigned before it keep their new values and their queued commands.
				string[] splitValues = value.Split(',');

				try
				{
					limitPositiveEnable = Convert.ToBoolean(splitValues[0]);
					limitPositivePolarity = (Polarity)Enum.Parse(typeof(Polarity), splitValues[1], true);
					limitPositiveName = splitValues[2].Replace(" ", "");
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region limitPositiveEnable
		/// <summary>
		/// Hidden from the grid and edited through limitPositive; each assignment queues a command.
		/// </summary>
		[DisplayName("Limit positve enable"), Category("\t\tLimits"), Description("Limit positive enable"), Browsable(false)]
		public bool limitPositiveEnable
		{
			get { return _limitPositiveEnable; }
			set
			{
				_limitPositiveEnable = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.LimitPositiveEnable.Command(_limitPositiveEnable);
				});
			}
		}
		#endregion

		#region limitPositivePolarity
		[DisplayName("Limit positive polarity"), Category("\t\tLimits"), Description("Sets the polarity of the limit switch, where 'active low' stops the motor on the limit switch assuming a high level, and 'active low' stops the motor on the limit switch assuming a low level"), Browsable(false)]
		[TypeConverter(typeof(EnumConvMode))]
		public Polarity limitPositivePolarity
		{
			get { return _limitPositivePolarity; }
			set
			{
				_limitPositivePolarity = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.LimitPositivePolarity.Command(_limitPositivePolarity);
				});
			}
		}
		#endregion

		#region limitPositiveName
		/// <summary>
		/// Kept only in the model and serialized; no command carries the tag to the device.
		/// </summary>
		string _limitPositiveName = "Positive";
		[DisplayName("Limit positve Tag"), Category("\t\tLimits"), Description("Limit positve tag name"), Browsable(false)]
		public string limitPositiveName
		{
			get { return _limitPositiveName; }
			set { _limitPositiveName = value; }
		}
		#endregion

		#region limitNegative
		const string limitsCollectionDescriptionNegative = "Enable -  Enable or disable the limit.\r\n\r\n" +
			"Polarity - Use 'Active High' for a normally closed type switch, or 'Active Low' for a normally open type switch.\r\n\r\n" +
			"Tag - Provide a custom name for this limit switch which is displayed in the status window.\r\n" +
			"[False,Active High,'Negative']";
		bool _limitNegativeEnable;
		Polarity _limitNegativePolarity;
		string _limitNegativeName = "Negative";
		[DisplayName("Limit negative"), Category("\t\tLimits"),
		Description(limitsCollectionDescriptionNegative)]
		[XmlIgnore]
		[Editor(typeof(LimitsEditor), typeof(UITypeEditor))]
		public string limitNegative
		{
			get { return limitNegativeEnable.ToString() + ", " + limitNegativePolarity.ToString() + ", " + limitNegativeName; }
			set
			{
				// Same parsing and exception handling as limitPositive, for the negative side.
				string[] splitValues = value.Split(',');

				try
				{
					limitNegativeEnable = Convert.ToBoolean(splitValues[0]);
					limitNegativePolarity = (Polarity)Enum.Parse(typeof(Polarity), splitValues[1], true);
					limitNegativeName = splitValues[2].Replace(" ", "");
				}
				catch (Exception)
				{
				}
			}

		}
		#endregion

		#region limitNegativeEnable
		[DisplayName("Limit negative enable"), Category("\t\tLimits"), Description("Limit negative enable"), Browsable(false)]
		public bool limitNegativeEnable
		{
			get { return _limitNegativeEnable; }
			set
			{
				_limitNegativeEnable = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.LimitNegativeEnable.Command(_limitNegativeEnable);
				});
			}
		}
		#endregion

		#region limitNegativePolarity
		[DisplayName("Limit negative polarity"), Category("\t\tLimits"), Description("Sets the polarity of the limit switch, where 'active low' stops the motor on the limit switch assuming a high level, and 'active low' stops the motor on the limit switch assuming a low level"), Browsable(false)]
		[TypeConverter(typeof(EnumConvMode))]
		public Polarity limitNegativePolarity
		{
			get { return _limitNegativePolarity; }
			set
			{
				_limitNegativePolarity = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.LimitNegativePolarity.Command(_limitNegativePolarity);
				});
			}
		}
		#endregion

		#region limitNegativeName
		[DisplayName("Limit negative Tag"), Category("\t\tLimits"), Description("Limit negative tag name"), Browsable(false)]
		public string limitNegativeName
		{
			get { return _limitNegativeName; }
			set { _limitNegativeName = value; }
		}
		#endregion

		#region limitsStopMode
		StopMode _limitsStopMode;
		[DisplayName("Stop mode"), Category("\t\tLimits"), Description("Hard stop stops the motor immediately, soft stop applies the deceleration ramp setting.\r\n" +
			"[Soft]")]
		[TypeConverter(typeof(EnumConvMode))]
		public StopMode limitsStopMode
		{
			get { return _limitsStopMode; }
			set
			{
				_limitsStopMode = value;
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.LimitsStopMode.Command(_limitsStopMode);
				});
			}

		}
		#endregion
		#endregion Limits

		#region errorFlags
		/// <summary>
		/// Last raw error bitmask passed to ErrorsFlag; the bool properties below are decoded from
		/// it.
		/// </summary>
		[XmlIgnore]
		public Valberio.Equipment.SMD3_1.ResponseFlags.Errors errorFlags;
		bool _tshortErrorFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool tshortErrorFlag
		{
			get { return _tshortErrorFlag; }
			set
			{
				// Each error flag raises ModelUpdated only when its value changes, so repeated
				// polls with the same error state raise nothing.
				if (value != _tshortErrorFlag)
				{
					_tshortErrorFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		bool _topenErrorFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool topenErrorFlag
		{
			get { return _topenErrorFlag; }
			set
			{
				if (value != _topenErrorFlag)
				{
					_topenErrorFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		bool _tovrErrorFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool tovrErrorFlag
		{
			get { return _tovrErrorFlag; }
			set
			{
				if (value != _tovrErrorFlag)
				{
					_tovrErrorFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		bool _externalDisableErrorFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool externalDisableErrorFlag
		{
			get { return _externalDisableErrorFlag; }
			set
			{
				if (value != _externalDisableErrorFlag)
				{
					_externalDisableErrorFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		bool _motorShortErrorFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool motorShortErrorFlag
		{
			get { return _motorShortErrorFlag; }
			set
			{
				if (value != _motorShortErrorFlag)
				{
					_motorShortErrorFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		bool _emergencyStopErrorFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool emergencyStopErrorFlag
		{
			get { return _emergencyStopErrorFlag; }
			set
			{
				if (value != _emergencyStopErrorFlag)
				{
					_emergencyStopErrorFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		bool _configErrorFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool configErrorFlag
		{
			get { return _configErrorFlag; }
			set
			{
				if (value != _configErrorFlag)
				{
					_configErrorFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}
		#endregion errorFlags

		#region statusFlag
		/// <summary>
		/// Last raw status bitmask passed to StatusFlag.
		/// </summary>
		[XmlIgnore]
		public Valberio.Equipment.SMD3_1.ResponseFlags.States statusFlag;
		bool _jsconStatusFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool jsconStatusFlag
		{
			get { return _jsconStatusFlag; }
			set
			{
				// A change in joystick connection queues a mode query so _mode picks up whatever
				// mode the device now reports. The result goes straight into the field, so nothing
				// is sent back.
				if (value != _jsconStatusFlag)
				{
					_jsconStatusFlag = value;
					q.Enqueue(delegate ()
					{
						_mode = smd3API.OperationParameters.Mode.Query();
						ModelUpdated?.Invoke(this, null);
					});
				}
			}
		}

		/// <summary>
		/// The limit, external-enable, bake and at-speed flags only store their value; unlike the
		/// error flags they raise no ModelUpdated.
		/// </summary>
		bool _limitPositiveStatusFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool limitPositiveStatusFlag
		{
			get { return _limitPositiveStatusFlag; }
			set
			{
				if (value != _limitPositiveStatusFlag)
				{
					_limitPositiveStatusFlag = value;

				}
			}
		}

		bool _limitNegativeStatusFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool limitNegativeStatusFlag
		{
			get { return _limitNegativeStatusFlag; }
			set
			{
				if (value != _limitNegativeStatusFlag)
				{
					_limitNegativeStatusFlag = value;

				}
			}
		}

		bool _extenStatusFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool extenStatusFlag
		{
			get { return _extenStatusFlag; }
			set
			{
				if (value != _extenStatusFlag)
				{
					_extenStatusFlag = value;

				}
			}
		}

		/// <summary>
		/// Not XmlIgnore'd, so it is serialized; Ident() toggles identification based on this
		/// value.
		/// </summary>
		bool _identStatusFlag;
		[Browsable(false)]
		public bool identStatusFlag
		{
			get { return _identStatusFlag; }
			set
			{
				if (value != _identStatusFlag)
				{
					_identStatusFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		/// <summary>
		/// Gates mode, joystickMode, resolution, Load and ResetFactoryDefaults. It stays false
		/// until StatusFlag reports standby, except in the name-only constructor, which sets it
		/// true.
		/// </summary>
		[DefaultValue(true)]
		[XmlIgnore]
		bool _standbyStatusFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool standbyStatusFlag
		{
			get { return _standbyStatusFlag; }
			set
			{
				if (value != _standbyStatusFlag)
				{
					_standbyStatusFlag = value;
					ModelUpdated?.Invoke(this, null);
				}
			}
		}

		bool _bakeStatusFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool bakeStatusFlag
		{
			get { return _bakeStatusFlag; }
			set
			{
				if (value != _bakeStatusFlag)
				{
					_bakeStatusFlag = value;

				}
			}
		}

		bool _atSpeedStatusFlag;
		[Browsable(false)]
		[XmlIgnore]
		public bool atSpeedStatusFlag
		{
			get { return _atSpeedStatusFlag; }
			set
			{
				if (value != _atSpeedStatusFlag)
				{
					_atSpeedStatusFlag = value;

				}
			}
		}
		#endregion statusFlag

		#region functions
		/// <summary>
		/// Returns true once the port is opened and the device answers with an acceptable serial.
		/// It does not set smd3Connected; the state machine does that later. The queue and worker
		/// are recreated only if they are null.
		/// </summary>
		public bool Connect()
		{
			// The dummy path skips every check.
			if (dummySMD3)
			{
				smd3API.Connect();
				if (q == null)
					q = new ConcurrentQueue<Action>();
				if (bgw == null)
				{
					bgw = new System.ComponentModel.BackgroundWorker();
					bgw.WorkerSupportsCancellation = true;
					bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
				}
				return true;
			}
			try
			{
				ComPortSMD3 coms = new ComPortSMD3(comPort, baudrate);
				// A temporary ComPortSMD3 must answer a ping before the API connection is opened.
				// A failed ping is turned into an exception so it follows the same recovery path.
				if (!coms.Ping())
					throw new Exception();
				// With a saved serial number, a different device on this port is refused; with
				// none, any device is accepted.
				if ((coms.Serial != SerialNumber) && SerialNumber != null)
					throw new Exception();

				smd3API.Connect(comPort, baudrate);
				if (q == null)
					q = new ConcurrentQueue<Action>();
				if (bgw == null)
				{
					bgw = new System.ComponentModel.BackgroundWorker();
					bgw.WorkerSupportsCancellation = true;
					bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
				}
				return (true);
			}
			catch (Exception)
			{
				// Any failure, including exceptions from ComPortSMD3 itself, marks the model
				// disconnected and rescans ports through ChangePort, which may replace comPort. It
				// then waits a further 100 ms before returning false.
				smd3Connected = false;
				ChangePort();
				System.Threading.Thread.Sleep(100);
			}
			return false;
		}

		/// <summary>
		/// Pings every COM port name the system reports, in order, at 115200 baud. The first one answering with
		/// the saved serial number becomes comPort. If none match, comPort is left unchanged.
		/// </summary>
		private void ChangePort()
		{
			// Distinct drops duplicate names before filtering.
			string[] portTmp = SerialPort.GetPortNames().Distinct().ToArray();
			//screen out all ports except COM ports
			List<string> portNamesNew = new List<string>();
			foreach (string item in portTmp)
			{
				// A case-sensitive Contains keeps only names with the upper-case text COM.
				if (item.Contains("COM"))
				{
					portNamesNew.Add(item);
				}
			}

			// Default string sort, so COM10 is probed before COM2.
			portNamesNew.Sort();
			foreach (string port in portNamesNew)
			{
				// Each candidate is pinged at 115200 baud, not at the configured baudrate, and the
				// scan stops at the first port reporting SerialNumber.
				ComPortSMD3 cs = new ComPortSMD3(port, 115200);
				if (cs.Ping() && cs.Serial == SerialNumber)
				{
					comPort = port;
					break;
				}
			}
			// The 2 s pause runs whether or not a match was found, so a failed Connect takes at
			// least 2.1 s.
			System.Threading.Thread.Sleep(2000);
		}

		/// <summary>
		/// The catch retries Disconnect once. If the retry throws too, the exception leaves this
		/// method and the connection fields are not reset.
		/// </summary>
		public void DisconnectSMD3()
		{
			try
			{
				smd3API.Disconnect();
			}
			catch (Exception)
			{
				// there are sometimes intermittent errors during disconnect, so do this as a backup:
				smd3API.Disconnect();
			}
			// smd3Connected going false already resets the state; the explicit assignment also
			// covers the case where it was false before.
			smd3Connected = false;
			DeviceConnection_state = DeviceConnection.Connect_Device;
		}

		public void DisconnectPort()
		{
			// turn bgw off first
			bgwPause = true;
			// Only IOException is caught here; any other exception propagates with bgwPause still
			// true.
			try
			{
				smd3API.Disconnect();
			}
			catch (System.IO.IOException)
			{
			}
			// When called from Bgw_DoWork itself, the pause flag has no effect on the current
			// pass. It matters when another thread disconnects while the worker loops.
			bgwPause = false;
			smd3Connected = false;
			DeviceConnection_state = DeviceConnection.Connect_Device;
		}

		/// <summary>
		/// Lets callers raise ModelUpdated without changing any value.
		/// </summary>
		public void SMD3ModelUpdateToSystem()
		{
			ModelUpdated?.Invoke(this, null);
		}

		/// <summary>
		/// Synchronous full read of device settings into the backing fields. Because it bypasses
		/// the setters, nothing is queued or sent back and newDevice is left alone. It raises no
		/// ModelUpdated itself, though the flag refresh at the end can. It runs from New_Device on
		/// the worker thread and is queued after Load and ResetFactoryDefaults.
		/// </summary>
		public void ReadSMD3()
		{
			_SerialNumber = smd3API.OperationParameters.Serial.Query();
			_FirmwareVersion = smd3API.OperationParameters.FirmwareVersion.Query();
			_mode = smd3API.OperationParameters.Mode.Query();
			_joystickMode = smd3API.OperationParameters.JoystickMode.Query();
			_useExternalEnable = smd3API.OperationParameters.UseExternalEnable.Query();
			_sensorSelect = smd3API.OperationParameters.SensorSelect.Query();
			_joystickAutoSelect = smd3API.OperationParameters.JoystickAutoSelect.Query();
			_resolution = smd3API.OperationParameters.Resolution.Query();
			_holdCurrent = smd3API.OperationParameters.HoldCurrent.Query();
			_runCurrent = smd3API.OperationParameters.RunCurrent.Query();
			_accelerationCurrent = smd3API.OperationParameters.AccelerationCurrent.Query();
			_currentReductionDelay = smd3API.OperationParameters.CurrentReductionDelay.Query();
			_powerdownDelay = smd3API.OperationParameters.PowerdownDelay.Query();
			_bakeTemperature = smd3API.OperationParameters.BakeTemperature.Query();
			_freewheel = smd3API.OperationParameters.Freewheel.Query();
			_limitsEnable = smd3API.OperationParameters.LimitsEnable.Query();
			_limitPositiveEnable = smd3API.OperationParameters.LimitPositiveEnable.Query();
			_limitPositivePolarity = smd3API.OperationParameters.LimitPositivePolarity.Query();
			_limitNegativeEnable = smd3API.OperationParameters.LimitNegativeEnable.Query();
			_limitNegativePolarity = smd3API.OperationParameters.LimitNegativePolarity.Query();
			_limitsStopMode = smd3API.OperationParameters.LimitsStopMode.Query();
			_stepEdge = smd3API.OperationParameters.StepEdge.Query();
			_stepInterpolation = Convert.ToBoolean(smd3API.OperationParameters.StepInterpolation.Query());
			// Each profile pair is rebuilt: Query's return goes to index 1 and its out value to
			// index 0.
			_microstepTransition = new double[2];
			_microstepTransition[1] = smd3API.OperationParameters.MicrostepTransition.Query(out _microstepTransition[0]);
			_acceleration = new double[2];
			_acceleration[1] = smd3API.OperationParameters.Acceleration.Query(out _acceleration[0]);
			_deceleration = new double[2];
			_deceleration[1] = smd3API.OperationParameters.Deceleration.Query(out _deceleration[0]);
			_stepFrequency = new double[2];
			_stepFrequency[1] = smd3API.OperationParameters.StepFrequency.Query(out _stepFrequency[0]);
			_stopFrequency = new double[2];
			_stopFrequency[1] = smd3API.OperationParameters.StopFrequency.Query(out _stopFrequency[0]);
			_startFrequency = new double[2];
			_startFrequency[1] = smd3API.OperationParameters.StartFrequency.Query(out _startFrequency[0]);
			UpdateFlagsNoQueue();
		}

		/// <summary>
		/// Pushes the standby-only settings first, which their setters accept only while
		/// standbyStatusFlag is true, then everything else. Setters only enqueue, so the commands
		/// reach the device on later worker passes.
		/// </summary>
		public void SyncCompleteSoftwareToSMD3()
		{
			mode = _mode;
			joystickMode = _joystickMode;
			resolution = _resolution;

			SyncPartialSoftwareToSMD3();
		}
		/// <summary>
		/// Re-assigns each model value through its setter so the setter's clamping runs and, where
		/// the setter allows, a command is queued.
		/// </summary>
		public void SyncPartialSoftwareToSMD3()
		{
			useExternalEnable = _useExternalEnable;
			sensorSelect = _sensorSelect;
			joystickAutoSelect = _joystickAutoSelect;
			//Profile
			acceleration = _acceleration[0];
			deceleration = _deceleration[0];
			double[] stepFreqtemp = new double[2];
			// The device's current step frequency is queried synchronously. If it is below the
			// model's start frequency, step frequency is queued first, so the device has the
			// higher step frequency before start and stop arrive; otherwise start and stop go
			// first. The setters still validate against the model's own values, so this choice
			// only changes the order seen by the device.
			stepFreqtemp[1] = smd3API.OperationParameters.StepFrequency.Query(out stepFreqtemp[0]);
			if (stepFreqtemp[0] < _startFrequency[0])
			{
				stepFrequency = _stepFrequency[0];
				stopFrequency = _stopFrequency[0];
				startFrequency = _startFrequency[0];
			}
			else
			{
				startFrequency = _startFrequency[0];
				stopFrequency = _stopFrequency[0];
				stepFrequency = _stepFrequency[0];
			}
			microstepTransition = _microstepTransition[0];
			zerowaitTime = _zerowaitTime;
			//Motor
			runCurrent = _runCurrent;
			holdCurrent = _holdCurrent;
			accelerationCurrent = _accelerationCurrent;
			currentReductionDelay = _currentReductionDelay;
			powerdownDelay = _powerdownDelay;
			freewheel = _freewheel;
			bakeTemperature = _bakeTemperature;
			//Limit
			limitsEnable = _limitsEnable;
			limitPositiveEnable = _limitPositiveEnable;
			limitNegativeEnable = _limitNegativeEnable;
			limitPositivePolarity = _limitPositivePolarity;
			limitNegativePolarity = _limitNegativePolarity;
			limitsStopMode = _limitsStopMode;
			//Step and direction
			if (mode != Mode.StepDir)
			{
				stepEdge = Edge.Rising;
			}
			else
			{
				stepEdge = _stepEdge;
			}
			stepInterpolation = _stepInterpolation;
		}

		/// <summary>
		/// Decodes the error bitmask into the seven bool flags. Each test (errors &amp; X) == X is
		/// true only when all bits of X are set, and setting a flag to its current value raises no
		/// event.
		/// </summary>
		public void ErrorsFlag(ResponseFlags.Errors errors)
		{
			errorFlags = errors;
			if (((errors) & (ResponseFlags.Errors.TemperatureSensorShorted)) == (ResponseFlags.Errors.TemperatureSensorShorted))
			{
				tshortErrorFlag = true;
			}
			else
			{
				tshortErrorFlag = false;
			}
			if (((errors) & (ResponseFlags.Errors.TemperatureSensorOpen)) == (ResponseFlags.Errors.TemperatureSensorOpen))
			{
				topenErrorFlag = true;
			}
			else
			{
				topenErrorFlag = false;
			}
			if (((errors) & (ResponseFlags.Errors.MotorOverTemperature)) == (ResponseFlags.Errors.MotorOverTemperature))
			{
				tovrErrorFlag = true;
			}
			else
			{
				tovrErrorFlag = false;
			}
			if (((errors) & (ResponseFlags.Errors.MotorShort)) == (ResponseFlags.Errors.MotorShort))
			{
				motorShortErrorFlag = true;
			}
			else
			{
				motorShortErrorFlag = false;
			}
			if (((errors) & (ResponseFlags.Errors.ExternalInhibit)) == (ResponseFlags.Errors.ExternalInhibit))
			{
				externalDisableErrorFlag = true;
			}
			else
			{
				externalDisableErrorFlag = false;
			}
			if (((errors) & (ResponseFlags.Errors.EmergencyStop)) == (ResponseFlags.Errors.EmergencyStop))
			{
				emergencyStopErrorFlag = true;
			}
			else
			{
				emergencyStopErrorFlag = false;
			}
			if (((errors) & (ResponseFlags.Errors.ConfigurationError)) == (ResponseFlags.Errors.ConfigurationError))
			{
				configErrorFlag = true;
			}
			else
			{
				configErrorFlag = false;
			}
		}

		/// <summary>
		/// Decodes the status bitmask. The limit flags are true only when the bit is set and both
		/// limitsEnable and that side's enable are on, so a triggered but disabled switch reads as
		/// clear.
		/// </summary>
		public void StatusFlag(ResponseFlags.States states)
		{
			statusFlag = states;
			// A change here queues a mode query through the jsconStatusFlag setter.
			if (((states) & (ResponseFlags.States.JoystickConnected)) == (ResponseFlags.States.JoystickConnected))
			{
				jsconStatusFlag = true;
			}
			else
			{
				jsconStatusFlag = false;
			}
			if (((states) & (ResponseFlags.States.LimitNegative)) == (ResponseFlags.States.LimitNegative) && limitsEnable == true && _limitNegativeEnable == true)
			{
				limitNegativeStatusFlag = true;
			}
			else
			{
				limitNegativeStatusFlag = false;
			}
			if (((states) & (ResponseFlags.States.LimitPositive)) == (ResponseFlags.States.LimitPositive) && limitsEnable == true && _limitPositiveEnable == true)
			{
				limitPositiveStatusFlag = true;
			}
			else
			{
				limitPositiveStatusFlag = false;
			}
			if (((states) & (ResponseFlags.States.ExternalEnable)) == (ResponseFlags.States.ExternalEnable))
			{
				extenStatusFlag = true;
			}
			else
			{
				extenStatusFlag = false;
			}
			if (((states) & (ResponseFlags.States.IdentModeActive)) == (ResponseFlags.States.IdentModeActive))
			{
				identStatusFlag = true;
			}
			else
			{
				identStatusFlag = false;
			}
			if (((states) & (ResponseFlags.States.MotorStandby)) == (ResponseFlags.States.MotorStandby))
			{
				standbyStatusFlag = true;
			}
			else
			{
				standbyStatusFlag = false;
			}
			if (((states) & (ResponseFlags.States.BakeActive)) == (ResponseFlags.States.BakeActive))
			{
				bakeStatusFlag = true;
			}
			else
			{
				bakeStatusFlag = false;
			}
			// HasFlag performs the same all-bits test as the masks above.
			if ((states).HasFlag(ResponseFlags.States.TargetVelocityReached))
			{
				atSpeedStatusFlag = true;
			}
			else
			{
				atSpeedStatusFlag = false;
			}
		}

		/// <summary>
		/// Non-short-circuit OR over all seven error flags; true if any is set.
		/// </summary>
		public bool GetFault()
		{
			return (tshortErrorFlag | topenErrorFlag | tovrErrorFlag | externalDisableErrorFlag | motorShortErrorFlag | emergencyStopErrorFlag | configErrorFlag);
		}

		/// <summary>
		/// Queued version for callers outside the worker. The refresh is skipped when
		/// smd3API.ResponseFlag is null.
		/// </summary>
		public void UpdateFlagsQueue()
		{
			q.Enqueue(delegate ()
			{
				if (smd3API.ResponseFlag != null)
				{
					ErrorsFlag(smd3API.ResponseFlag.Error);
					StatusFlag(smd3API.ResponseFlag.Status);
				}
			});
		}
		/// <summary>
		/// Runs on the caller's thread; queued delegates call it right after each query so the
		/// flags are refreshed at once.
		/// </summary>
		public void UpdateFlagsNoQueue()
		{
			if (smd3API.ResponseFlag != null)
			{
				ErrorsFlag(smd3API.ResponseFlag.Error);
				StatusFlag(smd3API.ResponseFlag.Status);
			}
		}

		/// <summary>
		/// Queues one temperature query; Bgw_DoWork calls this on its timer.
		/// </summary>
		public void ReadTemperature()
		{
			q.Enqueue(delegate ()
			{
				motorTemperature = smd3API.OperationParameters.MotorTemperature.Query();
				UpdateFlagsNoQueue();
			});
		}

		public void ReadVelocity()
		{
			q.Enqueue(delegate ()
			{
				actualStepFrequency = smd3API.OperationParameters.ActualStepFrequency.Query();
				UpdateFlagsNoQueue();
			});
		}

		/// <summary>
		/// Two separate delegates, so the relative read stays queued behind the absolute read, and
		/// a failure in one leaves the other queued.
		/// </summary>
		public void ReadPosition()
		{
			q.Enqueue(delegate ()
			{
				actualPosition_R = smd3API.OperationParameters.ActualPosition.Query();
				UpdateFlagsNoQueue();
			});
			q.Enqueue(delegate ()
			{
				relativePosition_R = smd3API.OperationParameters.RelativePosition.Query();
				UpdateFlagsNoQueue();
			});
		}

		/// <summary>
		/// Writes zero to the device's relative counter; the displayed value changes on the next
		/// ReadPosition.
		/// </summary>
		public void RelativeReset()
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.RelativePosition.Command(0.0);

			});
		}

		public void AbsoluteReset()
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.ActualPosition.Command(0.0);
			});
		}

		/// <summary>
		/// Store has no standby check, unlike Load.
		/// </summary>
		public void Store()
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.Store.Command();
			});
		}

		/// <summary>
		/// Standby-only, like ResetFactoryDefaults.
		/// </summary>
		public void Load()
		{
			if (standbyStatusFlag == true)
			{
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.Load.Command();
				});
				// The re-read is a second delegate, so it runs only after the load command has
				// succeeded and been dequeued.
				q.Enqueue(delegate ()
				{
					ReadSMD3();
				});
			}
			else
				MessageBox.Show("Stop motor first!\r\n\r\nLoad can only be requested when the motor is at standstill.", nameSMD3, MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// The direction string is passed to the device unchanged, with no check here.
		/// </summary>
		public void RunVelocity(string direction)
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.MoveVelocity.Command(direction);
			});
		}

		/// <summary>
		/// Accepts -8388607 through 8388607; the lower test is strict, so -8388608 shows the range
		/// message.
		/// </summary>
		public void RunAbsolute(int position)
		{
			if (position > ptarget256_min && position <= ptarget256_max)
			{
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.MoveAbsolute.Command(position);
				});
			}
			else
				MessageBox.Show("Enter a value between " + ptarget256_min.ToString() + " and " + ptarget256_max.ToString(), "Value out of range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Same range rule as RunAbsolute, for a relative move.
		/// </summary>
		public void RunRelative(int position)
		{
			if (position > ptarget256_min && position <= ptarget256_max)
			{
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.MoveRelative.Command(position);
				});
			}
			else
				MessageBox.Show("Enter a value between " + ptarget256_min.ToString() + " and " + ptarget256_max.ToString(), "Value out of range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		public void RunBake()
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.StartBake.Command();
			});
		}

		/// <summary>
		/// The direction string is passed unchanged, as in RunVelocity.
		/// </summary>
		public void RunHome(string direction)
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.StartHome.Command(direction);
			});
		}

		/// <summary>
		/// Stop, EmergencyStop and SafeStop all go through the queue, so each runs after any action
		/// already waiting in it.
		/// </summary>
		public void Stop()
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.Stop.Command();
			});
		}

		public void EmergencyStop()
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.EmergencyStop.Command();
			});
		}

		public void SafeStop()
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.QuickStop.Command();
			});
		}

		/// <summary>
		/// Refuses with a message when the external-disable error is set, the enable input reads
		/// low and the option is on. Otherwise it queues the clear and then a flag refresh behind
		/// it.
		/// </summary>
		public void Clearfaults()
		{
			if (externalDisableErrorFlag == true && extenStatusFlag == false && useExternalEnable == true)
			{
				MessageBox.Show("The fault cannot be cleared because the ‘External enable’ option is set to TRUE and the ‘External enable’ pin on the device is LOW." +
					"\r\n\r\nSet the ‘External enable’ pin to HIGH or set the ‘External enable’ option in the device properties to FALSE, then retry clearing the fault.", nameSMD3 + ": Motor externally disabled", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.Clear.Command();
			});
			UpdateFlagsQueue();
		}

		public void ResetFactoryDefaults()
		{
			if (standbyStatusFlag == true)
			{
				q.Enqueue(delegate ()
				{
					smd3API.OperationParameters.FactoryReset.Command();
				});
				q.Enqueue(delegate ()
				{
					ReadSMD3();
				});
			}
			else
			{
				MessageBox.Show("Stop motor first!\r\n\r\nReset to factory defaults can only be requested when the motor is at standstill.", nameSMD3, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Goes through the SerialNumber setter, so newDevice reports whether the serial changed.
		/// </summary>
		public void ReadSerial()
		{
			q.Enqueue(delegate ()
			{
				SerialNumber = smd3API.OperationParameters.Serial.Query();
			});
		}

		public void ReadSerial_Noqueue()
		{
			SerialNumber = smd3API.OperationParameters.Serial.Query();
		}

		/// <summary>
		/// The new state is computed now from identStatusFlag and captured in a local, so the
		/// delegate sends that value even if the flag changes before it runs.
		/// </summary>
		public void Ident()
		{
			bool value = !identStatusFlag;
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.Identify.Command(value);
			});
		}

		public void Ident(bool value)
		{
			q.Enqueue(delegate ()
			{
				smd3API.OperationParameters.Identify.Command(value);
			});
		}

		/// <summary>
		/// Bgw_DoWork also queues this after emptying the queue on repeated failure. The flag then
		/// stays true until a later connected pass runs this delegate.
		/// </summary>
		public void ReadyForNextScriptingInstruction()
		{
			q.Enqueue(delegate ()
			{
				ScriptingInstructionInQueue = false;
			});
		}

		public void BusyForNextScriptingInstruction()
		{
			ScriptingInstructionInQueue = true;
		}

		/// <summary>
		/// Queues only a velocity read; its delegate refreshes the flags as a side effect.
		/// </summary>
		public void QueueFlags()
		{
			ReadVelocity();
		}

		#endregion functions

		#region Background worker, Timer etc...

		//*****************************************
		//Background worker 
		//*****************************************
		private ConcurrentQueue<Action> q;
		/// <summary>
		/// Runs Bgw_DoWork; created by each constructor and recreated in Connect if null.
		/// </summary>
		private System.ComponentModel.BackgroundWorker bgw;
		/// <summary>
		/// Timers for the polling in Bgw_DoWork. Their elapsed totals are compared with 1.0 and
		/// 0.1, and each is restarted with Start after its poll.
		/// </summary>
		private PrecisionStopwatch temperatureStopwatch;
		private PrecisionStopwatch motionStopwatch;
		/// <summary>
		/// Counts consecutive failed passes. It is reset to 0 by any successful queued action or
		/// after the fourth failure empties the queue.
		/// </summary>
		int ReadSMDTry;
		/// <summary>
		/// Does not start the worker, so a model made this way, including by XmlSerializer, stays
		/// idle until BgwStart is called.
		/// </summary>
		public SMD3model()
		{
			smd3API = new SMD3();
			q = new ConcurrentQueue<Action>();
			temperatureStopwatch = new PrecisionStopwatch();
			temperatureStopwatch.Start();
			motionStopwatch = new PrecisionStopwatch();
			motionStopwatch.Start();
			bgw = new System.ComponentModel.BackgroundWorker();
			bgw.WorkerSupportsCancellation = true;
			bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);

		}
		/// <summary>
		/// Starts the worker at once. Because DeviceConnection_state defaults to Connect_Device,
		/// the first pass tries Connect with this port and baud rate.
		/// </summary>
		public SMD3model(string paramName, string paramComport, int paramBaudrate)
		{
			nameSMD3 = paramName;
			_comPort = paramComport;
			_baudrate = paramBaudrate;
			smd3API = new SMD3();
			q = new ConcurrentQueue<Action>();
			bgw = new System.ComponentModel.BackgroundWorker();
			temperatureStopwatch = new PrecisionStopwatch();
			motionStopwatch = new PrecisionStopwatch();
			bgw.WorkerSupportsCancellation = true;
			bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
			temperatureStopwatch.Start();
			motionStopwatch.Start();
			BgwStart();
		}

		/// <summary>
		/// Dummy model: dummySMD3 makes Connect skip the port checks, and standby is forced true so
		/// the standby-only setters accept changes.
		/// </summary>
		public SMD3model(string paramName)
		{
			nameSMD3 = paramName;
			dummySMD3 = true;
			smd3API = new SMD3();
			q = new ConcurrentQueue<Action>();
			bgw = new System.ComponentModel.BackgroundWorker();
			temperatureStopwatch = new PrecisionStopwatch();
			motionStopwatch = new PrecisionStopwatch();
			bgw.WorkerSupportsCancellation = true;
			bgw.DoWork += new DoWorkEventHandler(Bgw_DoWork);
			BgwStart();
			temperatureStopwatch.Start();
			motionStopwatch.Start();
			standbyStatusFlag = true;
		}

		//event that is fired when the SMD3 model has been modified. Used to broadcast status updates to all observers, including plots and system trees.
		public event System.EventHandler<EventArgs> ModelUpdated;

		/// <summary>
		/// Queued by the resolution setter and runs on the worker thread. It sends the resolution,
		/// then re-reads acceleration, deceleration and the three frequencies, whose clamps depend
		/// on resolution, into fresh pairs. It raises no ModelUpdated.
		/// </summary>
		void funcResolution()
		{
			smd3API.OperationParameters.Resolution.Command(_resolution);

			//Queuqe an update for the all parameters which depend on resolution
			_acceleration = new double[2];
			_acceleration[1] = smd3API.OperationParameters.Acceleration.Query(out _acceleration[0]);

			_deceleration = new double[2];
			_deceleration[1] = smd3API.OperationParameters.Deceleration.Query(out _deceleration[0]);

			_startFrequency = new double[2];
			_startFrequency[1] = smd3API.OperationParameters.StartFrequency.Query(out _startFrequency[0]);

			_stopFrequency = new double[2];
			_stopFrequency[1] = smd3API.OperationParameters.StopFrequency.Query(out _stopFrequency[0]);

			_stepFrequency = new double[2];
			_stepFrequency[1] = smd3API.OperationParameters.StepFrequency.Query(out _stepFrequency[0]);
		}

		/// <summary>
		/// Does nothing if the worker is already running, so calling it twice still starts one
		/// loop.
		/// </summary>
		public void BgwStart()
		{
			if (bgw.IsBusy != true)
			{
				// Start the asynchronous operation. 
				bgw.RunWorkerAsync();
			}
		}

		/// <summary>
		/// Requests cancellation only; the loop ends at its next CancellationPending check, after
		/// finishing the current pass.
		/// </summary>
		public void BgwStop()
		{
			if (bgw.IsBusy == true)
			{
				bgw.CancelAsync();
			}
		}

		/// <summary>
		/// vtarget_max caps step frequency, and also start and stop frequency when the resolution
		/// value is 129.
		/// </summary>
		const double vtarget_max = 15000.0;
		const double vtarget_min = 1.0;
		const double vstart_max = 262143.0;
		const double vstart_min = 0.0;
		const double vstop_min = 1.0;
		const double amax_max = 65534.0;
		const double amax_min = 0.1;
		const double vactual_max = 16777216.0;
		const double vactual_min = 0.0;
		public const double ptarget_max = 2147483647.0;
		public const double ptarget_min = -2147483648.0;
		/// <summary>
		/// Bounds used by the position writes and moves: -2^23 = -8388608 to 2^23 - 1 = 8388607.
		/// </summary>
		public const int ptarget256_min = -8388608;
		public const int ptarget256_max = 8388607;

		const double thigh_min = 1.0;
		const double thigh_max = 46875.0;
		const double tzerowait_min = 0.0;
		const double tzerowait_max = 2796.0;
		const double pddelay_min = 0.0;
		const double pddelay_max = 5570.0;
		const double iholddelay_min = 0.0;
		const double iholddelay_max = 327.0;


		/// <summary>
		/// Conversion factors between physical units and device register units. Only the limits
		/// above and Thighconv are referenced in this file.
		/// </summary>
		const double TmcToFreq = 0.715255737304688;
		const double FreqToTmc = 1.39810133333333;
		const double TmcToAccel = 65.48361853;
		const double AccelToTmc = 0.0152709948306176;
		const double IholddelayToTime = 21.8453333333333;
		const double TimeToIholddelay = 0.0457763671875;
		const double TzeroToTime = 0.0426666666666667;
		const double TimeToTzero = 23.4375;
		/// <summary>
		/// Same value as thigh_max; caps microstepTransition.
		/// </summary>
		const double Thighconv = 46875.0;

		//Background worker
		private void Bgw_DoWork(object sender, DoWorkEventArgs e)
		{
			// Loops until cancellation with a 1 ms sleep per pass. A connected pass queues timed
			// reads and then runs at most one queued action. A disconnected pass runs one step of
			// the DeviceConnection state machine, and any exception is handled by the first catch
			// below.
			while (bgw.CancellationPending == false)
			{
				if (bgwPause == false)
				{
					try
					{
						if (smd3Connected)
						{
							//Temperature measurements are started by the SMD3 hardware every 1s, we need to read the temperature every 1 second
							if (temperatureStopwatch.Lap().ElapsedTotal > 1.0)
							{
								// The reads are only enqueued here, behind anything already
								// waiting, so commands queued earlier run first.
								ReadTemperature();
								temperatureStopwatch.Start();
							}

							//Read the speed and position every 100ms
							//Starting a bakeoperation freezes positioning values for a while, using a timer allows positioning to finish and then we poll the positions so that we don't get any exceptions
							if (motionStopwatch.Lap().ElapsedTotal > 0.1)
							{
								ReadVelocity();
								ReadPosition();
								motionStopwatch.Start();
							}
							// Peek, run, then dequeue: an action that throws stays at the head and
							// is retried on following passes, until the fourth consecutive failure
							// empties the queue.
							if (q.IsEmpty == false)
							{
								Action action;
								//Execute any queued command after reading current values, mostly for user-commanded actions that need quick execution
								if (q.TryPeek(out action))
								{
									action();
									q.TryDequeue(out action);
									//operation was successful, 
									smd3Connected = true;
									// Success resets the failure count that the catch below uses.
									ReadSMDTry = 0;
								}
							}
						}
						else
						{
							//Device has been disconnected or isn't connected, so we wanna try and reconnect
							switch (DeviceConnection_state)
							{
								// Each pass handles one state, so reconnecting spans several
								// passes.
								case DeviceConnection.Connect_Device:
									//We want to connect to the device
									if (Connect() == false)
										break;
									// smd3Connected stays false here; the next pass reads the
									// serial number.
									DeviceConnection_state = DeviceConnection.Read_Serial;
									break;
								case DeviceConnection.Read_Serial:
									// Classifies the device by comparing its serial with the saved
									// one. Assigning false to smd3Connected is a no-op here, so
									// the chosen state survives to the next pass.
									string _sn = smd3API.OperationParameters.Serial.Query();
									FirmwareVerion = smd3API.OperationParameters.FirmwareVersion.Query();
									if (SerialNumber == _sn)
										DeviceConnection_state = DeviceConnection.Project_Device; // same serial numbers, we stop the probing here
									else if (SerialNumber == null)
										DeviceConnection_state = DeviceConnection.New_Device;
									else
										DeviceConnection_state = DeviceConnection.Wrong_Device; // serial number in settings file don't match the one on USB port that was opened.
									smd3Connected = false;
									break;
								// Adopts the device's settings as model data and starts normal
								// polling; ReadSMD3 fills SerialNumber through its field.
								case DeviceConnection.New_Device: //When we open a new system, we don't have model data to sync, so we will accept the settings from the device as model data
									ReadSMD3();
									smd3Connected = true;
									break;
								// Sends the sequence back to Connect_Device and closes the port.
								// The next Connect then fails its serial check, and ChangePort
								// searches for the port carrying the saved serial.
								case DeviceConnection.Wrong_Device: //If we are here smd3Connected can never be true, both cases of comes after another state.
									DeviceConnection_state = DeviceConnection.Connect_Device;
									DisconnectSMD3();
									smd3Connected = false;
									break;
								// Compares the device's mode, resolution and joystick mode with
								// the model after refreshing the flags. In standby the model's
								// values win and the next state is FullySync. Outside standby the
								// model takes the device's three values, which the standby-only
								// setters could not change. The next state is OutOfSync if they
								// differed and FullySync if not, and either way only the partial
								// sync runs.
								case DeviceConnection.Project_Device:
									//Device probe is done, we know the if the SD3 is running, however there is a chance that we are running motion commands/Others. 
									//In this case we don't want to sync over all commands, we just want to know the tray's statuses to know that nothing is out of the ordinary. 
									Mode dmode = smd3API.OperationParameters.Mode.Query();
									Res dresolution = smd3API.OperationParameters.Resolution.Query();
									Jsmode djoystickMode = smd3API.OperationParameters.JoystickMode.Query();
									//Update flag status bools here to know what state can be transfered
									UpdateFlagsNoQueue();
									//updated flags first
									if (dmode != _mode || dresolution != _resolution || djoystickMode != _joystickMode)
									{
										if (standbyStatusFlag)
											DeviceConnection_state = DeviceConnection.Project_Device_FullySync;
										else
										{
											_mode = dmode;
											_resolution = dresolution;
											_joystickMode = djoystickMode;
											DeviceConnection_state = DeviceConnection.Project_Device_OutOfSync;
										}

									}
									else
									{
										if (standbyStatusFlag == true)
											DeviceConnection_state = DeviceConnection.Project_Device_FullySync;
										else
										{
											_mode = dmode;
											_resolution = dresolution;
											_joystickMode = djoystickMode;
											DeviceConnection_state = DeviceConnection.Project_Device_FullySync;
										}


									}
									smd3Connected = false;
									break;
								// Full sync only while still in standby; otherwise partial sync.
								// The connection is declared after queuing, so the pushed commands
								// run on later connected passes.
								case DeviceConnection.Project_Device_FullySync:
									//We can sync all commands since the motor is in standby state
									if (standbyStatusFlag)
										//full dump
										SyncCompleteSoftwareToSMD3();
									else
										//unambigous dump
										SyncPartialSoftwareToSMD3();
									smd3Connected = true;
									break;

								case DeviceConnection.Project_Device_OutOfSync:
									//Partial sync
									SyncPartialSoftwareToSMD3();
									smd3Connected = true;
									break;

								// Any other state restarts the sequence.
								default:
									DeviceConnection_state = DeviceConnection.Connect_Device;
									smd3Connected = false;
									break;
							}
						}
					}
					catch (Exception error) when (error is InvalidDataException || error is TimeoutException || error is InvalidOperationException || error is ArgumentOutOfRangeException || error is FormatException || error != null)
					{
						// The filter above accepts any exception, so every failure in a pass lands
						// here. The fourth consecutive failure (count above 3) empties the queue
						// and closes the port unless the message contains ERR -1 or ERR -7. It
						// then resets the count and queues the scripting release, while the first
						// three failures leave the failing action in place for retry.
						ReadSMDTry = ReadSMDTry + 1;
						if (ReadSMDTry > 3)
						{
							Action action;
							while (q.TryDequeue(out action));
							if(!error.Message.Contains("ERR -1") && !error.Message.Contains("ERR -7"))
								DisconnectPort();
							ReadSMDTry = 0;
							ReadyForNextScriptingInstruction();
						}
					}
					catch (Exception error) when (error is System.IO.IOException || error is System.UnauthorizedAccessException || error is System.NullReferenceException)
					{
						//This means that we've either been stopped, so we need to clear the queue and wait for a reconnect command first,
						//Or the connection has been disturbed and we need to probe COM ports again. Or the port has been disconnected and the user wants to connect it elsewhere
						Action action;
						while (q.TryDequeue(out action)) ;
						DisconnectPort();
						ReadyForNextScriptingInstruction();
					}
				}
				// Runs on every pass, paused or not, so the loop yields between passes.
				System.Threading.Thread.Sleep(1);
			}
		}
		#endregion Background worker, Timer etc...
	}

}
