using System;
using System.ComponentModel;
using System.Globalization;
using Valberio.Extensions;

namespace SMD3_Software
{
    /// <summary>
    /// Shows an enum property by the [Description] labels of its members (e.g. "USB remote control")
    /// and reads those labels back; a member name is accepted too.
    /// </summary>
    public class EnumConvMode : EnumConverter
    {
        public EnumConvMode(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Enum)
            {
                return ((Enum)value).GetDescription() ?? value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                foreach (Enum item in Enum.GetValues(EnumType))
                {
                    if (string.Equals(item.GetDescription(), text.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
