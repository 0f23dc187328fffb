/*
 * Facade for the same schema version; it returns the matching QstReport, so the base facade's
 * filtering and output run against that report.
 */
using System;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20130514
{
    public class QstReportFacade : basis.QstReportFacade
    {
        public override Version GetSupportedVersion()
        {
            return Shared.Version.NS20130514;
        }

        protected override AbstractReport GetReport()
        {
            return new QstReport();
        }
    }
}
