/*
 * Checks the salary certificate reports made from the loaded sample declaration, with the address
 * on the left and with it on the right. Each test instance points the program's report folder at a
 * fresh temporary folder and runs the report the document itself offers for the report type. It
 * then reads the PDFs back as text and compares their file name endings and contents. The "Program
 * settings" collection keeps this class from running in parallel with the other classes that
 * change Settings.Default.
 */
using System;
using System.IO;
using System.Linq;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The salary certificates as the program's report job makes them, for the persons chosen.
    /// </summary>
    [Collection("Program settings")]
    public class TaxReportTests : IDisposable
    {
        /// <summary>
        /// The GUID makes the folder unique to each test instance. The constructor makes it the
        /// report folder, and Dispose deletes it along with everything the reports wrote.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "elm-tax-" + Guid.NewGuid().ToString("N"));

        public TaxReportTests()
        {
            Directory.CreateDirectory(dir);
            Settings.Default.ReportFolder = dir;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The report's PDFs by their name's end ("_1-1.pdf"), each as pdftotext's layout text.
        /// </summary>
        private string[][] Report(TransmissionDocument document, ReportType type)
        {
            // Single throws unless exactly one of the document's possible reports has this type,
            // so the type also selects the report.
            document.CreateReportAsPdf(document.PossibleReports.Single(x => x.ReportType == type));
            // The report's files share the output file name's stem. The part after the stem is
            // what the test compares, for example "_1-1.pdf".
            string name = Path.GetFileNameWithoutExtension(document.OutputFileName);
            // Ordering by path keeps the endings in a fixed order, so the test can index the left
            // and right results by position.
            return Directory.GetFiles(dir, name + "*.pdf").OrderBy(x => x).Select(x => new[]
            {
                Path.GetFileName(x).Substring(name.Length),
                ReportPluginTests.PdfText(x),
            }).ToArray();
        }

        [Fact]
        public void CertificatesOfTheChosenPersonsWithTheAddressOnItsSide()
        {
            var document = new TransmissionDocument();
            Assert.True(document.LoadXmlFile(DataLayerTests.Sample), document.ErrorDescription);
            // This leaves the second person out. The expected endings "_1-1" and "_3-4" then cover
            // the first person and the third and fourth.
            document.Staff[1].ProcessByDistributor = false;

            var left = Report(document, ReportType.TaxAddressLeft);
            var right = Report(document, ReportType.TaxAddressRight);

            Assert.Equal(new[] { "_1-1.pdf", "_3-4.pdf" }, left.Select(x => x[0]));
            Assert.Equal(new[] { "_1-1.pdf", "_3-4.pdf" }, right.Select(x => x[0]));
            Assert.Matches(@"(?m)^Anna Muster", left[0][1]);
            // In pdftotext's layout text, the right-hand address shows as at least 40 spaces
            // before the name. The left report has the name at the start of a line.
            Assert.Matches(@"(?m)^ {40,}Anna Muster", right[0][1]);
            Assert.Matches(@"11\. Nettolohn\s+69841\.20", left[0][1]);
            // (?s) lets ".*" run across lines, so the two names and amounts only need to appear in
            // this order somewhere in the second file.
            Assert.Matches(@"(?s)Luca Rossi.*8428\.50.*Sofia Costa.*4869\.80", right[1][1]);
            Assert.DoesNotContain("Beispiel", string.Concat(left.Concat(right).Select(x => x[1])));
        }
    }
}
