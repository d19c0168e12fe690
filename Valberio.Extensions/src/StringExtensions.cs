using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Valberio.Extensions
{
    public static class StringExtensions
    {
        public static double ToDouble(this string val)
        {
            char[] pfxs = { 'y', 'z', 'a', 'f', 'p', 'n', 'u', 'm', ' ', 'k', 'M', 'G', 'T', 'P', 'E', 'Z', 'Y' };
            List<double> values = new List<double> { -24, -21, -18, -15, -12, -9, -6, -3, 0, 3, 6, 9, 12, 15, 18, 21, 24 };

            try
            {
                return Convert.ToDouble(val);
            }
            catch
            {
                // Only the first letter counts as the prefix, so "5 mV" gives 0.005, while "5 V"
                // reads V as the prefix and throws.
                Regex regex = new Regex(@"^(\d+|\d+\.\d+)\s*([a-zA-Z]?)[a-zA-Z]*$");
                var match = regex.Match(val);
                if (match.Success)
                {
                    // The number part is parsed with the invariant culture, matching the dot the
                    // pattern requires as decimal separator.
                    var dbl = Convert.ToDouble(match.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);

                    char pfx;
                    if (match.Groups[2].Value.Length > 0) pfx = match.Groups[2].Value[0]; else pfx = ' ';

                    int v = Array.IndexOf(pfxs, pfx);

                    if (v > -1) return dbl * Math.Pow(10, values[v]);
                    else throw new Exception("Input string was not in a correct format (unrecognised SI prefix)");
                }
                else
                {
                    throw new Exception("Input string was not in a correct format");
                }
            }
        }
    }
}
