/*
 * Wraps an SMD3 device reached over a serial port and defines timestamped log entries with their
 * event argument wrapper. Each device call opens the port, runs one command or query, then
 * disconnects. Identify and Ping act only when the device's port is not already open. Ping records
 * the queried serial and whether the device answered.
 */
using System;
using System.Threading.Tasks;
using Valberio.Equipment.SMD3_1;

namespace SMD3_Software
{
    /// <summary>
    /// Kind of a log entry written to the command line.
    /// </summary>
    public enum Level { Output, Debug_Pause, Debug_Resume, Debug_Error }

    public class EventLogEntry
    {
        public DateTime Timestamp { get; private set; }
        public Level Level { get; private set; }
        public string Message { get; private set; }
        public EventLogEntry(Level level, string message)
        {
            // The timestamp is the local clock time at construction, and all properties are set
            // only here.
            Timestamp = DateTime.Now;
            Level = level;
            Message = message;
        }
    }

    public class EventLogEntryEventArgs
    {
        private readonly EventLogEntry _entry;

        public EventLogEntry Entry
        {
            get { return _entry; }
        }

        public EventLogEntryEventArgs(EventLogEntry entry)
        {
            _entry = entry;
        }
    }

    #region  Communication Port SMD3

    public class ComPortSMD3
    {
        public string Serial
        {
            get { return serial; }
            set
            {
                serial = value;
            }
        }

        private string _port;
        /// <summary>
        /// Starts empty, so Serial reads "" until a Ping succeeds.
        /// </summary>
        private string serial = "";
        private int _baud;
        private SMD3 _smd3;
        public bool FoundSMD3;

        public ComPortSMD3(string port, int baud)
        {
            _port = port;
            _baud = baud;
            _smd3 = new SMD3();
        }

        /// <summary>
        /// An empty port makes Disconnect skip the device call.
        /// </summary>
        public ComPortSMD3()
        {
            _port = "";
            _baud = 115200;
            _smd3 = new SMD3();
        }

        /// <summary>
        /// Returns true on every path, including when the device disconnect throws.
        /// </summary>
        public bool Disconnect()
        {
            if (_port != "" && _port != null)
            {

                try
                {
                    _smd3.Disconnect();
                    return true;
                }
                catch (Exception)
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Sends the identify flag only when the port is not yet open. It returns false if the port
        /// was open or any step threw, and a disconnect is attempted after a failure.
        /// </summary>
        public bool Identify(bool ident)
        {
            if (!_smd3.portIsOpen)
            {
                try
                {
                    _smd3.Connect(_port, _baud);
                    _smd3.OperationParameters.Identify.Command(ident);
                    _smd3.Disconnect();
                    return true;
                }
                catch (Exception)
                {
                    _smd3.Disconnect();
                    return false;
                }
            }

            return false;
        }

        public bool Ping()
        {
            if (!_smd3.portIsOpen)
            {
                try
                {
                    _smd3.Connect(_port, _baud);
                    // Serial is assigned before disconnecting, so a throwing Disconnect leaves the
                    // new serial set while FoundSMD3 becomes false.
                    Serial = _smd3.OperationParameters.Serial.Query();
                    _smd3.Disconnect();
                    FoundSMD3 = true;
                    return true;
                }
                catch (Exception)
                {
                    _smd3.Disconnect();
                    FoundSMD3 = false;
                    return false;
                }
            }

            FoundSMD3 = false;
            return false;
        }

        /// <summary>
        /// Uses the given port at 115200 baud, not the stored fields, and skips the open-port
        /// check. It returns "" on any failure and leaves Serial and FoundSMD3 untouched.
        /// </summary>
        public async Task<string> AsyncPing(string port)
        {
            string _serial = "";

            await Task.Run(() =>
            {
                try
                {
                    _smd3.Connect(port, 115200);
                    _serial = _smd3.OperationParameters.Serial.Query();
                    _smd3.Disconnect();
                }
                catch (Exception)
                {
                    _smd3.Disconnect();
                }
            });

            // The lambda writes the captured local, which is read only after the await completes.
            return _serial;
        }
    }

    #endregion
}
