using System;
using System.Reflection;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// Reads the text form that <see cref="StringValueAttribute"/> gives an enum member.
    /// </summary>
    public static class StringEnum
    {
        /// <returns>the attribute's text, or null when the member has none</returns>
        public static string GetStringValue(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            StringValueAttribute[] attributes = field == null ? new StringValueAttribute[0] :
                (StringValueAttribute[])field.GetCustomAttributes(typeof(StringValueAttribute), false);
            return attributes.Length > 0 ? attributes[0].Value : null;
        }
    }
}
