/*
 * Small helpers for doubles: an inclusive range test, a threshold-chosen format string, and
 * formatting with an SI prefix letter. The prefix formatter floors the base-10 exponent, scales by
 * the multiples of three just below and above it, and rounds both results to the requested
 * significant figures. It uses the upper multiple only when rounding brings the lower result to
 * exactly 1000 or the upper to exactly 1.
 */
using System;
using System.Collections.Generic;

namespace Valberio.Extensions
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// Both ends are inclusive, and a NaN value returns true because every comparison with NaN
        /// is false.
        /// </summary>
        public static bool IsBetween(this double v, double min, double max)
        {
            if ((v < min) || (v > max))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static string ToStringDynamicFormat(this double val, double threshold, string format1, string format2)
        {
            if (val < threshold)
            {
                return val.ToString(format1);
            }
            else
            {
                return val.ToString(format2);
            }
        }

        public static string ToStringScientificPrefix(this double val)
        {
            return ToStringScientificPrefix(val, 5, ' ', false);
        }

        public static string ToStringScientificPrefix(this double val, int sgf, char pfx, bool trz)
        {
            char[] pfxs = { 'y', 'z', 'a', 'f', 'p', 'n', 'u', 'm', ' ', 'k', 'M', 'G', 'T', 'P', 'E', 'Z', 'Y' };
            List<double> values = new List<double> { -24, -21, -18, -15, -12, -9, -6, -3, 0, 3, 6, 9, 12, 15, 18, 21, 24 };

            double dPw = n2pPower(Math.Log10(Math.Abs(val)));
            int mchs = 10;
            int dMch = 3;
            double[] dPws = new double[2];
            // With any pfx other than a space both exponents stay 0, so the value is only rounded
            // and given the blank prefix.
            if (pfx == ' ') dPws = n2pAdjust(dPw, dMch);
            double[] prs = new double[2];
            double[] pwrs;
            int ix;
            for (int n = 0; n < 2; ++n)
            {
                // For 12345 the exponent is 4, the candidates are 10^3 and 10^6, giving 12.345 and
                // 0.012345.
                prs[n] = val / Math.Pow(mchs, dPws[n]);
            }
            pwrs = new double[2];
            for (int n = 0; n < 2; ++n)
            {
                // The number of decimal places that keeps sgf significant figures; for 12.345 with
                // 5 that is 5 - 1 - 1 = 3, so rounding leaves 12.345 and the result is "12.345 k".
                pwrs[n] = sgf - 1 - n2pPower(Math.Log10(Math.Abs(prs[n])));
            }
            for (int n = 0; n < 2; ++n)
            {
                prs[n] = Math.Round(prs[n] * Math.Pow(10, pwrs[n])) * Math.Pow(10, -pwrs[n]);
            }
            double[] vls = { Math.Pow(mchs, dMch), 1 };
            ix = 0;
            for (int n = 0; n < 2; ++n)
            {
                // For 999.996 with 5 figures the lower candidate rounds to 1000, so ix becomes 1
                // and the upper value 1 is shown as "1 k".
                if (Math.Abs(prs[n]) == vls[n])
                {
                    ix++;
                    break;
                }
            }
            // Exponents outside -24 to 24 have no prefix letter, so the unscaled value is printed
            // in general format.
            int v = values.IndexOf(dPws[ix]);
            if (v != -1)
            {
                return String.Format("{0:g}", prs[ix]) + " " + pfxs[v];
            }
            else
                return String.Format("{0:g}", val);
        }

        /// <summary>
        /// Floors a base-10 logarithm to an integer exponent, turning the negative infinity from a
        /// zero input into 0.
        /// </summary>
        private static double n2pPower(double pwr)
        {
            pwr = Math.Floor(pwr);
            if (double.IsNaN(pwr) || double.IsInfinity(pwr)) pwr = 0;
            return pwr;
        }

        /// <summary>
        /// Returns the multiple of step at or below the exponent and the next one up; for -4 and
        /// step 3 that is -6 and -3.
        /// </summary>
        private static double[] n2pAdjust(double pwr, double step)
        {
            double[] pwrs = new double[2] { 0, 0 };
            double pwr1 = Math.Floor(n2pPower(pwr) / step);
            {
                pwrs[0] = step * pwr1;
                pwrs[1] = step * (pwr1 + 1.0);
            }
            return pwrs;
        }
    }
}
