/*
 * Drives a set of motor drivers held by the smd3System field on behalf of scripts. Scripts can
 * select devices, add or remove them by serial number, and read or write each driver's settings
 * and status flags. Almost every device operation walks smd3System.smd3SelectedArray in order and
 * runs its work through QueueInstruction. That helper waits until a model's
 * ScriptingInstructionInQueue flag is clear, marks the model busy, runs the action on the calling
 * thread, then marks it ready. Reads return one array slot per selected device, in selection
 * order. Guarded operations queue a QueueFlags refresh, test the fresh flags, mode or fault state,
 * and throw ArgumentException naming the failing device.
 */
using System;
using System.Linq;
using System.IO.Ports;
using System.Threading;
using Valberio.Equipment.SMD3_1;
using System.Collections.Generic;

namespace SMD3_Software
{
    
    /// <summary>
    /// Holds no device state of its own beyond the smd3System reference. Each call reads the
    /// current selection afresh, so a selection change between two calls changes which devices the
    /// second call touches.
    /// </summary>
    public class ScriptingApi
    {
        
        /// <summary>
        /// Must be assigned before any instance method reaches the system, because the constructor
        /// leaves it null and dereferencing it would throw NullReferenceException. QueueInstruction
        /// is static and does not use it.
        /// </summary>
        public SMD3system smd3System;

        /// <summary>
        /// Performs no setup; the caller fills the public smd3System field after construction.
        /// </summary>
        public ScriptingApi()
        {
            
        }
        /// <summary>
        /// Runs one action against one model, serialised through that model's
        /// ScriptingInstructionInQueue flag. The action is invoked synchronously on the calling
        /// thread, so when this returns the action has finished and any values it wrote are already
        /// in place, such as captured result array slots. An exception from the action reaches the
        /// caller after the model has been marked ready.
        /// </summary>
        public static void QueueInstruction(SMD3model smd3, Action a)
        {
            // Polls once per millisecond with no timeout. If the flag never clears, the caller
            // stays blocked here for as long as it stays set.
            while (smd3.ScriptingInstructionInQueue)
            {
                Thread.Sleep(1);
            }

            // Busy must be set before the action and ready after it, even when the action
            // throws. Code that spins on ScriptingInstructionInQueue then sees the action's
            // effects, such as refreshed flags, only once the action is done.
            smd3.BusyForNextScriptingInstruction();
            try
            {
                // Action returns nothing, so any result leaves the action only through variables
                // the lambda captures, as the getters below do with their res arrays.
                a.Invoke();
            }
            finally
            {
                smd3.ReadyForNextScriptingInstruction();
            }
        }

        /// <summary>
        /// Write on scripting console output
        /// </summary>
        /// <param name="text">Text to write</param>
        public void Log(string text)
        {
            // Forwards the text unchanged to the command line output; no formatting or newline
            // handling happens in this method.
            smd3System.commandLine.WriteOutput(text);
        }

        /// <summary>
        /// Clear scripting console output
        /// </summary>
        public void ClearLog()
        {
            // Clears only the command line output; device state and the current selection are not
            // touched.
            smd3System.commandLine.ClearOutput();
        }

        /// <summary>
        /// Wait in a milliseconds
        /// </summary>
        /// <param name="ms">Millisecond to wait</param>
        public void Delayms(int ms)
        {
            // Only negative values are rejected. Zero passes through to DelayScript, and no upper
            // bound is needed because the value is already in milliseconds and is not scaled.
            if (ms < 0)
            {
                throw new ArgumentException("Value out of range");
            }

            // The waiting itself is done by the scripting form's DelayScript; this method adds
            // only the range check in front of it.
            smd3System.scriptingForm.DelayScript(ms);
        }

        /// <summary>
        /// Wait in seconds
        /// </summary>
        /// <param name="seconds">Seconds to wait</param>
        public void DelaySeconds(int seconds)
        {
            // The upper bound keeps seconds * 1000 inside Int32. 2147483 * 1000 = 2,147,483,000,
            // which is below int.MaxValue of 2,147,483,647, while 2147484 * 1000 = 2,147,484,000
            // would not fit in an int.
            if (seconds < 0 || seconds > 2147483)
            {
                throw new ArgumentException("Value out of range");
            }

            // Converts to milliseconds and takes the same DelayScript path as Delayms, so
            // DelaySeconds(2) waits exactly as long as Delayms(2000).
            smd3System.scriptingForm.DelayScript(seconds * 1000);
        }

