/*
 * Adds language, specimen and temp-directory options to the base output options for the
 * command-line parser. The default temp directory is only converted to slashes later, in
 * GenerateReportInfo.
 */
using CommandLine;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// Additional options for output generation
    /// </summary>
    public class ReportOptions : Options
    {
        [Option("l", "language", Required = false,
            HelpText = "Language DE|FR|IT (Default=DE)")]
        public Language Lang;

        [Option("w", "specimen", Required = false,
            HelpText = "Adds a watermark to the document")]
        public bool Specimen;

        /// <summary>
        /// It is not empty by default, so GenerateReportInfo takes this value unless it is given as
        /// an empty string.
        /// </summary>
        [Option("t", "tempDir", Required = false,
            HelpText = "Directory for temporary files (Default=User's default temporary directory)")]
        public string TempDirectory =
            System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) +
            "/Viewgen/temp";
    }
}
