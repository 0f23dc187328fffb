/*
 * Adds an optional canton option to the shared report options; its empty default is how callers
 * tell that no canton was given.
 */
using CommandLine;
using CommandLine.Text;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Qst
{
	public class QstOptions : ReportOptions
	{

		[Option("c", "Canton", Required = false, HelpText = "Canton for which the report is generated. Usage example: '-c BE' generates the report for canton Berne")]
		public string Canton = "";

	}
}
