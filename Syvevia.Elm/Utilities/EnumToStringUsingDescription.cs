/*
 * Converts enum values to text for property grids and other type-converter users: the value's
 * field supplies the text of its [Description] attribute, and a value without one shows its name.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Syvevia.Elm.Utilities
{
    /// <summary>
    /// Shows an enum value as the text of its [Description] attribute; a value without one is
    /// shown by its name.
    /// </summary>
    public class EnumToStringUsingDescription : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            var enumValue = value as Enum;
            if (enumValue == null || destinationType != typeof(string))
            {
                return base.ConvertTo(context, culture, value, destinationType);
            }

            // A value that names no single member, such as a flag combination ("A, B") or an
            // undefined number ("5"), finds no field, so its ToString text is returned.
            var field = enumValue.GetType().GetField(enumValue.ToString());
            var attribute = field == null ? null : Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) as DescriptionAttribute;
            return attribute == null ? enumValue.ToString() : attribute.Description;
        }
    }
}
