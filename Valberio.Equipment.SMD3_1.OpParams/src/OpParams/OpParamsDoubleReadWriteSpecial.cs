/*
 * Handles a double parameter whose device reply carries two numbers. The first is the value that
 * gets range-checked; the second is a separate reading. Query() returns the first, Query(out)
 * hands back the first through its out parameter and returns the second, and CommandQuery writes a
 * value and returns both. Command works like the plain read-write version. In emulation, every
 * path reads or writes the single EmulatedValue, so both numbers come back equal.
 */
using System;
using System.Globalization;
using System.IO;

namespace Valberio.Equipment.SMD3_1.OpParams
{
    public abstract class OpParamsDoubleReadWriteSpecial : OpParamsReadWrite<double>
    {
        private bool EmulationMode;

        protected abstract double MinimumValue { get; }
        protected abstract double MaximumValue { get; }

        public OpParamsDoubleReadWriteSpecial(OpParamsClass op, OpParamsBase<double>.SendReceiveCallback sendReceiveMethod, bool emulate) : base(op, sendReceiveMethod, emulate)
        {
            EmulationMode = emulate;
            EmulatedValue = EmulatedValueDefault;
        }

        public double[] CommandQuery(double value)
        {
            if (value > MaximumValue || value < MinimumValue) throw new System.ArgumentOutOfRangeException();
            if (EmulationMode)
            {
                EmulatedValue = value;
                return new double[] { EmulatedValue, EmulatedValue };
            }
            string[] readResponse = SendReceive(new string[] { value.ToString(CultureInfo.InvariantCulture) });
            // This path detects errors by comparing the first space-separated token to exactly
            // "ERR", whereas Command and Query() use Contains. So "ERR -1" throws here, but a
            // field such as "XERR" does not.
            if (readResponse[0].Split(' ')[0] == "ERR")
                throw new InvalidDataException(string.Join(",", readResponse));
            // The result is { first field, second field }. A reply with fewer than two fields
            // throws IndexOutOfRangeException.
            return new double[] { Convert.ToDouble(readResponse[0], CultureInfo.InvariantCulture), Convert.ToDouble(readResponse[1], CultureInfo.InvariantCulture) };
        }

        public override void Command(double value)
        {
            if (value > MaximumValue || value < MinimumValue) throw new System.ArgumentOutOfRangeException();
            if (EmulationMode)
            {
                EmulatedValue = value;
                return;
            }
            else
            {
                string[] readResponse = SendReceive(new string[] { value.ToString(CultureInfo.InvariantCulture) });
                // An empty reply body means the write was accepted.
                if (readResponse.Length == 0) return;
                if (readResponse[0].Contains("ERR")) throw new System.IO.InvalidDataException(string.Join(",", readResponse));
            }
        }

        public override double Query()
        {
            if (EmulationMode) return EmulatedValue;
            double userValue, returnValue;
            string[] readResponse = SendReceive();
            if (readResponse[0].Contains("ERR"))
                throw new InvalidDataException(string.Join(",", readResponse));
            // Only the first field is returned. The second is still parsed, so a reply missing it,
            // or with a non-numeric second field, throws.
            userValue = Convert.ToDouble(readResponse[0], CultureInfo.InvariantCulture);
            returnValue = Convert.ToDouble(readResponse[1], CultureInfo.InvariantCulture);
            if (userValue > MaximumValue || userValue < MinimumValue) throw new System.ArgumentOutOfRangeException();
            return userValue;
        }
        /// <summary>
        /// The range check applies only to the value passed out through user. The returned second
        /// value is not bounded. For example, a reply of "5","7" with a range of 0..10 sets user to
        /// 5 and returns 7.
        /// </summary>
        public double Query(out double user)
        {
            if (EmulationMode)
            {
                user = EmulatedValue;
                return EmulatedValue;
            }

            string[] readResponse = SendReceive();
            if (readResponse[0].Split(' ')[0] == "ERR")
                throw new InvalidDataException(string.Join(",", readResponse));
            user = Convert.ToDouble(readResponse[0], CultureInfo.InvariantCulture);
            var returnValue = Convert.ToDouble(readResponse[1], CultureInfo.InvariantCulture);
            if (user > MaximumValue || user < MinimumValue) throw new System.ArgumentOutOfRangeException();

            return returnValue;
        }
    }
}
