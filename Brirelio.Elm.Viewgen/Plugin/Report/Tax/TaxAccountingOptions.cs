/*
 * Command-line options of the tax accounting report, declared as public fields that the
 * CommandLine library fills from their Option attributes, each with a one-letter name and a long
 * name. None is required, so an option left out keeps its field initializer.
 */
using Brirelio.Elm.Viewgen.Shared;
using CommandLine;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax
{
    /// <summary>
    /// Options of the tax accounting report; person indexes are 1-based and an EndIndex of -1
    /// means up to the last person.
    /// </summary>
    public class TaxAccountingOptions : ReportOptions
    {
        [Option("a", "alignment", Required = false, HelpText = "Address position LEFT|RIGHT (Default=LEFT)")]
        public Alignment Align = Alignment.LEFT;

        [Option("c", "cantonLanguageMapping", Required = false, HelpText = "Canton language mapping DE|FR|ALL_DE|ALL_FR|ALL_IT|ALL_EN (Default=DE)")]
        public CantonLanguageMapping Clm = CantonLanguageMapping.DE;

        /// <summary>
        /// Empty by default, meaning no file was given.
        /// </summary>
        [Option("g", "langFile", Required = false, HelpText = "File mapping the cantons to their languages (Default=the mapping chosen with -c)")]
        public string LangFile = "";

        [Option("s", "startIndex", Required = false, HelpText = "Start index (1-based index) for persons to process (Default=1).")]
        public int StartIndex = 1;

        /// <summary>
        /// Both ends of the range are inclusive: with StartIndex 2 and EndIndex 4, the second,
        /// third and fourth persons are processed.
        /// </summary>
        [Option("e", "endIndex", Required = false, HelpText = "End index (1-based index) for persons to process (Default=Index of last person).")]
        public int EndIndex = -1;

        [Option("p", "lastPage", Required = false, HelpText = "Adds a summary page")]
        public bool LastPage;

        [Option("r", "verbose", Required = false, HelpText = "If specified more detailed output is generated")]
        public bool Verbose;

        /// <summary>
        /// Its short name differs from endIndex's -e only by case. It is off by default, so the
        /// labels are Italian unless this option is given.
        /// </summary>
        [Option("E", "english", Required = false, HelpText = "Writes the labels in English instead of Italian")]
        public bool DoEnglishReport;

        [Option("k", "cantonOnly", Required = false, HelpText = "Only persons with this residence canton, e.g. BE")]
        public string CantonOnly = "";

        [Option("m", "multipleOutputFiles", Required = false, HelpText = "Writes one file per person")]
        public bool MultipleOutputFiles;
    }
}
