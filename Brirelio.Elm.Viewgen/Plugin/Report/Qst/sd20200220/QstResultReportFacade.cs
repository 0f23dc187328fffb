/*
 * Facade for the same schema version that returns its QstResultReport, whose rendering throws, so
 * this facade produces no PDF.
 */
using System;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20200220
{
    public class QstResultReportFacade : basis.QstResultReportFacade
    {
        public override Version GetSupportedVersion()
        {
            return Shared.Version.NS20200220;
        }

        protected override AbstractReport GetReport()
        {
            return new QstResultReport();
        }
    }
}
