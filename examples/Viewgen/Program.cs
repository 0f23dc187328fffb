// The plug-in host's part, and no more: splits the command line into main and plug-in arguments,
// loads the XML file, creates the plug-in facade by its full class name from the report library
// and invokes it with the console as its writer.
// Usage: Viewgen.exe <facade class> <file.xml> [-- plug-in arguments]
using System;
using System.Linq;
using System.Drawing.Imaging;
using Brirelio.Elm.Viewgen.Shared;

namespace Viewgen
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int split = Array.IndexOf(args, "--");
            var arguments = new MainAndPluginArgs();
            arguments.MainArgs = split < 0 ? args : args.Take(split).ToArray();
            arguments.PluginArgs = split < 0 ? new string[0] : args.Skip(split + 1).ToArray();
            if (arguments.MainArgs.Length != 2)
            {
                Console.Error.WriteLine("Usage: Viewgen.exe <facade class> <file.xml> [-- plug-in arguments]");
                return 1;
            }

            var plugin = typeof(IPlugin).Assembly.CreateInstance(arguments.MainArgs[0]) as AbstractPlugin;
            if (plugin == null)
            {
                Console.Error.WriteLine("No plug-in facade " + arguments.MainArgs[0]);
                return 1;
            }

            var vd = new ViewgenDocument(arguments.MainArgs[1]);
            try
            {
                plugin.Invoke(vd, arguments.PluginArgs, Console.Out, ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                // A report the plug-in could not write: it has logged why, the host fails.
                Console.Error.WriteLine(ex.Message);
                return 1;
            }

            return 0;
        }
    }
}
