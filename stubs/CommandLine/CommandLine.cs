// Stand-in for the CommandLine parser library, 1.x API (registries serve only 2.x, whose API differs):
// option attributes on public fields, a parser that fills them, and the help text built from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace CommandLine
{
    /// <summary>
    /// Marks a public field as a command line option, e.g. [Option("o", "outputDir")] for
    /// "-o dir", "-odir", "--outputDir dir" or "--outputDir=dir".
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class OptionAttribute : Attribute
    {
        public OptionAttribute(string shortName, string longName)
        {
            ShortName = shortName;
            LongName = longName;
        }

        public string ShortName { get; }

        public string LongName { get; }

        public bool Required { get; set; }

        public string HelpText { get; set; }

        internal static IEnumerable<KeyValuePair<FieldInfo, OptionAttribute>> Of(object options)
        {
            foreach (FieldInfo field in options.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var attribute = (OptionAttribute)GetCustomAttribute(field, typeof(OptionAttribute));
                if (attribute != null)
                {
                    yield return new KeyValuePair<FieldInfo, OptionAttribute>(field, attribute);
                }
            }
        }
    }

    /// <summary>
    /// Marker for a class holding options.
    /// </summary>
    public interface IOptions
    {
    }

    public interface ICommandLineParser
    {
        bool ParseArguments(string[] args, object options);
    }

    public class CommandLineParser : ICommandLineParser
    {
        /// <summary>
        /// Fills the option fields from the arguments; absent options keep their values. Returns
        /// false for an unknown option or argument, a missing or unconvertible value, or a missing
        /// required option. "-log"/"--log" and its file name are left to the caller.
        /// </summary>
        public bool ParseArguments(string[] args, object options)
        {
            var known = new List<KeyValuePair<FieldInfo, OptionAttribute>>(OptionAttribute.Of(options));
            var seen = new HashSet<FieldInfo>();
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                // The stub skips -log or --log before any option lookup, along with the next
                // argument unless it starts with a dash; the CommandLine library has no such
                // built-in option.
                if (arg == "-log" || arg == "--log")
                {
                    if (i + 1 < args.Length && !args[i + 1].StartsWith("-"))
                    {
                        i++;
                    }
                    continue;
                }

                string value = null;
                KeyValuePair<FieldInfo, OptionAttribute> match = default(KeyValuePair<FieldInfo, OptionAttribute>);
                if (arg.StartsWith("--") && arg.Length > 2)
                {
                    string name = arg.Substring(2);
                    int equals = name.IndexOf('=');
                    if (equals >= 0)
                    {
                        value = name.Substring(equals + 1);
                        name = name.Substring(0, equals);
                    }
                    match = known.Find(o => o.Value.LongName == name);
                }
                else if (arg.StartsWith("-") && arg.Length > 1)
                {
                    match = known.Find(o => o.Value.ShortName == arg.Substring(1, 1));
                    if (arg.Length > 2)
                    {
                        value = arg.Substring(2);
                    }
                }

                if (match.Key == null)
                {
                    return false;
                }

                FieldInfo field = match.Key;
                if (field.FieldType == typeof(bool) && value == null)
                {
                    field.SetValue(options, true);
                }
                else
                {
                    if (value == null)
                    {
                        if (i + 1 >= args.Length)
                        {
                            return false;
                        }
                        value = args[++i];
                    }
                    object converted;
                    if (!TryConvert(value, field.FieldType, out converted))
                    {
                        return false;
                    }
                    field.SetValue(options, converted);
                }
                seen.Add(field);
            }

            return known.TrueForAll(o => !o.Value.Required || seen.Contains(o.Key));
        }

        private static bool TryConvert(string value, Type type, out object converted)
        {
            converted = null;
            try
            {
                if (type.IsEnum)
                {
                    converted = Enum.Parse(type, value, true);
                    return Enum.IsDefined(type, converted);
                }
                converted = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is InvalidCastException)
            {
                return false;
            }
        }
    }
}

namespace CommandLine.Text
{
    /// <summary>
    /// A heading followed by one line per option.
    /// </summary>
    public class HelpText
    {
        private readonly StringBuilder text = new StringBuilder();

        public HelpText(string heading)
        {
            text.AppendLine(heading);
        }

        public void AddOptions(object options)
        {
            foreach (var option in OptionAttribute.Of(options))
            {
                string names = "  -" + option.Value.ShortName + ", --" + option.Value.LongName;
                text.AppendLine(names.PadRight(26) + (option.Value.Required ? "Required. " : "") + option.Value.HelpText);
            }
        }

        public override string ToString()
        {
            return text.ToString();
        }

        public static implicit operator string(HelpText helpText)
        {
            return helpText.ToString();
        }
    }
}
