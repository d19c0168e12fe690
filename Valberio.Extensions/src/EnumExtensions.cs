/*
 * Reads the text of a DescriptionAttribute on an enum member through reflection, returning null
 * when no member has this value or the member lacks the attribute.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Valberio.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDescription(this Enum value)
        {
            Type type = value.GetType();
            // GetName returns null for a value, such as combined flags, that matches no declared
            // member.
            string name = Enum.GetName(type, value);
            if (name != null)
            {
                FieldInfo field = type.GetField(name);
                if (field != null)
                {
                    DescriptionAttribute attr =
                        Attribute.GetCustomAttribute(field,
                            typeof(DescriptionAttribute)) as DescriptionAttribute;
                    if (attr != null)
                    {
                        return attr.Description;
                    }
                }
            }
            return null;
        }
    }
}
