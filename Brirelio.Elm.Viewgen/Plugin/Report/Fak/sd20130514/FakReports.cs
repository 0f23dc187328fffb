using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Fak.sd20130514
{
    /// <summary>
    /// The FAK salary report; stylesheet and messages file are looked up under the version's resources.
    /// </summary>
    public class FakReport : AbstractReport
    {
        public override string GetStylesheet()
        {
            return BasePath() + ".reports.FakReport.xsl";
        }

        protected override string GetMessagesFileName()
        {
            return "FakReport-messages.xml";
        }

        public override Version GetSupportedVersion()
        {
            return Version.NS20130514;
        }
    }

    /// <summary>
    /// The FAK salary report with the details per person; stylesheet and messages file are looked up under the version's resources.
    /// </summary>
    public class FakDetailedReport : AbstractReport
    {
        public override string GetStylesheet()
        {
            return BasePath() + ".reports.FakDetailedReport.xsl";
        }

        protected override string GetMessagesFileName()
        {
            return "FakDetailedReport-messages.xml";
        }

        public override Version GetSupportedVersion()
        {
            return Version.NS20130514;
        }
    }
}
