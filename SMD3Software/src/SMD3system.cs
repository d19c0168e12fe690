using Valberio.Equipment.SMD3_1;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SMD3_Software
{
    /// <summary>
    /// Root model of the project, serialized to save and reload it; fields marked XmlIgnore are
    /// rebuilt at runtime and are never written to the project file.
    /// </summary>
    [Serializable]
    public class SMD3system
    {
        // SMD3 array parameters
        public System.Collections.Generic.List<SMD3model> smd3Array = new System.Collections.Generic.List<SMD3model>();
        /// <summary>
        /// Registered views notified by NotifyObservers; not serialized, so observers must register
        /// again after a project is loaded.
        /// </summary>
        private System.Collections.ArrayList viewList = new System.Collections.ArrayList();
        
        // Forms parameters
        public bool ProjectExplorer = true;
        public bool DeviceProperties = true;

        // SMD3 selected array
        [System.Xml.Serialization.XmlIgnore]
        public System.Collections.Generic.List<SMD3model> smd3SelectedArray = new System.Collections.Generic.List<SMD3model>();
        /// <summary>
        /// Form references belong to the running session only and are excluded from XML so a saved
        /// project holds no UI objects.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ViewOverview ViewOverview;
        [System.Xml.Serialization.XmlIgnore]
        public ViewProperty ViewProperty;
        [System.Xml.Serialization.XmlIgnore]
        public ViewMotorMotion viewMotorMotion;
        [System.Xml.Serialization.XmlIgnore]
        public CommandLine commandLine;
        [System.Xml.Serialization.XmlIgnore]
        public ScriptingForm scriptingForm;

        //Persitance Forms coordinates
        public int viewMotormotion_x;
        public int viewMotormotion_y;

        /// <summary>
        /// Compared in CompareSystems, so toggling this flag alone makes a saved project differ
        /// from the current one.
        /// </summary>
        public bool ControllerSystemFormActive;

        // Project properties
        public string SystemName;
        public string ProjectName;

        //Layout 
        public byte[] layout; // Layout of the docking form, serialized/deserialized

        //project Handler for generic events
        public event EventHandler<EventArgs> SystemStatus;

        /// <summary>
        /// Adds a Smd3 to the array.
        /// </summary>
        /// <param name="paramName">Name</param>
        /// <param name="paramComport">ComPort of the device</param>
        /// <param name="paramBaudrate">Baudrate of the device</param>
        public void AddSMD3(string paramName, string paramComport, int paramBaudrate)
        {
            // Subscribe before NotifyObservers so a view reacting to the add already sees a model
            // whose updates reach SystemStatus.
            var Mod = new SMD3model(paramName, paramComport, paramBaudrate);

            smd3Array.Add(Mod);
            Mod.ModelUpdated += System_ConnectionChanged;

            NotifyObservers();
        }

        /// <summary>
        /// Adds event handlers to the SMD3 devices in the array.
        /// </summary>
        public void link_EventsHandler()
        {
            // Needed after deserialization: events are not serialized, so loaded models have no
            // ModelUpdated handler until this runs. Calling it twice subscribes twice and raises
            // SystemStatus twice per update.
            foreach (var item in smd3Array)
            {
                item.ModelUpdated += System_ConnectionChanged;
            }
        }

        void System_StandstillReached(object sender, EventArgs e)
        {

        }

        void System_ConnectionChanged(object sender, EventArgs e)
        {
            // Sender and args are dropped; subscribers get this system and null args, so they must
            // not read anything from EventArgs.
            SystemStatus?.Invoke(this, null);
        }

        /// <summary>
        /// Adds a simulated Smd3 to the array.
        /// </summary>
        /// <param name="paramName">Name</param>
        public void AddDummySMD3(string paramName)
        {
            // Simulated device built with no port or baud rate; it joins the same array and event
            // wiring as a real device.
            var Mod = new SMD3model(paramName);

            smd3Array.Add(Mod);
            Mod.ModelUpdated += System_ConnectionChanged; 

            NotifyObservers();
        }

        /// <summary>
        /// Allows to remove a Smd3 to the list.
        /// </summary>
        /// <param name="paramSMD3">SMD3model</param>
        public void RemoveSMD3(SMD3model paramSMD3)
        {
            // Stop the background worker before disconnecting so it does not keep using the port
            // while it closes. The device leaves the selection too.
            paramSMD3.BgwStop();
            paramSMD3.DisconnectSMD3();
            smd3Array.Remove(paramSMD3);
            smd3SelectedArray.Remove(paramSMD3);

            NotifyObservers();
        }

        /// <summary>
        /// Add a SMD3model to the selected array.
        /// </summary>
        /// <param name="paramSMD3">SMD3model</param>
        public void AddSelectedSMD3(SMD3model paramSMD3)
        {
            // Selection holds no duplicates; observers are only notified when the selection
            // actually changes.
            if (!smd3SelectedArray.Contains(paramSMD3))
            {
                smd3SelectedArray.Add(paramSMD3);
                NotifyObservers();
            }
        }

        /// <summary>
        /// Remove SMD3model from the selected array.
        /// </summary>
        /// <param name="paramSMD3">SMD3model</param>
        public void RemoveSelectedSMD3(SMD3model paramSMD3)
        {
            if (smd3SelectedArray.Contains(paramSMD3))
            {
                smd3SelectedArray.Remove(paramSMD3);
                NotifyObservers();
            }
        }

        /// <summary>
        /// Clear SMD3 array
        /// </summary>
        public void ClearSystem()
        {
            // Each device is stopped, paused and disconnected before the list is cleared so no
            // worker keeps running on an orphaned model.
            foreach (var item in smd3Array)
            {
                item.BgwStop();
                item.bgwPause = true;
                item.DisconnectSMD3();

            }
            smd3Array.Clear();
            smd3SelectedArray.Clear();
            NotifyObservers();
        }


        /// <summary>
        /// Clear SMD3 selected array
        /// </summary>
        public void ClearSelectedSMD3()
        {
            smd3SelectedArray.Clear();
            NotifyObservers();
        }

        /// <summary>
        /// Returns the list of selected Smd3.
        /// </summary>
        /// <returns>SMD3model list</returns>
        public System.Collections.Generic.List<SMD3model> GetSelectedSMD3()
        {
            // Returns the live list, not a copy; callers that change it bypass NotifyObservers.
            return smd3SelectedArray;
        }

        /// <summary>
        /// Connects all Smd3 in the list.
        /// </summary>
        public void ConnectAllSMD3()
        {
            foreach (var item in smd3Array)
            {
                // Already connected devices are skipped, so calling this again does not start a
                // second worker. No observer notification is sent here, unlike DisconnectAllSMD3.
                if (!item.smd3Connected)
                {
                    item.BgwStart();
                    item.bgwPause = false;
                }
            }
        }

        /// <summary>
        /// Disconnects all Smd3 in the list.
        /// </summary>
        public void DisconnectAllSMD3()
        {
            foreach (var item in smd3Array)
            {
                if (item.smd3Connected)
                {
                    // Pause the worker before disconnecting so it stops polling a port that is
                    // about to close.
                    item.bgwPause = true;
                    item.DisconnectSMD3();
                }
            }

            NotifyObservers();
        }

        /// <summary>
        /// Search for devices in the com ports.
        /// </summary>
        
        public async void SyncFindAllSMD3()
        {
            // async void: callers cannot await this or catch its exceptions, and ConnectAllSMD3
            // runs only after every ping has finished.
            string[] ports = System.IO.Ports.SerialPort.GetPortNames().Distinct().ToArray();
            var comPorts = new System.Collections.Generic.List<string>();

            foreach (var item in ports)
            {
                // Only COM ports are probed, in sorted order.
                if (item.Contains("COM"))
                {
                    comPorts.Add(item);
                }
            }

            comPorts.Sort();
            var tasks = new List<System.Threading.Tasks.Task<string>>();

            // One ping task per port, all started at once, so tasks[i] matches comPorts[i].
            // That index match is what lets a reply be mapped back to its port.
            foreach (var item in comPorts)
            {
                var comPortSMD3 = new ComPortSMD3();

                tasks.Add(comPortSMD3.AsyncPing(item));
            }

            foreach (var task in tasks)
            {
                var result = await task;

                // An empty result means no device answered on that port. A reply is applied only
                // when its serial number matches a device already in the array, and only the first
                // such device gets the port.
                if (result != "")
                {
                    foreach (var smd3model in smd3Array)
                    {
                        if (result == smd3model.SerialNumber)
                        {
                            // IndexOf finds this task's position, which equals the port index
                            // because both lists share the same order.
                            var index = tasks.IndexOf(task);
                            smd3model.comPort = comPorts[index];
                            break;
                        }
                    }
                }
            }

            ConnectAllSMD3();
        }

        /// <summary>
        /// Check if all devices (in the array) are connected
        /// </summary>
        public bool SystemConnected()
        {
            // Starts at true, so an empty array counts as connected.
            var result = true;
            foreach (var item in smd3Array)
            {
                result &= item.smd3Connected;
            }
            return result;
        }
        /// <summary>
        /// Define the type of movement of a Smd3 or the selected SMD3 list.
        /// </summary>
        /// <param name="motion">MotionType</param>
        /// <param name="smd"> SMD3model</param>
        public void SetMotionTypeSystem(SMD3model.MotionType motion, SMD3model smd)
        {
            // A null smd applies to every selected device; otherwise only the given device
            // changes. In both cases only devices in Remote mode are affected and others
            // are silently skipped. The same rule holds for the velocity and position setters and
            // the motion commands below.
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Remote)
                    {
                        item.motion = motion;
                    }
                }
            }
            else if (smd.mode == Mode.Remote)
            {
                smd.motion = motion;
            }
        }

        /// <summary>
        /// Define the type of velocity of a Smd3 or the selected SMD3 list.
        /// </summary>
        /// <param name="velocity">VelocityType</param>
        /// <param name="smd"> SMD3model</param>
        public void SetVelocityTypeSystem(SMD3model.VelocityType velocity, SMD3model smd)
        {
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Remote)
                    {
                        item.velocity = velocity;
                    }
                }
            }
            else if (smd.mode == Mode.Remote)
            {
                smd.velocity = velocity;
            }
        }

        /// <summary>
        /// Define the type of position of a Smd3 or the selected SMD3 list.
        /// </summary>
        /// <param name="position">PositionType</param>
        /// <param name="smd"> SMD3model</param>
        public void SetPositionTypeSystem(SMD3model.PositionType position, SMD3model smd)
        {
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Remote)
                    {
                        item.position = position;
                    }
                }
            }
            else if (smd.mode == Mode.Remote)
            {
                smd.position = position;
            }
        }

        /// <summary>
        /// Making the Smd3s turn in Velocity in one direction or the other.
        /// </summary>
        /// <param name="smd">SMD3model</param>
        /// <param name="direction">String</param>
        public void RunVelocitySystem(SMD3model smd, string direction)
        {
            // The direction string is passed through unchecked; SMD3model decides what values it
            // accepts.
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Remote)
                    {
                        item.RunVelocity(direction);
                    }
                }
            }
            else if (smd.mode == Mode.Remote)
            {
                smd.RunVelocity(direction);
            }

            NotifyObservers();
        }

        /// <summary>
        /// Positionning the Smd3s on an absolute position.
        /// </summary>
        /// <param name="smd">SMD3model</param>
        /// <param name="position">Int32</param>
        public void RunAbsoluteSystem(SMD3model smd, int position)
        {
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Remote)
                    {
                        item.RunAbsolute(position);
                    }
                }
            }
            else if (smd.mode == Mode.Remote)
            {
                smd.RunAbsolute(position);
            }

            NotifyObservers();
        }

        /// <summary>
        /// Positionning the Smd3s on an relative position.
        /// </summary>
        /// <param name="smd">SMD3model</param>
        /// <param name="position">Int32</param>
        public void RunRelativeSystem(SMD3model smd, int position)
        {
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Remote)
                    {
                        item.RunRelative(position);
                    }
                }
            }
            else if (smd.mode == Mode.Remote)
            {
                smd.RunRelative(position);
            }

            NotifyObservers();
        }

        /// <summary>
        /// Launch bake of the Smd3s
        /// </summary>
        /// <param name="smd">SMD3model</param>
        public void RunBakeSystem(SMD3model smd)
        {
            // Bake only reaches devices in Bake mode; devices in other modes are
            // skipped without notice.
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Bake)
                    {
                        item.RunBake();
                    }
                }
            }
            else if (smd.mode == Mode.Bake)
            {
                smd.RunBake();
            }

            NotifyObservers();
        }

        /// <summary>
        /// Searching home of the Smd3s
        /// </summary>
        /// <param name="smd">SMD3model</param>
        /// <param name="direction">String</param>
        public void RunHomeSystem(SMD3model smd, string direction)
        {
            // Homing only reaches devices in Home mode.
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Home)
                    {
                        item.RunHome(direction);
                    }
                }
            }
            else if (smd.mode == Mode.Home)
            {
                smd.RunHome(direction);
            }

            NotifyObservers();
        }

        /// <summary>
        /// Stopping the Smd3s
        /// </summary>
        public void StopSystem(SMD3model smd)
        {
            // Devices in any other mode are not told to stop. No observer notification is sent
            // here.
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    if (item.mode == Mode.Remote || item.mode == Mode.Bake || item.mode == Mode.Home)
                    {
                        item.Stop();
                    }
                }
            }
            else if (smd.mode == Mode.Remote || smd.mode == Mode.Bake || smd.mode == Mode.Home)
            {
                smd.Stop();
            }
        }

        /// <summary>
        /// Make an emergency stop request
        /// </summary>
        public void EmergencyStopSystem(SMD3model smd)
        {
            // A null smd reaches every device in the array, not just the selection, unlike the
            // other commands; a single device is stopped whatever its mode.
            if (smd == null)
            {
                foreach (var item in smd3Array)
                {
                    item.EmergencyStop();
                }
            }
            else
            {
                smd.EmergencyStop();
            }
        }

        /// <summary>
        /// Make an Safe stop request
        /// </summary>
        public void SafeStopSystem(SMD3model smd)
        {
            // A null smd reaches only the selected devices, with no mode filter.
            if (smd == null)
            {
                foreach (var item in smd3SelectedArray)
                {
                    item.SafeStop();
                }
            }
            else
            {
                smd.SafeStop();
            }
        }



        /// <summary>
        /// Clear fault all Smd3 devices
        /// </summary>
        public void ClearFaultsAllSMD3()
        {
            foreach (var item in smd3Array)
            {
                item.Clearfaults();
            }
        }

        /// <summary>
        /// Restore factory settings for all Smd3 devices
        /// </summary>
        public void ResetFactoryDefaults(System.Collections.Generic.List<SMD3model> array)
        {
            foreach (var item in array)
            {
                // Disconnected devices are skipped, so the reset only reaches the ones that are
                // currently reachable.
                if (item.smd3Connected)
                {
                    item.ResetFactoryDefaults();
                }
            }
        }

        /// <summary>
        /// Reset the origin position of the selected Smd3 devices
        /// </summary>
        public void ResetOriginPosition()
        {
            foreach (var item in smd3SelectedArray)
            {
                if (item.mode == Mode.Remote)
                {
                    // Only the model field is zeroed; writing it to the device depends on
                    // SMD3model.
                    item.actualPosition_W = 0;
                }
            }

            NotifyObservers();
        }
        /// <summary>
        /// Store settings for all Smd3 devices
        /// </summary>
        public void Store(System.Collections.Generic.List<SMD3model> array)
        {
            foreach (var item in array)
            {
                // Settings are stored only on connected devices; the others are skipped.
                if (item.smd3Connected)
                {
                    item.Store();
                }
            }
        }

        /// <summary>
        /// Read the temperature
        /// </summary>
        public void GetMotorTemperature(SMD3model smd3)
        {
            smd3.ReadTemperature();
        }

        public void ResetOutOfSyncSMD3()
        {
            foreach (var item in smd3Array)
            {
                // Out-of-sync devices are marked fully synced without any settings being compared
                // or transferred.
                if (item.DeviceConnection_state == SMD3model.DeviceConnection.Project_Device_OutOfSync)
                {
                    item.DeviceConnection_state = SMD3model.DeviceConnection.Project_Device_FullySync;
                }
            }
        }

        /// <summary>
        /// Compare current system with stored
        /// </summary>
        public bool CompareSystems(SMD3system CurrentSys, SMD3system StoredSys)
        {
            // Any exception, such as an empty array from the stored file hitting the [0] index,
            // makes the systems count as different instead of crashing the caller.
            try
            {
                var returnVal = true;

                returnVal &= Equals(CurrentSys.ProjectName, StoredSys.ProjectName);
                returnVal &= Equals(CurrentSys.SystemName, StoredSys.SystemName);
                returnVal &= Equals(CurrentSys.ControllerSystemFormActive, StoredSys.ControllerSystemFormActive);
                returnVal &= Equals(CurrentSys.viewMotormotion_x, StoredSys.viewMotormotion_x);
                returnVal &= Equals(CurrentSys.viewMotormotion_y, StoredSys.viewMotormotion_y);

                // Devices are compared by position, so the same devices in a different order count
                // as different.
                if (!Equals(CurrentSys.smd3Array.Count, StoredSys.smd3Array.Count)) return false;

                for (var i = 0; i < CurrentSys.smd3Array.Count; i++)
                {
                    // A null in the stored value always counts as a mismatch; for the array
                    // settings only element [0] is compared.
                    returnVal &= StoredSys.smd3Array[i].SerialNumber == null ? false : Equals(CurrentSys.smd3Array[i].SerialNumber, StoredSys.smd3Array[i].SerialNumber);

                    returnVal &= StoredSys.smd3Array[i]._startFrequency == null ? false : Equals(CurrentSys.smd3Array[i]._startFrequency[0], StoredSys.smd3Array[i]._startFrequency[0]);
                    returnVal &= StoredSys.smd3Array[i]._acceleration == null ? false : Equals(CurrentSys.smd3Array[i]._acceleration[0], StoredSys.smd3Array[i]._acceleration[0]);
                    returnVal &= StoredSys.smd3Array[i]._stepFrequency == null ? false : Equals(CurrentSys.smd3Array[i]._stepFrequency[0], StoredSys.smd3Array[i]._stepFrequency[0]);
                    returnVal &= StoredSys.smd3Array[i]._deceleration == null ? false : Equals(CurrentSys.smd3Array[i]._deceleration[0], StoredSys.smd3Array[i]._deceleration[0]);
                    returnVal &= StoredSys.smd3Array[i]._stopFrequency == null ? false : Equals(CurrentSys.smd3Array[i]._stopFrequency[0], StoredSys.smd3Array[i]._stopFrequency[0]);
                    returnVal &= StoredSys.smd3Array[i]._microstepTransition == null ? false : Equals(CurrentSys.smd3Array[i]._microstepTransition[0], StoredSys.smd3Array[i]._microstepTransition[0]);

                    // Equals(object, object) boxes the values; for array-typed fields it compares
                    // references, not contents.
                    returnVal &= Equals(CurrentSys.smd3Array[i]._holdCurrent, StoredSys.smd3Array[i]._holdCurrent);
                    returnVal &= Equals(CurrentSys.smd3Array[i]._currentReductionDelay, StoredSys.smd3Array[i]._currentReductionDelay);
                    returnVal &= Equals(CurrentSys.smd3Array[i]._powerdownDelay, StoredSys.smd3Array[i]._powerdownDelay);
                    returnVal &= Equals(CurrentSys.smd3Array[i]._runCurrent, StoredSys.smd3Array[i]._runCurrent);
                    returnVal &= Equals(CurrentSys.smd3Array[i]._accelerationCurrent, StoredSys.smd3Array[i]._accelerationCurrent);
                    returnVal &= Equals(CurrentSys.smd3Array[i].comPort, StoredSys.smd3Array[i].comPort);
                    returnVal &= Equals(CurrentSys.smd3Array[i].baudrate, StoredSys.smd3Array[i].baudrate);
                    returnVal &= Equals(CurrentSys.smd3Array[i].nameSMD3, StoredSys.smd3Array[i].nameSMD3);
                    returnVal &= Equals(CurrentSys.smd3Array[i].mode, StoredSys.smd3Array[i].mode);

                    returnVal &= Equals(CurrentSys.smd3Array[i].joystickMode, StoredSys.smd3Array[i].joystickMode);
                    returnVal &= Equals(CurrentSys.smd3Array[i].joystickAutoSelect, StoredSys.smd3Array[i].joystickAutoSelect);
                    returnVal &= Equals(CurrentSys.smd3Array[i].useExternalEnable, StoredSys.smd3Array[i].useExternalEnable);
                    returnVal &= Equals(CurrentSys.smd3Array[i].resolution, StoredSys.smd3Array[i].resolution);
                    returnVal &= Equals(CurrentSys.smd3Array[i].freewheel, StoredSys.smd3Array[i].freewheel);
                    returnVal &= Equals(CurrentSys.smd3Array[i].sensorSelect, StoredSys.smd3Array[i].sensorSelect);
                    returnVal &= Equals(CurrentSys.smd3Array[i].bakeTemperature, StoredSys.smd3Array[i].bakeTemperature);
                    returnVal &= Equals(CurrentSys.smd3Array[i].stepEdge, StoredSys.smd3Array[i].stepEdge);
                    returnVal &= Equals(CurrentSys.smd3Array[i].stepInterpolation, StoredSys.smd3Array[i].stepInterpolation);

                    returnVal &= Equals(CurrentSys.smd3Array[i].limitsEnable, StoredSys.smd3Array[i].limitsEnable);
                    returnVal &= Equals(CurrentSys.smd3Array[i].limitPositiveEnable, StoredSys.smd3Array[i].limitPositiveEnable);
                    returnVal &= Equals(CurrentSys.smd3Array[i].limitPositiveName, StoredSys.smd3Array[i].limitPositiveName);
                    returnVal &= Equals(CurrentSys.smd3Array[i].limitPositivePolarity, StoredSys.smd3Array[i].limitPositivePolarity);
                    returnVal &= Equals(CurrentSys.smd3Array[i].limitNegativeEnable, StoredSys.smd3Array[i].limitNegativeEnable);
                    returnVal &= Equals(CurrentSys.smd3Array[i].limitNegativeName, StoredSys.smd3Array[i].limitNegativeName);
                    returnVal &= Equals(CurrentSys.smd3Array[i].limitNegativePolarity, StoredSys.smd3Array[i].limitNegativePolarity);
                    returnVal &= Equals(CurrentSys.smd3Array[i].limitsStopMode, StoredSys.smd3Array[i].limitsStopMode);

                    returnVal &= Equals(CurrentSys.smd3Array[i].motion, StoredSys.smd3Array[i].motion);
                    returnVal &= Equals(CurrentSys.smd3Array[i].velocity, StoredSys.smd3Array[i].velocity);
                    returnVal &= Equals(CurrentSys.smd3Array[i].position, StoredSys.smd3Array[i].position);

                    returnVal &= Equals(CurrentSys.smd3Array[i].joystickAutoSelect, StoredSys.smd3Array[i].joystickAutoSelect);
                    returnVal &= Equals(CurrentSys.smd3Array[i].zerowaitTime, StoredSys.smd3Array[i].zerowaitTime);
                    returnVal &= Equals(CurrentSys.smd3Array[i].absolute, StoredSys.smd3Array[i].absolute);
                    returnVal &= Equals(CurrentSys.smd3Array[i].relative, StoredSys.smd3Array[i].relative);

                    returnVal &= Equals(CurrentSys.smd3Array[i].viewMotormotion_x, StoredSys.smd3Array[i].viewMotormotion_x);
                    returnVal &= Equals(CurrentSys.smd3Array[i].viewMotormotion_y, StoredSys.smd3Array[i].viewMotormotion_y);
                    returnVal &= Equals(CurrentSys.smd3Array[i].viewStatus_x, StoredSys.smd3Array[i].viewStatus_x);
                    returnVal &= Equals(CurrentSys.smd3Array[i].viewStatus_y, StoredSys.smd3Array[i].viewStatus_y);

                    returnVal &= Equals(CurrentSys.smd3Array[i].StatusFormActive, StoredSys.smd3Array[i].StatusFormActive);
                    returnVal &= Equals(CurrentSys.smd3Array[i].ControllerFormActive, StoredSys.smd3Array[i].ControllerFormActive);
                }

                // Every field is still evaluated after a mismatch; the result is true only if all
                // comparisons held.
                return returnVal;
            }
            catch
            {
                return false;
            }
        }


        //Implementing Observer-Pattern for model-view communication
        public void AddObserver(View paramView)
        {
            // ArrayList allows duplicates, so adding the same view twice makes it update twice per
            // notification.
            viewList.Add(paramView);
        }

        public void RemoveObserver(View paramView)
        {
            viewList.Remove(paramView);
        }

        public void NotifyObservers()
        {
            // Runs synchronously on the caller's thread; a view that changes viewList from inside
            // Update throws because the list changes during enumeration.
            foreach (View view in viewList)
            {
                view.Update(this);
            }
        }
    }
}