        /// <summary>
        /// Select by the device ID
        /// </summary>
        /// <param name="device">Device ID</param>
        public bool Select(int device)
        {
            // The clear runs before the index is validated. After a false return or an
            // out-of-range exception, the only effect of the call is that clear. True is returned
            // only when the index is valid and that device reports smd3Connected.
            smd3System.ViewOverview.TickTreeviewClearBox();
            // Valid indices are 0 to Count-1 of smd3Array. With three devices, 2 passes while 3
            // and -1 throw; with no devices every index throws.
            if (device < smd3System.smd3Array.Count() && device >= 0)
            {
                // A known but disconnected device yields false rather than an exception, so a
                // script can tell an index that does not exist from a device that is offline.
                if (smd3System.smd3Array[device].smd3Connected)
                {
                    // The same index serves both smd3Array and the tree view, so the tree is
                    // expected to list devices in smd3Array order.
                    smd3System.ViewOverview.TickTreeviewCheckBox(device);
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            else
            {
                throw new ArgumentException("Value " + device + " out of range");
            }
        }

        /// <summary>
        /// Select by the device Name
        /// </summary>
        /// <param name="name">Device name</param>
        public bool Select(string name)
        {
            // Names are compared with ==, so matching is exact and case-sensitive. An unknown name
            // returns false and never throws, unlike the index overload, which throws on a bad
            // index.
            smd3System.ViewOverview.TickTreeviewClearBox();
            // Any is a separate full scan that only decides existence; the loop below searches
            // again to find the matching index.
            if (!smd3System.smd3Array.Any(x => x.nameSMD3 == name))
            {
                return false;
            }

            // Only the first device carrying the name decides the result. If two devices share a
            // name and the first is disconnected, false is returned without the second being
            // looked at.
            for (int i = 0; i < smd3System.smd3Array.Count(); i++)
            {
                if (smd3System.smd3Array[i].nameSMD3 == name)
                {
                    if (smd3System.smd3Array[i].smd3Connected)
                    {
                        smd3System.ViewOverview.TickTreeviewCheckBox(i);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Select multiple device with the device ID
        /// </summary>
        /// <param name="devices">Array of device ID</param>
        public bool Select(int[] devices)
        {
            // Ticks devices one by one in array order and stops at the first problem. For example,
            // with three connected devices and devices {0, 2, 5}, indices 0 and 2 are ticked and
            // then 5 throws, leaving 0 and 2 ticked. A disconnected entry returns false in the
            // same way, with earlier entries still ticked. An empty array returns true with
            // nothing ticked.
            smd3System.ViewOverview.TickTreeviewClearBox();
            for (int i = 0; i < devices.Count(); i++)
            {
                // Uses the same 0 to Count-1 rule as the single-index overload. Repeated indices
                // are not filtered, so TickTreeviewCheckBox is simply called again for the same
                // index.
                if (devices[i] < smd3System.smd3Array.Count() && devices[i] >= 0)
                {
                    if (smd3System.smd3Array[devices[i]].smd3Connected)
                    {
                        smd3System.ViewOverview.TickTreeviewCheckBox(devices[i]);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    throw new ArgumentException("Value " + devices[i] + " out of range");
                }
            }

            return true;
        }

        /// <summary>
        /// Select multiple device with the device name
        /// </summary>
        /// <param name="names">Device names</param>
        public bool Select(string[] names)
        {
            // Unlike the single-name overload, every device carrying a given name is ticked, not
            // only the first. A name with no match returns false, and so does any matching device
            // that is disconnected, with the ticks made before it left in place. An empty names
            // array returns true.
            smd3System.ViewOverview.TickTreeviewClearBox();
            for (int j = 0; j < names.Count(); j++)
            {
                // The existence check runs per name. For example, {"a", "missing"} ticks every
                // connected device named a, then returns false on the second entry.
                if (!smd3System.smd3Array.Any(x => x.nameSMD3 == names[j]))
                {
                    return false;
                }

                // All devices are scanned for each name, so a device whose name appears twice in
                // names gets TickTreeviewCheckBox called once per appearance.
                for (int i = 0; i < smd3System.smd3Array.Count(); i++)
                {
                    if (smd3System.smd3Array[i].nameSMD3 == names[j])
                    {
                        if (smd3System.smd3Array[i].smd3Connected)
                        {
                            smd3System.ViewOverview.TickTreeviewCheckBox(i);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Select all devices
        /// </summary>
        public void SelectAll()
        {
            // Starts from a cleared tree and then ticks all boxes in one call. No connection check
            // is made here, unlike the Select overloads, which test smd3Connected before each
            // tick.
            smd3System.ViewOverview.TickTreeviewClearBox();
            smd3System.ViewOverview.TickTreeviewAllBox();
        }

        /// <summary>
        /// Deselect all devices
        /// </summary>
        public void SelectNone()
        {
            // Performs the same clear step that every Select overload begins with, without ticking
            // anything afterwards.
            smd3System.ViewOverview.TickTreeviewClearBox();
        }

        /// <summary>
        /// Change the name of the device
        /// </summary>
        /// <param name="serial">Device to change serial number</param>
        /// <param name="name">New device name</param>
        public bool Name(string serial, string name)
        {
            // Renames the first device whose SerialNumber equals serial exactly; later devices
            // with the same serial are not touched. The new name is not compared with existing
            // names, so two devices can end up sharing one, and Select(string) would then reach
            // only the first of them. The assignment is made directly, not through
            // QueueInstruction.
            foreach (SMD3model x in smd3System.smd3Array)
            {
                if (x.SerialNumber == serial)
                {
                    x.nameSMD3 = name;
                    return true;
                }
            }
            // A false result means no device carries that serial, and nothing has been changed.
            return false;
        }

        /// <summary>
        /// Add a device with serial number
        /// </summary>
        /// <param name="serialNumber">Device to add serial number</param>
        public bool Add(string serialNumber)
        {
            // Distinct drops repeated port names, so no port is probed twice in the loop below.
            string[] ports = SerialPort.GetPortNames().Distinct().ToArray();
            List<string> storePortArray = new List<string>();
            foreach (string t in ports)
            {
                if (t.Contains("COM"))
                {
                    storePortArray.Add(t);
                }
            }

            storePortArray.Sort();
            // Probes each port in the order GetPortNames returned them. A ComPortSMD3 is created
            // for the port at 115200 baud, pinged, and its reported Serial compared with the
            // requested one. The first port that both answers and matches is added to the system
            // under that port name.
            foreach (string item in ports)
            {
                ComPortSMD3 ser = new ComPortSMD3(item, 115200);
                // The && short-circuits, so Serial is read only after Ping has succeeded on that
                // port.
                if (ser.Ping() && ser.Serial == serialNumber)
                {
                    
                    // The same 115200 rate used for probing is passed to AddSMD3, so the device is
                    // registered at the rate at which it answered.
                    smd3System.AddSMD3(serialNumber, item, 115200);
                    return true;
                }
                // Checked after each port that did not match, so a stop request from the scripting
                // form ends the search with false before the next port is probed, rather than
                // after all of them.
                if (smd3System.scriptingForm.GetStopExecution())
                {
                    return false;

                }
            }

            // Reached when no port matched, including the case where the machine reports no serial
            // ports at all.
            return false;
        }

        /// <summary>
        /// Remove a device from the system
        /// </summary>
        /// <param name="serialNumber">Device to remove serial number</param>
        public bool Remove(string serialNumber)
        {
            // Removes only the first device with the given serial, from the system and then from
            // the overview tree, in that order. The method returns straight after, so the foreach
            // takes no further step once the removal is done. An unknown serial returns false and
            // changes nothing.
            foreach (SMD3model item in smd3System.smd3Array)
            {
                if (item.SerialNumber == serialNumber)
                {
                    smd3System.RemoveSMD3(item);
                    smd3System.ViewOverview.removeDevice(item);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Remove all device from the system
        /// </summary>
        public void RemoveAll()
        {
            //Remove all devices from system
            smd3System.ClearSystem();
        }

        public void ConnectAll()
        {
            // Delegates entirely to the system. No selection or empty check is made here, unlike
            // the per-device operations below.
            smd3System.ConnectAllSMD3();
        }

        public void DisconnectAll()
        {
            // Like ConnectAll, passes straight through to the system with no selection check.
            smd3System.DisconnectAllSMD3();
        }

        // General Control Subsystem

        /// <summary>
        /// Return the serial number of the device selected
        /// </summary>
        public string[] Serial()
        {
            // An empty selection is reported as an error rather than returned as an empty array;
            // every per-device getter and setter below starts with the same guard.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            // The result array is sized from the selection at entry. Each lambda fills slot i
            // while the loop is still on that index, because QueueInstruction invokes it
            // synchronously.
            string[] res = new string[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].SerialNumber;
                });
            }
            return res;
        }

        /// <summary>
        /// Return the firmware version number
        /// </summary>
        public double[] FirmwareVersion()
        {
            // Fills one double per selected device from FirmwareVerion, with slot i matching
            // smd3SelectedArray[i]. No QueueFlags refresh is queued first, unlike the flag getters
            // further down.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].FirmwareVerion;
                });
            }
            return res;
        }

        /// <summary>
        /// Clear any fault condition. If the condition persists the motor will remain disabled.
        /// </summary>
        public void Clear()
        {
            // Calls Clearfaults on each selected device in turn, with no standby or mode
            // precondition. An exception from one device ends the loop, so devices after it are
            // not cleared.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].Clearfaults();
                });
            }
        }

        /// <summary>
        /// Load all settings from non-volatile memory (NVM)
        /// </summary>
        public void Load()
        {
            // Handles each device in selection order: refresh the flags, require
            // standbyStatusFlag, then load. Because check and action happen per device, a third
            // device that is not in standby throws after the first two have already loaded, and
            // the rest are left untouched.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                // This test must follow the QueueFlags call above. Testing first would judge the
                // device by whatever refresh happened to run last.
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    // Device state is reported as ArgumentException. The message carries the
                    // device name and code -1, the same text used by every standby check in this
                    // class.
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    // Queued as a separate instruction from the flag refresh, so QueueInstruction
                    // waits for the refresh to be marked ready before Load runs.
                    smd3System.smd3SelectedArray[i].Load();
                });
            }
        }

        /// <summary>
        /// Store all settings to non-volatile memory (NVM)
        /// </summary>
        public void Store()
        {
            // Has no standby precondition, unlike Load and FactoryReset; Store is queued straight
            // away for each selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].Store();
                });
            }
        }

