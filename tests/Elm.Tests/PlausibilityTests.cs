/*
 * Runs the plausibility plug-in as the plug-in host does. The facade is created from its full
 * class name in the assembly that holds IPlugin and invoked with output and temp folder options.
 * After a successful run its writer stays empty, and its findings are read from the XML it writes
 * under the input's file name. A second case checks that the plug-in for the newer standard
 * refuses to run.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Brirelio.Elm.Viewgen.Shared;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The plausibility plug-in run as the plug-in host runs it, on the sample declaration with one
    /// unknown ZIP code and one ZIP code of another canton than the residence canton.
    /// </summary>
    public class PlausibilityTests : IDisposable
    {
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Lohndeklaration.xml");
        private readonly string dir = Path.Combine(Path.GetTempPath(), "viewgen-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PlausibilityReportNamesPersonAndFieldOfEachZipCodeFinding()
        {
            // Changes one ZIP code to a value that belongs to no canton and another to a ZIP code
            // of a different canton than the residence canton; these two edits produce the two
            // findings asserted below.
            string xml = File.ReadAllText(Sample)
                .Replace("<ZIP-Code>8008</ZIP-Code>", "<ZIP-Code>9999</ZIP-Code>")
                .Replace("<ZIP-Code>3011</ZIP-Code>", "<ZIP-Code>8004</ZIP-Code>");
            var plugin = (AbstractPlugin)typeof(IPlugin).Assembly.CreateInstance(
                "Brirelio.Elm.Viewgen.Plugin.Report.Plausibility.sd20130514.PlausibilityReportFacade");
            var writer = new StringWriter();
            // The edited text is passed together with the sample's path, and the output file takes
            // its name from that path.
            plugin.Invoke(new ViewgenDocument(xml, Sample), new[] { "-o", dir, "-t", Path.Combine(dir, "temp") }, writer, ImageFormat.Jpeg);

            Assert.Equal("", writer.ToString());
            // Each finding is flattened to code, person, field, value and German text, so the
            // whole ordered list can be compared in one assertion.
            var findings = XDocument.Load(Path.Combine(dir, "Lohndeklaration.xml")).Root.Elements("Notification").Select(n =>
                string.Join(" | ", n.Attribute("code").Value, n.Attribute("person").Value, n.Attribute("field").Value, n.Attribute("value").Value, n.Element("de").Value));
            Assert.Equal(new[]
            {
                "ZIP-UNKNOWN | Muster, Anna | Particulars/Address/ZIP-Code | 9999 | Unbekannte Postleitzahl",
                "ZIP-CANTON | Beispiel, Beat | Particulars/Address/ZIP-Code | 8004 | Die Postleitzahl gehört zu einem anderen Kanton"
            }, findings);
        }

        [Fact]
        public void Sd20200220DeclarationsAreBlocked()
        {
            Directory.CreateDirectory(dir);
            string input = Path.Combine(dir, "sd20200220.xml");
            // Swapping the namespace date makes the copy a declaration of the newer standard.
            File.WriteAllText(input, File.ReadAllText(Sample).Replace("/20130514/", "/20200220/"));
            var plugin = (AbstractPlugin)typeof(IPlugin).Assembly.CreateInstance(
                "Brirelio.Elm.Viewgen.Plugin.Report.Plausibility.sd20200220.PlausibilityReportFacade");

            // The sd20200220 facade refuses with an exception instead of writing output.
            var blocked = Assert.ThrowsAny<Exception>(() => plugin.Invoke(new ViewgenDocument(input), new[] { "-o", dir, "-t", Path.Combine(dir, "temp") }, new StringWriter(), ImageFormat.Jpeg));

            Assert.Equal("Generation is blocked for ELM v5.0!", blocked.Message);
        }
    }
}
