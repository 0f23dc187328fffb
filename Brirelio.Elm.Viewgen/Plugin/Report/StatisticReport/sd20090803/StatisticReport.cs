using System.Collections;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.StatisticReport.sd20090803
{
	public class StatisticReport : AbstractReport
	{
		Language language;

        /// <summary>
        /// The stylesheet name is appended to BasePath(), so it resolves to an embedded resource
        /// under the report's base path.
        /// </summary>
        public override string GetStylesheet()
		{
            return BasePath() + ".reports.StatisticReportLS.xsl";
		}

        protected override string GetMessagesFileName()
        {
            return "StatisticReport-messages.xml";
        }

        public override Version GetSupportedVersion()
		{
            return Version.NS20090803;
		}
		/// <summary>
		/// this is used to override the Xslt Parameters.
		/// </summary>
		protected override SortedList AddToArgumentList( SortedList xsltArgumentList )
		{
            // The logo is copied out of the embedded resources into the temporary directory so the
            // stylesheet can refer to it by path; tmpDir must already be set by GenerateAsFile.
            string path = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".images.bfslogo.gif"), tmpDir);
            xsltArgumentList.Add("logo-image", path);
            // Keyed on the virtual GetSupportedVersion, so a subclass that overrides it gets its
            // own ELM-Version value here, e.g. the sd20130514 report passes "4.0". Any other version adds no
            // parameter.
            switch (GetSupportedVersion())
            {
                case Version.NS20051002:
                    xsltArgumentList.Add("ELM-Version", "2.2");
                    break;
                case Version.NS20090803:
                    xsltArgumentList.Add("ELM-Version", "3.0");
                    break;
                case Version.NS20130514:
                    xsltArgumentList.Add("ELM-Version", "4.0");
                    break;
            }
		    return xsltArgumentList;
		}

		private string tmpDir = "";

        public override void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo)
		{
			// needed for image-writing in AddToArgumentList
            tmpDir = reportInfo.TempDirectory;
            base.GenerateAsFile(vd, reportInfo);
		}
	}

	public class StatisticReportFacade : AbstractReportFacade
	{
        /// <summary>
        /// The name of the Facade can be used to start the correct version of the Facade. The name is not
        /// localized.
        /// </summary>
        public override string GetName()
        {
            return "StatisticReport";
        }

        /// <summary>
        /// The Versio indicates for which Version the the report can be used.
        /// </summary>
        public override Version GetSupportedVersion()
        {
            return Version.NS20090803;
        }

        /// <summary>
        /// A description that should be visible on the screen.
        /// </summary>
        public override string GetDescription()
        {
            return "Statistic Report";
        }
        /// <summary>
        /// The method is used to get the real Report.
        /// </summary>
        protected override AbstractReport GetReport()
        {
            return new StatisticReport();
        }

        /// <summary>
        /// This is used only for testing. It returns the string pattern that will be searched in a string in the
        /// ViewgenDocument to test if it is the correct type.
        /// </summary>
        protected override string GetTestPattern()
        {
            // A ViewgenDocument containing this string is treated as a statistic report.
            return "StatisticSalary";
        }
	}
}
