using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Ahv.sd20130514
{
    /// <summary>
    /// The AHV salary report; stylesheet and messages file are looked up under the version's resources.
    /// </summary>
    public class AhvReport : AbstractReport
    {
        public override string GetStylesheet()
        {
            return BasePath() + ".reports.AhvReport.xsl";
        }

        protected override string GetMessagesFileName()
        {
            return "AhvReport-messages.xml";
        }

        public override Version GetSupportedVersion()
        {
            return Version.NS20130514;
        }
    }

    /// <summary>
    /// The AHV report of the incomes free of contributions; stylesheet and messages file are looked up under the version's resources.
    /// </summary>
    public class AhvFreeReport : AbstractReport
    {
        public override string GetStylesheet()
        {
            return BasePath() + ".reports.AhvFreeReport.xsl";
        }

        protected override string GetMessagesFileName()
        {
            return "AhvFreeReport-messages.xml";
        }

        public override Version GetSupportedVersion()
        {
            return Version.NS20130514;
        }
    }

    /// <summary>
    /// The AHV proof of insurance; stylesheet and messages file are looked up under the version's resources.
    /// </summary>
    public class AhvProofOfInsuranceReport : AbstractReport
    {
        public override string GetStylesheet()
        {
            return BasePath() + ".reports.AhvProofOfInsuranceReport.xsl";
        }

        protected override string GetMessagesFileName()
        {
            return "AhvProofOfInsuranceReport-messages.xml";
        }

        public override Version GetSupportedVersion()
        {
            return Version.NS20130514;
        }
    }
}
