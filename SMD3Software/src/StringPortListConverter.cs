using System.ComponentModel;
using System.IO.Ports;
using System.Linq;

namespace SMD3_Software
{
    /// <summary>
    /// Offers the serial port names of this computer as a drop-down; another name may be typed.
    /// </summary>
    public class StringPortListConverter : StringConverter
    {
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
            return new StandardValuesCollection(SerialPort.GetPortNames().Distinct().OrderBy(p => p).ToArray());
        }
    }
}
