using System;
using System.Globalization;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;
using Brirelio.Elm.Viewgen.Plugin.Report.Tax;
using Brirelio.Elm.Viewgen.Shared;

namespace Syvevia.Elm.BusinessLogic
{
    /// <summary>
    /// This class holds information about the report.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Creates a new Report instance
        /// </summary>
        /// <param name="reportType">ReportType</param>
        /// <param name="name">Name</param>
        public Report(ReportType reportType, string name)
        {
            // The name is used unchanged in ToString, in the unsupported-report message and in the
            // output file name.
            _reportType = reportType;
            _name = name;
        }

        /// <summary>
        /// ReportType
        /// </summary>
        public ReportType ReportType
        {
            get { return _reportType; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Creates an AbstractReport from the described report type and version.
        /// </summary>
        [CLSCompliant(false)]
        public AbstractReport CreateReport(Brirelio.Elm.Viewgen.Shared.Version documentVersion)
        {
            // Only NS20130514 has layouts; any other version, or a report type not listed below,
            // ends in the exception after the switch.
            if (Brirelio.Elm.Viewgen.Shared.Version.NS20130514 == documentVersion)
            {
                switch (_reportType)
                {
                    case ReportType.Ahv: return new Brirelio.Elm.Viewgen.Plugin.Report.Ahv.sd20130514.AhvReport();
                    case ReportType.Ahvfree: return new Brirelio.Elm.Viewgen.Plugin.Report.Ahv.sd20130514.AhvFreeReport();
                    case ReportType.AhvProofOfInsurance: return new Brirelio.Elm.Viewgen.Plugin.Report.Ahv.sd20130514.AhvProofOfInsuranceReport();
                    case ReportType.Fak: return new Brirelio.Elm.Viewgen.Plugin.Report.Fak.sd20130514.FakReport();
                    case ReportType.Fakdetail: return new Brirelio.Elm.Viewgen.Plugin.Report.Fak.sd20130514.FakDetailedReport();
                    case ReportType.Ktg: return new Brirelio.Elm.Viewgen.Plugin.Report.Ktg.sd20130514.KtgReport();
                    // Both address placements share one tax layout; the placement is carried by
                    // the TaxReportInfo built in CreateReportInfo.
                    case ReportType.TaxAddressLeft:
                    case ReportType.TaxAddressRight: return new Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20130514.TaxAccountingReport();
                    case ReportType.Uvg: return new Brirelio.Elm.Viewgen.Plugin.Report.Uvg.sd20130514.UvgReport();
                    case ReportType.Uvgz: return new Brirelio.Elm.Viewgen.Plugin.Report.Uvgz.sd20130514.UvgzReport();
                    case ReportType.QstResult: return new Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20130514.QstResultReport();
                    case ReportType.Statistic: return new Brirelio.Elm.Viewgen.Plugin.Report.StatisticReport.sd20130514.StatisticReport();
                    case ReportType.Qst: return new Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20130514.QstReport();
                    default: break;
                }
            }

            throw new ElmException(string.Format(CultureInfo.CurrentUICulture, "Bericht '{0}' mit Version '{1}' wird nicht unterstützt!", _name, documentVersion.ToString()));
        }

        /// <summary>
        /// Creates a report info used in the viewgen
        /// </summary>
        /// <returns>Die report information for the viewgen</returns>
        [CLSCompliant(false)]
        public ReportInfo CreateReportInfo()
        {
            ReportInfo ri;
            // Only the two tax types get a TaxReportInfo; every other type gets a plain
            // ReportInfo.
            if (_reportType==ReportType.TaxAddressLeft || _reportType==ReportType.TaxAddressRight)
            {
                ri = new TaxReportInfo();
                // This cast cannot fail, because ri was just created as a TaxReportInfo.
                TaxReportInfo tri = (TaxReportInfo) ri;
                // Only TaxAddressRight gives RIGHT; TaxAddressLeft gives LEFT.
                tri.Alignment = _reportType == ReportType.TaxAddressRight ? Alignment.RIGHT : Alignment.LEFT;
                tri.LangFile = "";
            }
            else
            {
            ri = new ReportInfo();
            }

            // The file name is the report name, a space and a local timestamp, e.g. "{name}
            // yyyyMMdd HHmmss-ff.pdf". HH is the 24-hour hour, and ff adds hundredths of a second.
            ri.OutputFilename = System.IO.Path.Combine(Settings.Default.ReportFolder, string.Format(CultureInfo.InvariantCulture, "{0} {1:yyyyMMdd HHmmss-ff}.pdf", _name, DateTime.Now));
            ri.TempDirectory = System.IO.Path.GetTempPath();
            return ri;
        }

        /// <summary>
        /// Returns the report name.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
        
        #region Declaration

        private ReportType _reportType;
        private string _name;

        #endregion
    }
}