        /// <summary>
        /// Reset factory defaults for all settings.
        /// </summary>
        public void FactoryReset()
        {
            // Follows the same refresh, standby check and action sequence as Load, with
            // ResetFactoryDefaults as the action. A device not in standby ends the loop, leaving
            // devices earlier in the selection already reset.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].ResetFactoryDefaults();
                });
            }
        }

        /// <summary>
        /// Set identification status
        /// </summary>
        public void Identify(bool value)
        {
            // Sends the same value to every selected device through Ident, with no flag refresh or
            // precondition.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].Ident(value);
                });
            }
        }

        /// <summary>
        /// Return identification status
        /// </summary>
        public bool[] Identify()
        {
            // Reads identStatusFlag without queueing QueueFlags first, whereas IdentModeActiveFlag
            // reads the same field after a refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].identStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Set driver operation mode
        /// </summary>
        /// <param name="value">Modes: 0 STEP, 2 POSITION, 4 BAKE, 5 HOME</param>
        public void Mode(int value)
        {
            // The mode value is validated once, before any device is touched. The per-device
            // standby check comes later, so a device not in standby throws only after earlier
            // devices in the selection have already switched mode.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            // Only values defined in the Mode enum are accepted, checked before any driver is
            // touched. The enum defines 0 to 5, so 1 and 3 are accepted too.
            if (!Enum.IsDefined(typeof(Mode), value))
            {
                throw new ArgumentException("Value out of range");
            }
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    // The int is cast straight to Mode; the Enum.IsDefined check above ensures the
                    // cast names a defined member.
                    smd3System.smd3SelectedArray[i].mode = (Mode)value;
                });
            }
        }

        /// <summary>
        /// Return driver operation mode
        /// </summary>
        public int[] Mode()
        {
            // Each slot holds the Mode value cast to int, so results use the same numbers that
            // Mode(int) accepts.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = (int)smd3System.smd3SelectedArray[i].mode;
                });
            }
            return res;
        }

        /// <summary>
        /// Select joystick operation mode
        /// </summary>
        /// <param name="value">0 single step, 1 continuous</param>
        public void JoystickMode(int value)
        {
            // Follows the same shape as Mode(int): Jsmode membership is checked once, then each
            // device gets a flag refresh, a standby check and the assignment, in that order.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            if (!Enum.IsDefined(typeof(Jsmode), value))
            {
                throw new ArgumentException("Value out of range");
            }
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].joystickMode = (Jsmode)value;
                });
            }
        }

        /// <summary>
        /// Return joystick operation mode
        /// </summary>
        public int[] JoystickMode()
        {
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                // Slot i is first filled by a direct read and then overwritten by the read inside
                // QueueInstruction. The value returned is therefore the one taken while the device
                // is marked busy.
                res[i] = (int)smd3System.smd3SelectedArray[i].joystickMode;
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = (int)smd3System.smd3SelectedArray[i].joystickMode;
                });
            }
            return res;
        }

        /// <summary>
        /// Select joystick mode with poti
        /// </summary>
        public void JoystickAutoSelect(bool value)
        {
            // Writes the flag on every selected device, with no standby or mode precondition.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].joystickAutoSelect = value;
                });
            }
        }

        /// <summary>
        /// Return if joystick mode is selected with poti
        /// </summary>
        public bool[] JoystickAutoSelect()
        {
            // Returns joystickAutoSelect as each model holds it, with no QueueFlags refresh
            // beforehand.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].joystickAutoSelect;
                });
            }
            return res;
        }

        /// <summary>
        /// Set if use an external enable on joystick port
        /// </summary>
        public void UseExternalEnable(bool value)
        {
            // Written on each selected device without any precondition or flag refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].useExternalEnable = value;
                });
            }
        }

        /// <summary>
        /// Return if use an external enable on joystick port
        /// </summary>
        public bool[] UseExternalEnable()
        {
            // Reads useExternalEnable per device; slot i matches smd3SelectedArray[i].
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].useExternalEnable;
                });
            }
            return res;
        }

        // General Information

        /// <summary>
        /// Return content of the Error Flags register
        /// </summary>
        public int[] ErrorFlags()
        {
            // Queues two steps per device: a QueueFlags refresh and then the read. No explicit
            // spin is needed between them, because the second QueueInstruction waits on
            // ScriptingInstructionInQueue before running. errorFlags is cast to int, so the whole
            // register comes back as one number per device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });

                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = (int)smd3System.smd3SelectedArray[i].errorFlags;
                });
            }
            return res;
        }

        /// <summary>
        /// Return temperature shorted error status
        /// </summary>
        public bool[] TemperatureSensorShortedFlag()
        {
            // Refreshes the flags before reading tshortErrorFlag. Two flag getters called one
            // after another therefore trigger two separate refreshes per device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });

                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].tshortErrorFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return temperature open error status
        /// </summary>
        public bool[] TemperatureSensorOpenFlag()
        {
            // Uses the same refresh-then-read pair as the other flag getters, returning
            // topenErrorFlag.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });

                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].topenErrorFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return temperature over error status
        /// </summary>
        public bool[] MotorOverTemperatureFlag()
        {
            // Returns tovrErrorFlag, read after a fresh QueueFlags on each selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });

                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].tovrErrorFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return motor short error status
        /// </summary>
        public bool[] MotorShortFlag()
        {
            // Returns motorShortErrorFlag per device; the read is queued behind that device's
            // refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].motorShortErrorFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return external inhibit error status
        /// </summary>
        public bool[] ExternalInhibitFlag()
        {
            // Returns the model's externalDisableErrorFlag, read after a refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].externalDisableErrorFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return emergency stop status
        /// </summary>
        public bool[] EmergencyStopFlag()
        {
            // Returns emergencyStopErrorFlag after a refresh. The flag is read only for selected
            // devices, whereas EmergencyStop acts on every device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].emergencyStopErrorFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return device inizialization status
        /// </summary>
        public bool[] ConfigurationErrorFlag()
        {
            // Returns configErrorFlag per device, read after that device's flags have been
            // refreshed.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].configErrorFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return content of the Status Flags register
        /// </summary>
        public int[] StatusFlags()
        {
            // Like ErrorFlags, casts the whole status register to int after a refresh, so a script
            // can test several status bits from one call.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = (int)smd3System.smd3SelectedArray[i].statusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return Joystick connected status
        /// </summary>
        public bool[] JoystickConnectedFlag()
        {
            // Returns jsconStatusFlag per device after a refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].jsconStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return negative limit reached input status
        /// </summary>
        public bool[] LimitNegativeFlag()
        {
            // Returns limitNegativeStatusFlag after a refresh. This is the input state, separate
            // from LimitNegativeEnable, which reports the limitNegativeEnable setting.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].limitNegativeStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return positive limit reached input status
        /// </summary>
        public bool[] LimitPositiveFlag()
        {
            // Returns limitPositiveStatusFlag per device after a refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].limitPositiveStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return external enable input status
        /// </summary>
        public bool[] ExternalEnableFlag()
        {
            // Returns extenStatusFlag after a refresh; the setting written by UseExternalEnable is
            // read separately through useExternalEnable.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].extenStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return device ident mode enabled status
        /// </summary>
        public bool[] IdentModeActiveFlag()
        {
            // Reads the same identStatusFlag as Identify(), but only after a QueueFlags refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].identStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return if motor standby is enabled
        /// </summary>
        public bool[] MotorStandbyFlag()
        {
            // Returns standbyStatusFlag after a refresh. This is the same flag the standby-guarded
            // setters and MoveRelative test before acting.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].standbyStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return when bake mode is activated
        /// </summary>
        public bool[] BakeActiveFlag()
        {
            // Returns bakeStatusFlag per device after a refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].bakeStatusFlag;
                });
            }
            return res;
        }

        /// <summary>
        /// Return when the target velocity is reached
        /// </summary>
        public bool[] TargetVelocityReachedFlag()
        {
            // Returns atSpeedStatusFlag per device after a refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].atSpeedStatusFlag;
                });
            }
            return res;
        }

        // Motor Control

        /// <summary>
        /// Move motor in Velocity mode with specified 'Start frequency'
        /// </summary>
        /// <param name="value">Move "+" or "-"</param>
        public void MoveVelocity(string value)
        {
            // The direction string is checked before the selection, so MoveVelocity("x") with
            // nothing selected reports the invalid value, not the empty selection. Only the exact
            // one-character strings "+" and "-" pass.
            if (value != "+" && value != "-")
            {
                throw new ArgumentException("Value not valid, set '+' for positive direction or '-' for negative direction");
            }

            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                // The fault test comes before the mode test, so a faulted device that is also in
                // the wrong mode reports -7, not -6.
                if (smd3System.smd3SelectedArray[i].GetFault())
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -7 Not possibile when motor disabled");
                }
                // Velocity moves require Mode.Remote; any other mode throws -6 for that device and
                // stops the loop.
                if (smd3System.smd3SelectedArray[i].mode != Valberio.Equipment.SMD3_1.Mode.Remote)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -6 Not possibile in mode");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    // The validated direction string is passed to RunVelocity unchanged.
                    smd3System.smd3SelectedArray[i].RunVelocity(value);
                });
            }
        }

        /// <summary>
        /// Move motor to specified 'Absolute position'
        /// </summary>
        /// <param name="value">Move position</param>
        public void MoveAbsolute(int value)
        {
            // The bound is symmetric around zero, from -ptarget256_max to +ptarget256_max. It is
            // checked before the selection, so an out-of-range target throws even when nothing is
            // selected.
            if (value < -SMD3model.ptarget256_max || value > SMD3model.ptarget256_max)
            {
                throw new ArgumentException("Value out of range");
            }

            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                // Unlike the other precondition waits in this class, this one sleeps 1 ms per poll
                // instead of spinning without pause.
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue)
                {
                    Thread.Sleep(1);
                }
                // Applies the same fault and Remote mode tests as MoveVelocity, with no standby
                // test, unlike MoveRelative.
                if (smd3System.smd3SelectedArray[i].GetFault())
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -7 Not possibile when motor disabled");
                }
                if (smd3System.smd3SelectedArray[i].mode != Valberio.Equipment.SMD3_1.Mode.Remote)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -6 Not possibile in mode");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    // The target value is checked once before the loop and then sent unchanged to
                    // every selected device.
                    smd3System.smd3SelectedArray[i].RunAbsolute(value);
                });
            }
        }

        /// <summary>
        /// Move motor to specified 'Relative position'
        /// </summary>
        /// <param name="value">Move position</param>
        public void MoveRelative(int value)
        {
            // Uses the same ±ptarget256_max bound as MoveAbsolute, checked before the selection.
            if (value < -SMD3model.ptarget256_max || value > SMD3model.ptarget256_max)
            {
                throw new ArgumentException("Value out of range");
            }

            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (smd3System.smd3SelectedArray[i].GetFault())
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -7 Not possibile when motor disabled");
                }
                if (smd3System.smd3SelectedArray[i].mode != Valberio.Equipment.SMD3_1.Mode.Remote)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -6 Not possibile in mode");
                }
                // Runs three tests in order: fault (-7), Remote mode (-6), standby (-1). A
                // fault-free device in Remote mode that is still moving therefore fails with -1.
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].RunRelative(value);
                });
            }
        }

        /// <summary>
        /// Start bake to 'Bake temperature'
        /// </summary>
        public void StartBake()
        {
            // Needs a fault-free device in Mode.Bake; no standby test is made. Devices are checked
            // and started one at a time, so a device in the wrong mode ends the loop after earlier
            // devices have already started baking.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (smd3System.smd3SelectedArray[i].GetFault())
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -7 Not possibile when motor disabled");
                }
                if (smd3System.smd3SelectedArray[i].mode != Valberio.Equipment.SMD3_1.Mode.Bake)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -6 Not possibile in mode");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].RunBake();
                });
            }
        }

        /// <summary>
        /// Move motor in specified 'Home direction'
        /// </summary>
        /// <param name="value">Start direction "+" or "-"</param>
        public void StartHome(string value)
        {
            // Uses the same direction-string rule as MoveVelocity, then per device a fault test
            // and a Mode.Home test before RunHome receives the direction.
            if (value != "+" && value != "-")
            {
                throw new ArgumentException("Value not valid, set '+' for positive direction or '-' for negative direction");
            }

            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (smd3System.smd3SelectedArray[i].GetFault())
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -7 Not possibile when motor disabled");
                }
                if (smd3System.smd3SelectedArray[i].mode != Valberio.Equipment.SMD3_1.Mode.Home)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -6 Not possibile in mode");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].RunHome(value);
                });
            }
        }

        /// <summary>
        /// Stop the motor, generate a fault and disable driver
        /// </summary>
        public void Stop()
        {
            // Queues Stop on each selected device, with no flag refresh or precondition beyond a
            // non-empty selection.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].Stop();
                });
            }
        }

        /// <summary>
        /// Force the motor moves to a stop with deceleration set
        /// </summary>
        public void QuickStop()
        {
            // Calls SafeStop, not Stop, on each selected device; like Stop it checks nothing
            // beyond a non-empty selection.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].SafeStop();
                });
            }
        }

        /// <summary>
        /// Force the motors moves to a stop with defult deceleration
        /// </summary>
        public void EmergencyStop()
        {
            // Walks smd3Array, the whole system, instead of the selection, and has no empty check,
            // so with no devices it does nothing. Each device receives EmergencyStop and then a
            // QueueFlags refresh before the loop moves on, so devices are stopped one after
            // another.
            for (int i = 0; i < smd3System.smd3Array.Count(); i++)
            {
                QueueInstruction(smd3System.smd3Array[i], () =>
                {
                    smd3System.smd3Array[i].EmergencyStop();
                });

                // Queued behind the stop for the same device, so the refresh runs only after
                // EmergencyStop has returned.
                QueueInstruction(smd3System.smd3Array[i], () =>
                {
                    smd3System.smd3Array[i].QueueFlags();
                });
            }
        }

        // Settings

        /// <summary>
        /// Select where to read a temperature
        /// </summary>
        /// <param name="value">Motor temperature or board temperature</param>
        public void SensorSelect(int value)
        {
            // Tsel membership is checked once, before any device is written. There is no standby
            // requirement.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            if (!Enum.IsDefined(typeof(Tsel), value))
            {
                throw new ArgumentException("Value out of range");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].sensorSelect = (Tsel)value;
                });
            }
        }

        /// <summary>
        /// Read the sensor select
        /// </summary>
        public int[] SensorSelect()
        {
            // Each slot holds the Tsel value cast to int, matching the numbers SensorSelect(int)
            // accepts.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = (int)smd3System.smd3SelectedArray[i].sensorSelect;
                });
            }
            return res;
        }

        /// <summary>
        /// Read the motor temperature
        /// </summary>
        public double[] MotorTemperature()
        {
            // Reads motorTemperature as a double per device. This class has no setter for it.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }
            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].motorTemperature;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the motor current in running mode
        /// </summary>
        public void RunCurrent(double value)
        {
            // No range check is made at this layer; the value is assigned to runCurrent on each
            // selected device as given.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].runCurrent = value;
                });
            }
        }

        /// <summary>
        /// Read the motor current in running mode
        /// </summary>
        public double[] RunCurrent()
        {
            // Returns runCurrent per device, with slot i matching smd3SelectedArray[i].
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].runCurrent;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the motor current in acceleration and deceleration mode
        /// </summary>
        public void AccelerationCurrent(double value)
        {
            // Like RunCurrent, writes accelerationCurrent without a range check or standby test.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].accelerationCurrent = value;
                });
            }
        }

        /// <summary>
        /// Read the motor current in acceleration and deceleration mode
        /// </summary>
        public double[] AccelerationCurrent()
        {
            // Returns accelerationCurrent per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].accelerationCurrent;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the motor current in standstill mode
        /// </summary>
        public void HoldCurrent(double value)
        {
            // Writes holdCurrent on each selected device without a range check.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].holdCurrent = value;
                });
            }
        }

        /// <summary>
        /// Read the motor current in standstill mode
        /// </summary>
        public double[] HoldCurrent()
        {
            // Returns holdCurrent per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].holdCurrent;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the delay of the power-down mode
        /// </summary>
        public void PowerdownDelay(double value)
        {
            // Writes powerdownDelay without a range check; the unit is whatever the model's
            // property uses.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].powerdownDelay = value;
                });
            }
        }

        /// <summary>
        /// Read the delay of the power-down mode
        /// </summary>
        public double[] PowerdownDelay()
        {
            // Returns powerdownDelay per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].powerdownDelay;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the delay before the change to standstill current
        /// </summary>
        public void CurrentReductionDelay(double value)
        {
            // Writes currentReductionDelay on each selected device, with no precondition.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].currentReductionDelay = value;
                });
            }
        }

        /// <summary>
        /// Read the delay before the change to standstill current
        /// </summary>
        public double[] CurrentReductionDelay()
        {
            // Returns currentReductionDelay per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].currentReductionDelay;
                });
            }
            return res;
        }

        /// <summary>
        /// Select freewheel operation mode
        /// </summary>
        /// <param name="value">FREEWHEEL NONE, FREEWHEEL FREEWHEELING, FREEWHEEL PASSIVE BAKING</param>
        public void Freewheel(int value)
        {
            // Any value defined in the Freewheel enum is accepted; the check runs once before any
            // device is written.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            if (!Enum.IsDefined(typeof(Freewheel), value))
            {
                throw new ArgumentException("Value out of range");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].freewheel = (Freewheel)value;
                });
            }
        }

        /// <summary>
        /// Read the freewheel operation mode
        /// </summary>
        public int[] Freewheel()
        {
            // Each slot holds the Freewheel value cast to int.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = (int)smd3System.smd3SelectedArray[i].freewheel;
                });
            }
            return res;
        }

        /// <summary>
        /// Select microstep resolution
        /// </summary>
        public void Resolution(int value)
        {
            // The enum check throws "Value not valid" rather than the "Value out of range" text
            // the other enum setters use. Changing resolution also requires each device to be in
            // standby, tested per device after a refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }
            if (!Enum.IsDefined(typeof(Res), value))
            {
                throw new ArgumentException("Value not valid");
            }
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].resolution = (Res)value;
                });
            }
        }

        /// <summary>
        /// Read microstep resolution
        /// </summary>
        public int[] Resolution()
        {
            // Each slot holds the Res value cast to int, so results can be passed straight back to
            // Resolution(int).
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = (int)smd3System.smd3SelectedArray[i].resolution;
                });
            }
            return res;
        }

        /// <summary>
        /// Enable position limit stop
        /// </summary>
        /// <param name="value">Enable or disable</param>
        public void LimitsEnable(bool value)
        {
            // Writes limitsEnable on every selected device, with no precondition.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitsEnable = value;
                });
            }
        }

        /// <summary>
        /// Read if position limit stop enable
        /// </summary>
        public bool[] LimitsEnable()
        {
            // Returns limitsEnable per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].limitsEnable;
                });
            }
            return res;
        }

        /// <summary>
        /// Enable Positive limit switch for "Position Limit Stop"
        /// </summary>
        public void LimitPositiveEnable(bool value)
        {
            // Writes limitPositiveEnable without a precondition; the switch's current state is
            // read separately through LimitPositiveFlag.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitPositiveEnable = value;
                });
            }
        }

        /// <summary>
        /// Read if Positive limit switch enable
        /// </summary>
        public bool[] LimitPositiveEnable()
        {
            // Returns limitPositiveEnable per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].limitPositiveEnable;
                });
            }
            return res;
        }

        /// <summary>
        /// Enable Negative limit switch for "Position Limit Stop"
        /// </summary>
        public void LimitNegativeEnable(bool value)
        {
            // Writes limitNegativeEnable without a precondition.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitNegativeEnable = value;
                });
            }
        }

        /// <summary>
        /// Read if Negative limit switch enable
        /// </summary>
        public bool[] LimitNegativeEnable()
        {
            // Returns limitNegativeEnable per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].limitNegativeEnable;
                });
            }
            return res;
        }

        /// <summary>
        /// Select polarity of "Positive Limit Switch"
        /// </summary>
        public void LimitPositivePolarity(bool value)
        {
            // Convert.ToInt32 maps the bool to 0 or 1, and that number is cast to Polarity. false
            // therefore selects the Polarity member with value 0, and true the one with value 1.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitPositivePolarity = (Polarity)(Convert.ToInt32(value));
                });
            }
        }

        /// <summary>
        /// Read polarity of "Positive Limit Switch"
        /// </summary>
        public bool[] LimitPositivePolarity()
        {
            // Converts back with Convert.ToBoolean on the int value: 0 gives false and any other
            // value gives true. The round trip false→0→false and true→1→true therefore holds.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = Convert.ToBoolean((int)smd3System.smd3SelectedArray[i].limitPositivePolarity);
                });
            }
            return res;
        }

        /// <summary>
        /// Select polarity of "Negative Limit Switch"
        /// </summary>
        public void LimitNegativePolarity(bool value)
        {
            // Uses the same bool-to-0/1 mapping as LimitPositivePolarity, applied to
            // limitNegativePolarity.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitNegativePolarity = (Polarity)(Convert.ToInt32(value));
                });
            }
        }

        /// <summary>
        /// Read polarity of "Negative Limit Switch"
        /// </summary>
        public bool[] LimitNegativePolarity()
        {
            // Maps limitNegativePolarity back to bool the same way: 0 gives false, anything else
            // gives true.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = Convert.ToBoolean((int)smd3System.smd3SelectedArray[i].limitNegativePolarity);
                });
            }
            return res;
        }

        /// <summary>
        /// Select polarity of both limit switches
        /// </summary>
        public void LimitsPolarity(bool value)
        {
            // Writes both polarities as two separate queued instructions per device, positive
            // first. If the second write throws, that device keeps the new positive polarity and
            // the old negative one.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitPositivePolarity = (Polarity)(Convert.ToInt32(value));
                });

                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitNegativePolarity = (Polarity)(Convert.ToInt32(value));
                });
            }
        }

        /// <summary>
        /// Select stop mode of "Position Limit Stop"
        /// </summary>
        public void LimitsStopMode(bool value)
        {
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                // limitsStopMode is assigned once directly and then again inside QueueInstruction
                // with the same value, using the same bool-to-0/1 mapping as the polarity setters.
                smd3System.smd3SelectedArray[i].limitsStopMode = (StopMode)Convert.ToInt32(value);
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].limitsStopMode = (StopMode)Convert.ToInt32(value);
                });
            }
        }

        /// <summary>
        /// Read if stop mode is "Position Limit Stop"
        /// </summary>
        public bool[] LimitsStopMode()
        {
            // Maps the StopMode value back to bool: 0 gives false and anything else gives true.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = Convert.ToBoolean((int)smd3System.smd3SelectedArray[i].limitsStopMode);
                });
            }
            return res;
        }

        /// <summary>
        /// Set the acceleration
        /// </summary>
        public void Acceleration(double value)
        {
            // Writes acceleration on each selected device, with no range check here.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].acceleration = value;
                });
            }
        }

        /// <summary>
        /// Read the acceleration
        /// </summary>
        public double[] Acceleration()
        {
            // Returns acceleration per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].acceleration;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the decelaration
        /// </summary>
        public void Deceleration(double value)
        {
            // Writes deceleration on each selected device, with no range check here.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].deceleration = value;
                });
            }
        }

        /// <summary>
        /// Readthe  deceleration
        /// </summary>
        public double[] Deceleration()
        {
            // Returns deceleration per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].deceleration;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the start frequency
        /// </summary>
        public void StartFrequency(double value)
        {
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                // Checked against each device's current stepFrequency, read outside
                // QueueInstruction. For example, with stepFrequency 1000, a value of 1000 is
                // accepted and 1001 throws. Raising the start frequency above the current step
                // frequency therefore needs StepFrequency to be raised first.
                if (value > smd3System.smd3SelectedArray[i].stepFrequency)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " value not valid, must be equal to or lower than Step frequency");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].startFrequency = value;
                });
            }
        }

        /// <summary>
        /// Read the start frequency
        /// </summary>
        public double[] StartFrequency()
        {
            // Returns startFrequency per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].startFrequency;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the stop frequency
        /// </summary>
        public void StopFrequency(double value)
        {
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                // Follows the same rule as StartFrequency: the value must not exceed the device's
                // stepFrequency, or that device's name is reported and the loop stops.
                if (value > smd3System.smd3SelectedArray[i].stepFrequency)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " value not valid, must be equal to or lower than Step frequency");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].stopFrequency = value;
                });
            }
        }

        /// <summary>
        /// Read the stop frequency
        /// </summary>
        public double[] StopFrequency()
        {
            // Returns stopFrequency per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].stopFrequency;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the step frequency
        /// </summary>
        public void StepFrequency(double value)
        {
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                // Must be at least each device's startFrequency and stopFrequency. For example,
                // with start 200 and stop 300, 300 passes and 250 throws. Together the three
                // setters keep start and stop at or below step, so the order matters: lower start
                // or stop before lowering step, and raise step before raising start or stop.
                if (value < smd3System.smd3SelectedArray[i].startFrequency || value < smd3System.smd3SelectedArray[i].stopFrequency)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " value not valid, must be equal to or greater than Stop frequency and Start frequency");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].stepFrequency = value;
                });
            }
        }

        /// <summary>
        /// Read the step frequency
        /// </summary>
        public double[] StepFrequency()
        {
            // Returns the configured stepFrequency, not the live value reported by
            // ActualStepFrequency.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].stepFrequency;
                });
            }
            return res;
        }

        /// <summary>
        /// Read the actual step frequency
        /// </summary>
        public double[] ActualStepFrequency()
        {
            // Read-only: returns actualStepFrequency per device, with no setter and no flag
            // refresh.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].actualStepFrequency;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the actual position
        /// </summary>
        public void ActualPosition(int value)
        {
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }
            // Bounded by ptarget256_min and ptarget256_max, whereas the moves use -ptarget256_max
            // as their lower bound. Here the range check follows the selection check, the reverse
            // of the order in MoveAbsolute.
            if (value < SMD3model.ptarget256_min || value > SMD3model.ptarget256_max)
            {
                throw new ArgumentException("Value out of range");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;

                // Overwriting the position requires standby, tested after a fresh QueueFlags for
                // that device.
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    // Writes go to actualPosition_W while ActualPosition() reads actualPosition_R,
                    // two separate members of the model.
                    smd3System.smd3SelectedArray[i].actualPosition_W = value;
                });
            }
        }

        /// <summary>
        /// Read the actual position
        /// </summary>
        public double[] ActualPosition()
        {
            // Returns doubles even though the setter takes an int, because actualPosition_R is
            // read into a double array.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].actualPosition_R;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the relative position
        /// </summary>
        public void RelativePosition(int value)
        {
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }
            // Uses the same ptarget256_min to ptarget256_max bound as ActualPosition, checked
            // before any device is touched.
            if (value < SMD3model.ptarget256_min || value > SMD3model.ptarget256_max)
            {
                throw new ArgumentException("Value out of range");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                // Like ActualPosition, requires standby on each device, tested after a refresh; a
                // running device ends the loop with -1.
                if (!smd3System.smd3SelectedArray[i].standbyStatusFlag)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -1 Stop motor first");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    // Writes go to relativePosition_W, while the getter reads relativePosition_R.
                    smd3System.smd3SelectedArray[i].relativePosition_W = value;
                });
            }
        }

        /// <summary>
        /// Read the relative position
        /// </summary>
        public double[] RelativePosition()
        {
            // Returns relativePosition_R per selected device as a double.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].relativePosition_R;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the zero waiting time
        /// </summary>
        public void ZerowaitTime(double value)
        {
            // Writes zerowaitTime on each selected device, with no precondition.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].zerowaitTime = value;
                });
            }
        }

        /// <summary>
        /// Read the zero waiting time
        /// </summary>
        public double[] ZerowaitTime()
        {
            // Returns zerowaitTime per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].zerowaitTime;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the microstep transition
        /// </summary>
        public void MicrostepTransition(double value)
        {
            // Writes microstepTransition on each selected device, with no precondition.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].microstepTransition = value;
                });
            }
        }

        /// <summary>
        /// Read the microstep transition
        /// </summary>
        public double[] MicrostepTransition()
        {
            // Returns microstepTransition per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            double[] res = new double[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].microstepTransition;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the step edge
        /// </summary>
        public void StepEdge(bool value)
        {
            // Allowed only in Mode.StepDir. Unlike the other mode-gated operations, no fault test
            // comes before the mode test.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].QueueFlags();
                });
                while (smd3System.smd3SelectedArray[i].ScriptingInstructionInQueue) ;
                if (smd3System.smd3SelectedArray[i].mode != Valberio.Equipment.SMD3_1.Mode.StepDir)
                {
                    throw new ArgumentException(smd3System.smd3SelectedArray[i].nameSMD3 + " ERR -6 Not possibile in mode");
                }
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    // The bool goes through Convert.ToInt32 to 0 or 1 and is cast to Edge, the
                    // same mapping the polarity setters use.
                    smd3System.smd3SelectedArray[i].stepEdge = (Edge)Convert.ToInt32(value);
                });
            }
        }

        /// <summary>
        /// Read the step edge
        /// </summary>
        public bool[] StepEdge()
        {
            // Maps stepEdge back to bool: 0 gives false and any other value gives true.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = Convert.ToBoolean((int)smd3System.smd3SelectedArray[i].stepEdge);
                });
            }
            return res;
        }

        /// <summary>
        /// Select step interpolation operation mode
        /// </summary>
        /// <param name="value">Enable or disable</param>
        public void StepInterpolation(bool value)
        {
            // Writes stepInterpolation without a mode test, although StepEdge requires
            // Mode.StepDir.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].stepInterpolation = value;
                });
            }
        }

        /// <summary>
        /// Read step edge interpolation mode
        /// </summary>
        public bool[] StepInterpolation()
        {
            // Returns stepInterpolation per selected device.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            bool[] res = new bool[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].stepInterpolation;
                });
            }
            return res;
        }

        /// <summary>
        /// Set the baking of actuator, unit with °C
        /// </summary>
        public void BakeTemperature(int value)
        {
            // Whole degrees only, since the value is an int. It is written without a range check
            // or mode test, so it can be set before the device is switched to Mode.Bake.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    smd3System.smd3SelectedArray[i].bakeTemperature = value;
                });
            }
        }

        /// <summary>
        /// Read the baking of actuator, unit with °C
        /// </summary>
        public int[] BakeTemperature()
        {
            // Returns bakeTemperature per device as int, matching the setter's type.
            if (smd3System.smd3SelectedArray.Count() == 0)
            {
                throw new ArgumentException("No devices selected");
            }

            int[] res = new int[smd3System.smd3SelectedArray.Count()];
            for (int i = 0; i < smd3System.smd3SelectedArray.Count(); i++)
            {
                QueueInstruction(smd3System.smd3SelectedArray[i], () =>
                {
                    res[i] = smd3System.smd3SelectedArray[i].bakeTemperature;
                });
            }
            return res;
        }



    }
}
