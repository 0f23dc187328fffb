/*
 * Exposes the tax-at-source result report under the name QstResultReport, supplying a
 * QstResultReport to the shared facade logic; versioned subclasses swap in their own report.
 */
using System;
using Brirelio.Elm.Viewgen.Shared;
using CommandLine;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.basis
{
    public class QstResultReportFacade : AbstractReportFacade
    {
        public override string GetName()
        {
            return ("QstResultReport");
        }

        public override Version GetSupportedVersion()
        {
            return (Version.NS20090803);
        }

        public override string GetDescription()
        {
            return ("QST-ResultReport");
        }

        protected override AbstractReport GetReport()
        {
            return (new QstResultReport());
        }

        protected override string GetTestPattern()
        {
            // A broader pattern than the TaxAtSourceSalary used by the tax-at-source report
            // facade.
            return "TaxAtSource";
        }
    }
}
