using System.ComponentModel;

namespace SMD3_Software
{
    /// <summary>
    /// Offers the usual baud rates as a drop-down; another rate may be typed.
    /// </summary>
    public class IntBaudListConverter : Int32Converter
    {
        private static readonly int[] Rates = { 9600, 19200, 38400, 57600, 115200 };

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Rates);
        }
    }
}
