using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Uvg.sd20130514
{
    /// <summary>
    /// The UVG salary report; stylesheet and messages file are looked up under the version's resources.
    /// </summary>
    public class UvgReport : AbstractReport
    {
        public override string GetStylesheet()
        {
            return BasePath() + ".reports.UvgReport.xsl";
        }

        protected override string GetMessagesFileName()
        {
            return "UvgReport-messages.xml";
        }

        public override Version GetSupportedVersion()
        {
            return Version.NS20130514;
        }
    }
}
