/*
 * Picks the XML input file path out of the command-line arguments.
 */
using System;
using System.Linq;
using System.IO;

namespace Syvevia.Elm.BusinessLogic
{
    public static class CommandLineProvider
    {
        private const string XML = "XML";
        private const string XML_EXTENSION = ".XML";

        public static string GetXmlFromCommandLine(string[] args)
        {
            // Parse Command Line

            string xmlFile = null;

            // Takes the first argument that is an XML option such as -xml=in.xml (any leading
            // character, any case) or that has a .xml extension; the result is null when none
            // matches.
            var xmlFileArg = args.Where(x => (x.Length > 0) && 
                                        (((x.ToUpperInvariant().Substring(1).Split('=')[0] == XML) || 
                                        (Path.GetExtension(x).ToUpperInvariant().Contains(XML_EXTENSION))))
                ).FirstOrDefault();

            if (!string.IsNullOrWhiteSpace(xmlFileArg) && xmlFileArg.Contains("="))
            {
                // Option values become absolute paths against the current directory, while bare
                // file arguments stay as given.
                xmlFile = Path.GetFullPath(xmlFileArg.Split('=')[1]);
            }
            else
            {
                // read xml from the first argument (if it is a not an option)
                xmlFile = xmlFileArg;
            }

            return xmlFile;
        }

    }
}
