/*
 * Adds an optional canton code to the shared report options; the default empty string is read by
 * the facade as "every canton".
 */
using Brirelio.Elm.Viewgen.Shared;
using CommandLine;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst
{
    public class QstOptions : ReportOptions
    {
        [Option ("c", "Canton", Required = false, HelpText = "Canton for which the report is generated. Usage example: '-c BE' generates the report for canton Berne")]
        public string Canton = "";
    }
}
