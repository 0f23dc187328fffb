using CommandLine;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// Base options for the pdf generation
    /// </summary>
    public class Options
    {
        /// <summary>
        /// The directory where the output file shall be placed
        /// </summary>
        [Option("o", "outputDir", Required = false,
            HelpText = "Output directory (Default=Current directory)")]
        public string OutputDirectory = ".";

        /// <summary>
        /// Output filename option
        /// </summary>
        [Option("f", "outputFilename", Required = false,
            HelpText = "Output filename (Default=.\\{inputFilename}.pdf)")]
        public string OutputFilename;

        /// <summary>
        /// if true, after pdf file was created the native process to vew pdf documents is started
        /// </summary>
        [Option("v", "viewer", Required = false,
            HelpText = "If specified the default PDF viewer with the resulting document is opened")]
        public bool Viewer;
    }
}
