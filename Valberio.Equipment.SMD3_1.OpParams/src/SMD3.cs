/*
 * Talks to the controller over a serial port using text lines. Each request is the mnemonic
 * followed by comma-separated arguments and ends with CRLF. Each reply starts with a hex status
 * word and a hex error word, which are decoded into ResponseFlag before the remaining fields are
 * returned to the parameter objects. Every Connect overload rebuilds OperationParameters with
 * SendReceive as the callback. The parameterless Connect switches to emulation with MotorStandby
 * preset and never opens the port.
 */
namespace Valberio.Equipment.SMD3_1
{
    public class SMD3
    {
        public ResponseFlags ResponseFlag { get; private set; }
        public OpParams.OpParamsClass OperationParameters;
        private System.IO.Ports.SerialPort sp;
        private bool EmulationMode;

        public bool portIsOpen { get { return sp.IsOpen; } }
        public string portName { get { return sp.PortName; } }
        public int portBaud { get { return sp.BaudRate; } }


        public SMD3() : this(new System.IO.Ports.SerialPort()) { }
        /// <summary>
        /// The port is only stored here; it is opened by Connect.
        /// </summary>
        public SMD3(System.IO.Ports.SerialPort serialPort)
        {
            OperationParameters = new OpParams.OpParamsClass(SendReceive);
            EmulationMode = false;
            this.sp = serialPort;
        }

        /// <summary>
        /// Emulation Mode
        /// </summary>
        public void Connect()
        {
            EmulationMode = true;
            this.ResponseFlag = new ResponseFlags();
            this.ResponseFlag.Status = ResponseFlags.States.MotorStandby;
            OperationParameters = new OpParams.OpParamsClass(SendReceive, EmulationMode, ResponseFlag);
        }
        public void Connect(string portName, int baudRate) { Connect(portName, baudRate, 2000, 2000); }
        /// <summary>
        /// An open port is closed first, because SerialPort does not allow PortName to be changed
        /// while open. Both buffers are discarded after opening so that leftover bytes are not read
        /// as a reply.
        /// </summary>
        public void Connect(string portName, int baudRate, int readTimeout, int writeTimeout)
        {
            EmulationMode = false;
            OperationParameters = new OpParams.OpParamsClass(SendReceive, EmulationMode, null);
            if (this.sp.IsOpen)
                Disconnect();
            this.sp.PortName = portName;
            this.sp.BaudRate = baudRate;
            this.sp.NewLine = "\r\n";
            this.sp.ReadTimeout = readTimeout;
            this.sp.WriteTimeout = writeTimeout;
            sp.Open();
            sp.DiscardInBuffer();
            sp.DiscardOutBuffer();
        }
        public void Disconnect()
        {
            // In emulation mode the port is left as it is.
            if (sp.IsOpen && EmulationMode == false)
                sp.Close();
        }

        private string[] SendReceive(string mnemonic, string[] arguments)
        {
            string command;
            // For example, mnemonic "M" with arguments {"5","2"} is sent as "M,5,2".
            if (arguments.Length == 0)
                command = mnemonic;
            else
                command = mnemonic + "," + string.Join(",", arguments);  // Add arguments if specified

            sp.WriteLine(command);
            // ReadLine blocks until CRLF arrives, or throws TimeoutException after ReadTimeout.
            string[] readResponse = sp.ReadLine().Split(',');
            if (readResponse.Length < 2)
                throw new System.IO.InvalidDataException(string.Join(",", readResponse));
            if (ResponseFlag == null) ResponseFlag = new ResponseFlags();
            // Both words are parsed as hex. For example, the reply "0041,0000,12" gives status
            // 0x41 (JoystickConnected | MotorStandby), no errors, and returns {"12"}.
            int statusTemp = System.Convert.ToInt32(readResponse[0], 16);
            // Values above 0xFFFF are rejected because both enums are ushort.
            if (statusTemp > ushort.MaxValue) throw new System.IO.InvalidDataException(string.Join(",", readResponse));
            this.ResponseFlag.Status = (ResponseFlags.States)statusTemp;
            statusTemp = System.Convert.ToInt32(readResponse[1], 16);
            if (statusTemp > ushort.MaxValue) throw new System.IO.InvalidDataException(string.Join(",", readResponse));
            this.ResponseFlag.Error = (ResponseFlags.Errors)statusTemp;

            // A reply with exactly two fields returns an empty array, which the command paths
            // treat as success.
            string[] returnValue = new string[readResponse.Length - 2];
            if (readResponse.Length > 2) System.Array.Copy(readResponse, 2, returnValue, 0, (readResponse.Length - 2));
            return returnValue;
        }
    }
}
