using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The reports of a declaration as the program's report job makes them.
    /// </summary>
    [Collection("Program settings")]
    public class DataLayerReportTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "elm-reports-" + Guid.NewGuid().ToString("N"));

        public DataLayerReportTests()
        {
            Directory.CreateDirectory(dir);
            // All classes in the "Program settings" collection share Settings.Default. xUnit runs
            // them one after another, so setting the folder per test doesn't race.
            Settings.Default.ReportFolder = dir;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static TransmissionDocument Load(string file)
        {
            var document = new TransmissionDocument();
            Assert.True(document.LoadXmlFile(file), document.ErrorDescription);
            return document;
        }

        private string[] Pdfs(TransmissionDocument document)
        {
            // Only files that start with %PDF count. The name is returned without the document's
            // stem, so a report with no suffix shows as ".pdf".
            return Directory.GetFiles(dir, Path.GetFileNameWithoutExtension(document.OutputFileName) + "*.pdf")
                .Where(x => File.ReadAllText(x).StartsWith("%PDF", StringComparison.Ordinal))
                .Select(x => Path.GetFileName(x).Substring(Path.GetFileNameWithoutExtension(document.OutputFileName).Length)).OrderBy(x => x).ToArray();
        }

        [Fact]
        public void PossibleReportsFollowTheData()
        {
            Assert.Equal(
                new[] { ReportType.Ahv, ReportType.Ahvfree, ReportType.AhvProofOfInsurance, ReportType.Fak, ReportType.Fakdetail, ReportType.Ktg, ReportType.TaxAddressLeft, ReportType.TaxAddressRight, ReportType.Uvg, ReportType.Uvgz, ReportType.Qst, ReportType.Statistic },
                Load(DataLayerTests.Sample).PossibleReports.Select(x => x.ReportType).ToArray());

            // A serialized result response loads as a document that contains a result; its only
            // possible report is QstResult.
            var result = new GetResultFromDeclareSalaryResponse { SalaryResult = new SalaryResultType { Item = new TaxAtSourceSalaryResultType { Item = new TaxAtSourceResultSuccessType() } } };
            var file = Path.Combine(dir, "result.xml");
            using (var stream = File.Create(file))
            {
                new XmlSerializer(typeof(GetResultFromDeclareSalaryResponse)).Serialize(stream, result);
            }

            var loaded = Load(file);
            Assert.True(loaded.ContainsResult);
            Assert.Equal(new[] { ReportType.QstResult }, loaded.PossibleReports.Select(x => x.ReportType).ToArray());
        }

        [Fact]
        public void ReportIsWrittenToTheReportFolder()
        {
            var document = Load(DataLayerTests.Sample);

            document.CreateReportAsPdf(document.PossibleReports.Single(x => x.ReportType == ReportType.Statistic));
            Assert.Equal(new[] { ".pdf" }, Pdfs(document));

            // There is one file per tax-at-source canton, and afterwards the statistic's ".pdf" no
            // longer appears among the PDFs.
            document.CreateReportAsPdf(document.PossibleReports.Single(x => x.ReportType == ReportType.Qst));
            Assert.Equal(new[] { "_QST-BE_BE.pdf", "_QST-ZH_ZH.pdf" }, Pdfs(document));
        }

        [Fact]
        public void ReportWithoutLayoutIsAnElmException()
        {
            // A document with nothing loaded has no layout for the report, and the error comes as
            // an ElmException, not some other exception.
            var exception = Assert.Throws<ElmException>(() => new TransmissionDocument().CreateReportAsPdf(new Report(ReportType.Statistic, "Lohnstatistik")));

            Assert.Contains("nicht unterstützt", exception.Message);
        }
    }
}
