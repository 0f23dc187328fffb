/*
 * Runs the report plug-ins the way the plug-in host does and checks the PDFs they write. Run
 * creates a facade from its class name, puts the output and temp folder options in front of the
 * test's own options, and returns what the plug-in wrote to its writer. That text is empty on
 * success and holds the error or usage text otherwise. PdfText turns a PDF into layout-preserving
 * text with pdftotext, so regular expressions can match table rows; InstitutionReportTests uses it
 * too. Each test instance has its own folder, which Dispose deletes.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Brirelio.Elm.Viewgen.Shared;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The report plug-ins run as the plug-in host runs them (facade created by its class name,
    /// Invoke with a writer), on the sample declaration; the PDFs are read with pdftotext.
    /// </summary>
    public class ReportPluginTests : IDisposable
    {
        /// <summary>
        /// The namespace shared by every facade; tests pass the rest of the class name.
        /// </summary>
        private const string Plugins = "Brirelio.Elm.Viewgen.Plugin.Report.";
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Lohndeklaration.xml");
        /// <summary>
        /// Created by Run, or through the temp subfolder in the XmlToPdf test; Dispose relies on
        /// one of these having happened.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "viewgen-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string Run(string facade, ViewgenDocument vd, params string[] pluginArgs)
        {
            Directory.CreateDirectory(dir);
            var plugin = (AbstractPlugin)typeof(IPlugin).Assembly.CreateInstance(Plugins + facade);
            var writer = new StringWriter();
            // The four fixed options come first and the test's options follow. For example, "-c zh
            // -l FR" makes an array of 4 + 4 = 8 entries.
            var args = new string[pluginArgs.Length + 4];
            new[] { "-o", dir, "-t", Path.Combine(dir, "temp") }.CopyTo(args, 0);
            pluginArgs.CopyTo(args, 4);
            plugin.Invoke(vd, args, writer, ImageFormat.Jpeg);
            return writer.ToString();
        }

        internal static string PdfText(string pdf)
        {
            // Fails with the path if no PDF was written, before pdftotext runs.
            Assert.True(File.Exists(pdf), pdf + " missing");
            // -layout keeps each table row on one line, which the patterns rely on; "-" sends the
            // text to standard output, which is read as UTF-8 so accented letters survive.
            var start = new ProcessStartInfo("pdftotext", "-layout -enc UTF-8 \"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
            using (Process process = Process.Start(start))
            {
                // The output is read to the end before WaitForExit, so a full pipe cannot stall
                // pdftotext.
                string text = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return text;
            }
        }

        private string Pdf(string name)
        {
            return PdfText(Path.Combine(dir, name));
        }

        [Fact]
        public void StatisticReportShowsTheStatisticSalaries()
        {
            // An empty writer means the run succeeded.
            Assert.Equal("", Run("StatisticReport.sd20130514.StatisticReportFacade", new ViewgenDocument(Sample)));

            // With no -f option, the PDF is named after the input file.
            string text = Pdf("Lohndeklaration.pdf");
            Assert.Contains("Lohnstatistik", text);
            Assert.Contains("Muster Holzbau AG", text);
            Assert.Contains("ELM-Version: 4.0", text);
            Assert.Matches(@"Muster, Anna\s+756\.1234\.5678\.97.*6000\.00\s+500\.00", text);
            // The totals row sums the statistic salary columns of all listed persons.
            Assert.Matches(@"Total\s+13400\.00\s+1100\.00", text);
            // One person of the sample does not appear in the statistic.
            Assert.DoesNotContain("Rossi", text);
        }

        [Fact]
        public void QstReportWritesOnePdfPerCanton()
        {
            // Writes one PDF per tax-at-source canton. The name is built from the input name, the
            // institution ID and the canton, for example Lohndeklaration + _QST-BE + _BE.
            Run("Qst.sd20130514.QstReportFacade", new ViewgenDocument(Sample));

            string be = Pdf("Lohndeklaration_QST-BE_BE.pdf");
            Assert.Contains("Quellensteuer-Abrechnung", be);
            Assert.Contains("Kanton BE - Kundennummer QST-300-4455", be);
            Assert.Matches(@"Rossi, Luca\s+756\.5555\.4444\.33\s+2014-12\s+A0N\s+4500\.00\s+412\.65", be);
            // 9000.00 and 825.30 are exactly twice the row's 4500.00 and 412.65.
            Assert.Matches(@"Total\s+9000\.00\s+825\.30", be);
            Assert.DoesNotContain("Costa", be);

            string zh = Pdf("Lohndeklaration_QST-ZH_ZH.pdf");
            Assert.Matches(@"Costa, Sofia.*B1N\s+5200\.00\s+296\.40", zh);
            Assert.DoesNotContain("Rossi", zh);
        }

        [Fact]
        public void QstReportForOneCantonOnly()
        {
            // -c limits the output to one canton, given here in lower case; -l FR switches the
            // labels to French.
            Run("Qst.sd20130514.QstReportFacade", new ViewgenDocument(Sample), "-c", "zh", "-l", "FR");

            // Only the ZH file exists, so the canton option matched despite the lower case.
            Assert.Equal(new[] { "Lohndeklaration_QST-ZH_ZH.pdf" }, Array.ConvertAll(Directory.GetFiles(dir, "*.pdf"), Path.GetFileName));
            Assert.Contains("Décompte de l'impôt à la source", Pdf("Lohndeklaration_QST-ZH_ZH.pdf"));
        }

        [Fact]
        public void QstResultReportShowsWarningsTableOnlyWhenThereAreWarnings()
        {
            // -f sets the output file's name inside the output folder.
            Run("Qst.sd20130514.QstResultReportFacade", new ViewgenDocument(Sample), "-f", "plain.pdf");
            string plain = Pdf("plain.pdf");
            Assert.Contains("Quellensteuer-Ergebnis", plain);
            Assert.Matches(@"BE\s+Rossi, Luca\s+2014-11\s+A0N\s+4500\.00\s+412\.65", plain);
            Assert.Matches(@"ZH\s+Costa, Sofia\s+2014-12\s+B1N\s+5200\.00\s+296\.40", plain);
            // Without warnings in the input, the warnings section is left out entirely.
            Assert.DoesNotContain("Meldungen und Warnungen", plain);

            string xml = File.ReadAllText(Sample);
            // An ordinal search, so no culture rules affect where the warning is inserted.
            int at = xml.IndexOf("<TaxAtSourceSalaries>", StringComparison.Ordinal);
            // The warning goes just before the first TaxAtSourceSalaries element, and the text
            // keeps the sample's path so file naming is unchanged.
            var warned = new ViewgenDocument(xml.Insert(at, "<Warning>Tarif prüfen</Warning>"), Sample);
            Run("Qst.sd20130514.QstResultReportFacade", warned, "-f", "warned.pdf");
            // The warnings section now appears and ties the warning text to the person.
            Assert.Matches(@"Meldungen und Warnungen[\s\S]*Rossi, Luca\s+Tarif prüfen", Pdf("warned.pdf"));
        }

        [Fact]
        public void DocInfoReportListsInstitutionsAndPersons()
        {
            // -l IT gives Italian labels.
            Run("DocInfoReport.sd20130514.DocInfoReportFacade", new ViewgenDocument(Sample), "-l", "IT", "-w");

            string text = Pdf("Lohndeklaration.pdf");
            Assert.Contains("Info documento", text);
            Assert.Contains("File: Lohndeklaration.xml", text);
            Assert.Matches(@"TaxAtSource\s+#QST-ZH\s+ZH QST-800-1122", text);
            Assert.Contains("Persone: 4", text);
            Assert.Matches(@"1004\s+Costa, Sofia\s+756\.2222\.3333\.44\s+1988-07-03", text);
        }

        [Fact]
        public void WrongInputIsReportedWithoutPdf()
        {
            // Renaming the statistic elements leaves the statistic report without data. It reports
            // this on the writer instead of throwing.
            string empty = Run("StatisticReport.sd20130514.StatisticReportFacade", new ViewgenDocument(
                File.ReadAllText(Sample).Replace("StatisticSalar", "OtherSalar"), "nostat.xml"));
            Assert.Contains("The XML file does not contain any data for StatisticReport!", empty);

            foreach (string facade in new[] { "StatisticReport.sd20130514.StatisticReportFacade", "Qst.sd20130514.QstReportFacade" })
            {
                // An unknown option makes each plug-in print its usage, including the default for
                // -f.
                string usage = Run(facade, new ViewgenDocument(Sample), "-x");
                Assert.Contains("Invalid parameters for specified plugin:", usage);
                Assert.Contains("-f, --outputFilename    Output filename (Default=.\\{inputFilename}.pdf)", usage);
            }

            // None of the failed runs above left a PDF behind.
            Assert.Empty(Directory.GetFiles(dir, "*.pdf"));

            // A PDF that cannot be written (a folder holds its name) fails the run.
            Directory.CreateDirectory(Path.Combine(dir, "busy.pdf"));
            // Unlike bad input or bad options, a failure to write the PDF throws out of Invoke.
            Assert.ThrowsAny<Exception>(() => Run("StatisticReport.sd20130514.StatisticReportFacade", new ViewgenDocument(Sample), "-f", "busy.pdf"));
        }

        [Fact]
        public void XmlToPdfReachesIncludedDocumentsAndParameters()
        {
            string temp = Path.Combine(dir, "temp");
            Directory.CreateDirectory(temp);
            string data = Path.Combine(dir, "source-data.xml");
            File.WriteAllText(data, "<d>aus der Datei</d>");
            // The stylesheet sits in the temp folder, so the final check can show that the
            // conversion leaves no other files there.
            string xsl = Path.Combine(temp, "report.xsl");
            // The stylesheet pulls in everything the conversion has to supply: an included
            // attribute set, two parameters, and a document loaded with document().
            File.WriteAllText(xsl,
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform' xmlns:fo='http://www.w3.org/1999/XSL/Format'>" +
                "<xsl:include href='text-attributes.xsl'/><xsl:param name='who'/><xsl:param name='flag'/>" +
                "<xsl:template match='/'><fo:root><fo:layout-master-set><fo:simple-page-master master-name='p'><fo:region-body/></fo:simple-page-master></fo:layout-master-set>" +
                "<fo:page-sequence master-reference='p'><fo:flow flow-name='xsl-region-body'><fo:block xsl:use-attribute-sets='title'>" +
                "<xsl:value-of select=\"concat(/x, ' ', $who, ' ', document('data.xml')/d, ' ', $flag = false())\"/></fo:block></fo:flow></fo:page-sequence></fo:root></xsl:template></xsl:stylesheet>");
            // IncludedDocsList maps the names the stylesheet asks for to sources: resource names
            // for the resolver built on the IPlugin assembly, or a file path for data.xml. Entries
            // the stylesheet never asks for, such as "missing.xml" and the empty key, must not
            // break the run.
            var info = new XmlToPdfInfo
            {
                Xml = "<x>Dokument</x>",
                XslPath = xsl,
                TempDir = temp,
                Resolver = new XmlResourceResolver(typeof(IPlugin)),
                Arguments = new SortedList { { "who", "Parameter" }, { "flag", false } },
                IncludedDocsList = new SortedList
                {
                    { "text-attributes.xsl", "Xsl.common.text-attributes.xsl" }, { "data.xml", data }, { "missing.xml", "Xsl.none.xml" }, { "", "Xsl.none" }
                }
            };
            // XmlToPdf writes to a Java output stream, so the bytes are collected in memory and
            // saved to a file for pdftotext.
            var output = new java.io.ByteArrayOutputStream();
            Utils.XmlToPdf(info, output);

            string pdf = Path.Combine(dir, "out.pdf");
            File.WriteAllBytes(pdf, output.toByteArray());
            // The expected text is the concatenation of the input's x element, the who parameter,
            // the content of data.xml and the flag comparison.
            Assert.Contains("Dokument Parameter aus der Datei true", PdfText(pdf));
            // Only the stylesheet remains; anything the conversion wrote to the temp folder has
            // been removed.
            Assert.Equal(new[] { xsl }, Directory.GetFiles(temp));

            info.Xml = "<x>kein FO</x>";
            File.WriteAllText(xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><p/></xsl:template></xsl:stylesheet>");
            // A stylesheet whose output is not XSL-FO must make the conversion throw.
            Assert.ThrowsAny<Exception>(() => Utils.XmlToPdf(info, new java.io.ByteArrayOutputStream()));
        }
    }
}
