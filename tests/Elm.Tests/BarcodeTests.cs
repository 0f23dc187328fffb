using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Brirelio.Elm.Viewgen.Shared;
using ICSharpCode.SharpZipLib.Zip;
using iTextSharp.text.pdf;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The barcode plug-in as the plug-in host runs it: an image pair per person and tax salary,
    /// listed in BarcodeImageInfos.xml, each image a PDF417 symbol of the certificate's data.
    /// </summary>
    public class BarcodeTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance per test, so each test gets its own folder, which Dispose
        /// removes.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "barcode-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// The symbol's data bytes, read row by row through BarcodePdf417's codeword patterns
        /// (one module a pixel, rows three pixels high) with the byte compaction undone.
        /// </summary>
        private static byte[] Read(Bitmap image)
        {
            // These are the three codeword pattern tables of BarcodePdf417; row r uses table r %
            // 3.
            var clusters = (int[][])typeof(BarcodePdf417).GetField("_clusters", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var codewords = new List<int>();
            // Each symbol row is three pixels high, so row * 3 + 1 samples its middle pixel line.
            for (int row = 0; row * 3 < image.Height; row++)
            {
                // This skips 34 pixels on the left (start pattern 17 and left row indicator 17)
                // and 35 on the right (right row indicator 17 and stop pattern 18). With 15
                // columns the row is 324 pixels wide and data spans x = 34 to 288.
                for (int x = 34; x < image.Width - 35; x += 17)
                {
                    int pattern = 0;
                    for (int i = 0; i < 17; i++)
                    {
                        // A dark pixel is a bar and gives a 1 bit. The 17 modules build the
                        // pattern most significant bit first.
                        pattern = pattern << 1 | (image.GetPixel(x + i, row * 3 + 1).R < 128 ? 1 : 0);
                    }
                    // The pattern's index in the table is taken as its codeword value; an unknown
                    // pattern gives -1.
                    codewords.Add(Array.IndexOf(clusters[row % 3], pattern));
                }
            }

            // The first codeword counts itself, the mode latch and the data. Skipping two and
            // taking count - 2 keeps only the data and leaves out the error correction that
            // follows.
            var data = codewords.Skip(2).Take(codewords[0] - 2).ToList();
            // With latch 901 the tail holds 1 to 5 single bytes, and the -1 keeps a 5-byte tail
            // from being read as a group. For example, 17 bytes are 2 groups of 5 codewords plus 5
            // singles, which makes 15 codewords: 15 / 5 would give 3 groups, but (15 - 1) / 5
            // gives 2.
            int groups = (data.Count - (codewords[1] == 901 ? 1 : 0)) / 5;
            var bytes = new List<byte>();
            for (int i = 0; i < data.Count;)
            {
                if (groups-- > 0)
                {
                    // Five base-900 codewords hold a 48-bit value. 900^5 is about 5.9e14, which
                    // fits in a long.
                    long value = data.Skip(i).Take(5).Aggregate(0L, (v, c) => v * 900 + c);
                    // Each group gives six bytes, most significant first.
                    for (int k = 5; k >= 0; k--)
                    {
                        bytes.Add((byte)(value >> 8 * k));
                    }
                    i += 5;
                }
                else
                {
                    // Codewords after the groups each hold one byte.
                    bytes.Add((byte)data[i++]);
                }
            }
            return bytes.ToArray();
        }

        [Fact]
        public void ImagesReadBackToTheCertificateData()
        {
            var plugin = (AbstractPlugin)typeof(IPlugin).Assembly.CreateInstance("Brirelio.Elm.Viewgen.Plugin.Barcode.sd20130514.BarcodeGeneratorFacade");
            // -s and -e pick the first and last person by position, inclusive. -F BMP wins over
            // the ImageFormat.Jpeg argument, as the .bmp names show.
            plugin.Invoke(new ViewgenDocument(DataLayerTests.Sample), new[] { "-o", dir, "-s", "3", "-e", "4", "-F", "BMP" }, new StringWriter(), ImageFormat.Jpeg);

            var files = new[] { "bcd_3_0_1_p1.bmp", "bcd_3_0_1_p2.bmp", "bcd_4_0_1_p1.bmp", "bcd_4_0_1_p2.bmp" };
            Assert.Equal(files.Concat(new[] { "BarcodeImageInfos.xml" }).OrderBy(x => x), Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(x => x));
            Assert.Equal(files, XDocument.Load(Path.Combine(dir, "BarcodeImageInfos.xml")).Descendants("Filename").Select(x => x.Value));

            var image = new Bitmap(Path.Combine(dir, "bcd_3_0_1_p2.bmp"));
            byte[] symbol = Read(image);
            // Bytes 6 and 7 hold the symbol's own byte length, big-endian; a 1000-byte symbol has
            // 0x03, 0xE8. The ZIP data starts after this 10-byte header.
            Assert.Equal(new byte[] { (byte)'z', 0, (byte)(symbol.Length >> 8), (byte)symbol.Length, 2, 2 }, symbol.Skip(4).Take(6));
            using (var zip = new ZipInputStream(new MemoryStream(symbol, 10, symbol.Length - 10)))
            {
                Assert.Equal("txab", zip.GetNextEntry().Name);
                string payload = new StreamReader(zip).ReadToEnd();
                Assert.Contains("<PersonIndex>3</PersonIndex>", payload);
                Assert.Contains("<Lastname>Rossi</Lastname>", payload);
                Assert.Contains("<NetIncome>8428.50</NetIncome>", payload);
            }

            // The same bytes through BarcodePdf417 with the generator's settings give the image.
            var pdf417 = new BarcodePdf417 { Options = BarcodePdf417.PDF417_FORCE_BINARY | BarcodePdf417.PDF417_USE_ERROR_LEVEL | BarcodePdf417.PDF417_FIXED_COLUMNS, CodeColumns = 15, ErrorLevel = 2, Text = symbol };
            // Painting with the generator's settings must give the image bit for bit: one module
            // per pixel and three pixels per row.
            pdf417.PaintCode();
            Assert.Equal(pdf417.BitColumns * pdf417.CodeRows, image.Width * image.Height / 3);
            // OutBits pads each row to whole bytes. For example, 324 bit columns take (324 + 7) /
            // 8 = 41 bytes.
            int stride = (pdf417.BitColumns + 7) / 8;
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    // >> binds tighter than &, so this masks bit x % 8 counted from the high bit
                    // of the row's byte.
                    Assert.Equal((pdf417.OutBits[y / 3 * stride + x / 8] & 0x80 >> x % 8) != 0, image.GetPixel(x, y).R < 128);
                }
            }
        }

        [Fact]
        public void Sd20200220ImagesAreNamedForThePersonAndHoldItsCertificate()
        {
            Directory.CreateDirectory(dir);
            string input = Path.Combine(dir, "sd20200220.xml");
            // The sample is moved into the 20200220 namespace, with the free-income element
            // dropped and UID-BFS renamed to UID. The third person becomes Bianchi, so the file
            // names show they come from this input.
            File.WriteAllText(input, Regex.Replace(File.ReadAllText(DataLayerTests.Sample), "<AHV-AVS-FreeIncome>[^<]*</AHV-AVS-FreeIncome>", "")
                .Replace("/20130514/", "/20200220/").Replace("UID-BFS>", "UID>").Replace("<Lastname>Rossi</Lastname>", "<Lastname>Bianchi</Lastname>"));
            var plugin = (AbstractPlugin)typeof(IPlugin).Assembly.CreateInstance("Brirelio.Elm.Viewgen.Plugin.Barcode.sd20200220.BarcodeGeneratorFacade");
            string output = Path.Combine(dir, "out");
            // Without -F the images take the passed ImageFormat, with "Jpeg" as their extension.
            plugin.Invoke(new ViewgenDocument(input), new[] { "-o", output, "-s", "2", "-e", "3" }, new StringWriter(), ImageFormat.Jpeg);

            // Each name joins the social security number, last name, first name, person position,
            // sex, birth date and tax salary number; 2 and 3 match -s 2 -e 3.
            var names = new[] { "756.9876.5432.10BeispielBeat2M1975-09-30TaxSalary1", "756.5555.4444.33BianchiLuca3M1990-02-15TaxSalary1" };
            var files = names.SelectMany(x => new[] { "bcd_" + x + "_b01.Jpeg", "bcd_" + x + "_b02.Jpeg" }).ToArray();
            Assert.Equal(files.Concat(new[] { "BarcodeImageInfos.xml" }).OrderBy(x => x), Directory.GetFiles(output).Select(Path.GetFileName).OrderBy(x => x));
            var infos = XDocument.Load(Path.Combine(output, "BarcodeImageInfos.xml")).Root.Elements("BarcodeImageInfo").ToList();
            Assert.Equal(names, infos.Select(x => x.Attribute("name").Value));
            Assert.Equal(new[] { "1", "1" }, infos.Select(x => x.Element("Anzahl").Value));
            Assert.All(infos, x => Assert.NotEmpty(x.Element("BarcodeID").Value));
            Assert.Equal(files, infos.Descendants("Filename").Select(x => x.Value));

            byte[] symbol = Read(new Bitmap(Path.Combine(output, files[2])));
            // In this format the ZIP data starts after a 14-byte header, not 10.
            using (var zip = new ZipInputStream(new MemoryStream(symbol, 14, symbol.Length - 14)))
            {
                Assert.Equal("txab", zip.GetNextEntry().Name);
                XNamespace txab = "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclarationTxAB";
                var payload = XDocument.Load(zip).Root;
                Assert.Equal(txab + "TxAB", payload.Name);
                Assert.Equal("Bianchi", payload.Descendants(txab + "Lastname").Single().Value);
                Assert.Equal("8428.50", payload.Element(txab + "NetIncome").Value);
                Assert.Equal("CHE-109.322.551", payload.Element(txab + "Employer").Element(txab + "Uid").Value);
                Assert.Equal("Petra Lohn", payload.Descendants(txab + "Person").Single().Value);
            }

            // An empty output folder is the current folder.
            string current = Directory.CreateDirectory(Path.Combine(dir, "current")).FullName;
            string was = Environment.CurrentDirectory;
            // The current folder belongs to the whole process, so it is put back in finally even
            // when Invoke throws.
            Environment.CurrentDirectory = current;
            try
            {
                plugin.Invoke(new ViewgenDocument(input), new[] { "-o", "", "-s", "2", "-e", "2" }, new StringWriter(), ImageFormat.Jpeg);
            }
            finally
            {
                Environment.CurrentDirectory = was;
            }
            // -s 2 -e 2 writes only the second person's two images.
            Assert.Equal(files.Take(2).Concat(new[] { "BarcodeImageInfos.xml" }).OrderBy(x => x), Directory.GetFiles(current).Select(Path.GetFileName).OrderBy(x => x));
        }
    }
}
