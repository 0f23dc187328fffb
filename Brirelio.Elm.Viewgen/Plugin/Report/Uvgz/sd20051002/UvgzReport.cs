/*
 * Supplies the UVGZ report's stylesheet resource name, messages file name and supported version
 * NS20051002, which the AbstractReport base works from.
 */
using System;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Uvgz.sd20051002
{
    public class UvgzReport : AbstractReport
    {
        public override String GetStylesheet()
        {
            // The name is appended to BasePath(), so it resolves under whatever prefix the base
            // class returns.
            return BasePath() + ".reports.UvgzReport.xsl";
        }

        protected override String GetMessagesFileName()
        {
            return "UvgzReport-messages.xml";
        }

        public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
        {
            return Version.NS20051002;
        }
    }
}
