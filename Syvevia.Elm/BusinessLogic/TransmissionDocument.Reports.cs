using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Brirelio.Elm.Viewgen.Plugin.Report.Tax;
using Brirelio.Elm.Viewgen.Shared;
using Syvevia.Elm.Entities;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Syvevia.Elm.BusinessLogic
{
    /// <summary>
    /// The reports of a declaration, made through the report library.
    /// </summary>
    public partial class TransmissionDocument
    {
        /// <summary>
        /// Gets the file the last report was written to; reports written per canton or per range
        /// of persons add a suffix to its name.
        /// </summary>
        public string OutputFileName { get; private set; }

        /// <summary>
        /// Gets the reports the document has data for. The reports have layouts for the version
        /// sd20130514 only (see <see cref="Report.CreateReport"/>); a result gives the tax-at-source
        /// result report alone.
        /// </summary>
        public List<Report> PossibleReports
        {
            get
            {
                var reports = new List<Report>();
                if (GetVersion != Version.NS20130514)
                {
                    return reports;
                }

                if (ContainsResult)
                {
                    if (CountElements("TaxAtSource", VersionUtils.GetSalaryDeclarationContainerNS(GetVersion)) > 0)
                    {
                        reports.Add(new Report(ReportType.QstResult, "Quellensteuer-Ergebnis"));
                    }

                    return reports;
                }

                if (HasSalaries("AHV-AVS-Salary"))
                {
                    reports.Add(new Report(ReportType.Ahv, "AHV-Lohnbescheinigung"));
                    reports.Add(new Report(ReportType.Ahvfree, "AHV-freie Einkommen"));
                    reports.Add(new Report(ReportType.AhvProofOfInsurance, "AHV-Versicherungsnachweis"));
                }

                if (HasSalaries("FAK-CAF-Salary"))
                {
                    reports.Add(new Report(ReportType.Fak, "FAK-Lohnbescheinigung"));
                    reports.Add(new Report(ReportType.Fakdetail, "FAK-Lohnbescheinigung detailliert"));
                }

                if (HasSalaries("KTG-AMC-Salary"))
                {
                    reports.Add(new Report(ReportType.Ktg, "KTG-Lohnbescheinigung"));
                }

                if (HasSalaries("TaxSalary") || HasSalaries("TaxAnnuity"))
                {
                    reports.Add(new Report(ReportType.TaxAddressLeft, "Lohnausweis Adresse links"));
                    reports.Add(new Report(ReportType.TaxAddressRight, "Lohnausweis Adresse rechts"));
                }

                if (HasSalaries("UVG-LAA-Salary"))
                {
                    reports.Add(new Report(ReportType.Uvg, "UVG-Lohnbescheinigung"));
                }

                if (HasSalaries("UVGZ-LAAC-Salary"))
                {
                    reports.Add(new Report(ReportType.Uvgz, "UVGZ-Lohnbescheinigung"));
                }

                if (HasSalaries("TaxAtSourceSalary"))
                {
                    reports.Add(new Report(ReportType.Qst, "Quellensteuer-Abrechnung"));
                }

                if (HasSalaries("StatisticSalary"))
                {
                    reports.Add(new Report(ReportType.Statistic, "Lohnstatistik"));
                }

                return reports;
            }
        }

        /// <summary>
        /// Writes the report as PDF into the report folder (OutputFileName). The tax reports
        /// print the persons chosen in Staff, one file per run of chosen persons. Throws
        /// ElmException when the report is not supported or no PDF was written.
        /// </summary>
        public void CreateReportAsPdf(Report report)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            var log = new StringWriter(CultureInfo.InvariantCulture);
            try
            {
                var abstractReport = report.CreateReport(GetVersion);
                var reportInfo = report.CreateReportInfo();
                reportInfo.Logger = log;
                OutputFileName = reportInfo.OutputFilename;

                var taxReportInfo = reportInfo as TaxReportInfo;
                if (taxReportInfo == null)
                {
                    abstractReport.GenerateAsFile(this, reportInfo);
                }
                else
                {
                    var runs = SelectedPersonRuns();
                    foreach (var run in runs)
                    {
                        taxReportInfo.StartIndex = run.Key;
                        taxReportInfo.EndIndex = run.Value;
                        taxReportInfo.OutputFilename = runs.Count == 1 ? OutputFileName
                            : Path.Combine(Path.GetDirectoryName(OutputFileName), string.Format(CultureInfo.InvariantCulture, "{0}_{1}-{2}.pdf", Path.GetFileNameWithoutExtension(OutputFileName), run.Key, run.Value));
                        abstractReport.GenerateAsFile(this, taxReportInfo);
                    }
                }
            }
            catch (ElmException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ElmException(string.Format(CultureInfo.CurrentCulture, "Der Bericht '{0}' konnte nicht erstellt werden.", report.Name), ex);
            }

            var folder = Path.GetDirectoryName(Path.GetFullPath(OutputFileName));
            if (!Directory.Exists(folder) || !Directory.EnumerateFiles(folder, Path.GetFileNameWithoutExtension(OutputFileName) + "*.pdf").Any())
            {
                throw new ElmException(string.Format(CultureInfo.CurrentCulture, "Der Bericht '{0}' wurde nicht erstellt.\n{1}", report.Name, log.ToString().Trim()));
            }
        }

        /// <summary>
        /// The 1-based first and last index of each run of consecutive chosen persons.
        /// </summary>
        private List<KeyValuePair<int, int>> SelectedPersonRuns()
        {
            var runs = new List<KeyValuePair<int, int>>();
            var start = 0;
            for (var i = 1; i <= Staff.Count + 1; i++)
            {
                var chosen = i <= Staff.Count && Staff[i - 1].ProcessByDistributor;
                if (chosen && start == 0)
                {
                    start = i;
                }
                else if (!chosen && start != 0)
                {
                    runs.Add(new KeyValuePair<int, int>(start, i - 1));
                    start = 0;
                }
            }

            return runs;
        }
    }
}
