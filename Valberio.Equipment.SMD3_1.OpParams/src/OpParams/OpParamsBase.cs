/*
 * Wraps one device parameter, identified by its Mnemonic, behind a request callback that takes the
 * mnemonic plus string arguments and returns the reply fields. _Command writes a value as an
 * integer string, and _Query reads the first reply field back as an integer, enum or other
 * convertible type. When the emulate flag is set, neither method calls the callback; both read or
 * write EmulatedValue instead. EmulatedValue starts at the derived EmulatedValueDefault. Array
 * types are refused in both directions.
 */
using System;
using System.IO;

namespace Valberio.Equipment.SMD3_1.OpParams
{
    public abstract class OpParamsBase<T>
    {
        public OpParamsBase(OpParamsClass opParams, SendReceiveCallback sendReceiveMethod, bool emulate)
        {
            _SendReceive = sendReceiveMethod;
            EmulationMode = emulate;
            EmulatedValue = EmulatedValueDefault;
            this.OpParams = opParams;
        }
        public delegate string[] SendReceiveCallback(string mnemonic, string[] arguments);
        private SendReceiveCallback _SendReceive;
        private bool EmulationMode;

        protected OpParamsClass OpParams;

        public abstract string Mnemonic { get; }

        /// <summary>
        /// Every request sent by this parameter is prefixed with its own Mnemonic. The no-argument
        /// overload sends an empty argument list.
        /// </summary>
        protected string[] SendReceive(string[] arguments) { return _SendReceive(this.Mnemonic, arguments); }
        protected string[] SendReceive() { return SendReceive(new string[] { }); }

        protected abstract T EmulatedValueDefault { get; }
        public T EmulatedValue { get; set; }

        /// <summary>
        /// The value goes through Convert.ToInt32, so an enum member with value 3 is sent as "3"
        /// and a double 2.5 rounds to even and is sent as "2". A reply with no fields counts as
        /// success.
        /// </summary>
        protected void _Command(T value)
        {
            if (typeof(T).IsArray) throw new System.NotImplementedException();
            if (EmulationMode)
            {
                EmulatedValue = value;
                return;
            }
            string[] readResponse = this.SendReceive(new string[] { Convert.ToInt32(value).ToString() });
            if (readResponse.Length == 0) return;

            // The specific codes must be tested before the bare "ERR" check, because "ERR -2" and
            // "ERR -1" also contain "ERR".
            if (readResponse[0].Contains("ERR -2")) throw new System.IO.InvalidDataException(string.Join(",", readResponse));
            else if (readResponse[0].Contains("ERR -1")) throw new System.InvalidOperationException(string.Join(",", readResponse));
            else if (readResponse[0].Contains("ERR")) throw new System.Exception(string.Join(",", readResponse));
        }

        protected T _Query()
        {
            if (typeof(T).IsArray) throw new System.NotImplementedException();
            if (EmulationMode) return EmulatedValue;

            string[] readResponse = this.SendReceive();
            if (readResponse[0].Contains("ERR"))
                throw new InvalidDataException(string.Join(",", readResponse));
            Int32 returnValueInt;
            // A numeric first field may be followed by text in parentheses; only the part before
            // '(' is parsed, so "12(abc)" yields 12.
            int enclosingCharLocation = readResponse[0].IndexOf('(');
            if (enclosingCharLocation != -1)
                returnValueInt = Convert.ToInt32(readResponse[0].Substring(0, enclosingCharLocation));
            else
                returnValueInt = Convert.ToInt32(readResponse[0]);
            // Enums need Enum.ToObject because Convert.ChangeType cannot produce an enum type from
            // an Int32.
            if (typeof(T).IsEnum)
            {
                return (T)Enum.ToObject(typeof(T), returnValueInt);
            }
            else
            {
                return (T)Convert.ChangeType(returnValueInt, typeof(T));
            }
        }
    }
}
