/*
 * Renders each institution report of the sample through the program's Report class, the way its
 * report job does, and matches a person's row in the resulting PDF. Each case loads the sample,
 * points the shared ReportFolder setting at a temporary folder and renders the report for the
 * 20130514 schema to the file that CreateReportInfo names. The PDF's text comes from
 * ReportPluginTests.PdfText.
 */
using System;
using System.IO;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Properties;
using Xunit;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Elm.Tests
{
    /// <summary>
    /// The institutions' reports of the sample, made through the program's Report as its report job does.
    /// </summary>
    [Collection("Program settings")]
    public class InstitutionReportTests : IDisposable
    {
        /// <summary>
        /// Not created by the test; Dispose's recursive delete relies on the report run having
        /// created it.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "elm-institution-reports-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Each pattern matches one person's row. \s+ stands for the layout gap between columns,
        /// and [\s\S]* lets a match run across line breaks.
        /// </summary>
        [Theory]
        [InlineData(ReportType.Ahv, @"Beispiel, Beat\s+756\.9876\.5432\.10\s+2014-01-01 - 2014-12-31\s+96000\.00\s+96000\.00")]
        [InlineData(ReportType.Ahvfree, @"Beispiel, Beat\s+756\.9876\.5432\.10\s+2014-01-01 - 2014-12-31\s+1850\.00")]
        [InlineData(ReportType.AhvProofOfInsurance, @"Costa, Sofia\s+AHV-Nr\.: 756\.2222\.3333\.44\s+Geburtsdatum: 1988-07-03[\s\S]*2014-12-01 - 2014-12-31\s+5200\.00")]
        [InlineData(ReportType.Fak, @"ZH\s+Muster, Anna.*78000\.00[\s\S]*Total ZH\s+174000\.00")]
        [InlineData(ReportType.Fakdetail, @"Muster, Anna.*78000\.00\s+2400\.00")]
        [InlineData(ReportType.Ktg, @"Beispiel, Beat.*A1\s+96000\.00")]
        [InlineData(ReportType.Uvg, @"Rossi, Luca.*A1\s+9000\.00")]
        [InlineData(ReportType.Uvgz, @"Muster, Anna.*A1\s+78000\.00")]
        public void ReportShowsThePersonsFigures(ReportType type, string expected)
        {
            // Set per case, because the shared settings object also serves other tests in the same
            // collection.
            Settings.Default.ReportFolder = dir;
            var document = new TransmissionDocument();
            Assert.True(document.LoadXmlFile(DataLayerTests.Sample), document.ErrorDescription);
            var report = new Report(type, type.ToString());

            var info = report.CreateReportInfo();
            // GenerateAsFile writes to the output file named in info, which the assertion then
            // reads.
            report.CreateReport(Version.NS20130514).GenerateAsFile(document, info);

            Assert.Matches(expected, ReportPluginTests.PdfText(info.OutputFilename));
        }
    }
}
