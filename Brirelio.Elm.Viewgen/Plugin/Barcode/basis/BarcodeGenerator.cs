/*
 * Turns one person of a salary declaration into PDF417 barcode images and writes them out.
 * GenerateBarcodeImages validates the document and reads the company fields. It then runs the
 * subclass's stylesheet once per TaxSalary and per TaxAnnuity entry, compresses each result with
 * Compress, and draws two page images from it through CreateBarcodeImage, CreateDrawingImage and,
 * for tall symbols, ScaleImage and CopyToBpp. The GenerateBarcodeFiles overloads save those images
 * as files or zip entries, and the range overload also writes BarcodeImageInfos.xml from the
 * entries gathered in imageInfos. The compiled stylesheet, the last validated document and
 * imageInfos are instance state shared across calls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Xsl;
using ICSharpCode.SharpZipLib.Zip;
using iTextSharp.text.pdf;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    /// <summary>
    /// Builds a pair of PDF417 images per tax-salary and per annuity entry of one person and writes
    /// them to files. Each instance compiles its own Stylesheet once, when first used.
    /// </summary>
    public class BarcodeGenerator
    {
        /// <summary>
        /// Symbols drawn taller than this many pixels are squeezed to exactly this height, with
        /// their width kept.
        /// </summary>
        protected const int BARCODE_MAX_HEIGHT = 170;
        protected const string BARCODETYPE = "BarcodeType";
        protected const string HRRC = "Hrrc";
        protected const string TAXSALARY_FULL = "TaxSalary";
        protected const string TAXSALARY_REDUCED = "TaxSalaryReduced";
        protected const string TAXANNUITY = "TaxAnnuity";
        protected const string OWNERSHIP_RIGHT_DETAIL = "OwnershipRightDetail";
        protected const string PERSONINDEX = "PersonIndex";
        protected const string SID = "SID";
        protected const string SID_VALUE = "000";
        /// <summary>
        /// Upper limit in bytes for the compressed stylesheet output of one entry. A salary entry
        /// above it is retried with the reduced style, and anything still above it throws.
        /// </summary>
        protected const int SIZE_THRESHOLD_FULL = 1090;
        protected const string SYSV = "SysV";
        protected const string SYSV_VALUE = "001";
        protected const string TAXINDEX = "TaxIndex";
        protected const string UID = "Uid";
        protected const string VERBOSE = "verbose";
        protected const string ZIP = "Zip";
        /// <summary>
        /// Name of the single entry inside each compressed payload made by Compress.
        /// </summary>
        protected const string ZIPENTRY_TEXT = "txab";
        /// <summary>
        /// Backing field of Xslt; it stays null until the property first loads the stylesheet.
        /// </summary>
        protected XslCompiledTransform xslt;
        #region Required by certain Windows ressources
        /// <summary>
        /// The GDI and user32 imports below serve the 8 bits per pixel path of CopyToBpp.
        /// </summary>
        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);
        [DllImport("user32.dll")]
        public static extern int InvalidateRect(IntPtr hwnd, IntPtr rect, int bErase);
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hwnd);
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);
        [DllImport("gdi32.dll")]
        public static extern int DeleteDC(IntPtr hdc);
        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll")]
        public static extern int BitBlt(IntPtr hdcDst, int xDst, int yDst, int w, int h, IntPtr hdcSrc, int xSrc, int ySrc, int rop);
        /// <summary>
        /// Raster operation for BitBlt that copies the source pixels unchanged.
        /// </summary>
        protected const int SRCCOPY = 0xCC0020;
        /// <summary>
        /// Mirrors the 40-byte bitmap info header, matching the biSize that CopyToBpp sets,
        /// followed by a colour table. It is packed without padding so it can be passed by
        /// reference to CreateDIBSection.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct BitmapInfo
        {
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public short biPlanes;
            public short biBitCount;
            public uint biCompression;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;
            /// <summary>
            /// Fixed at 256 entries so the marshalled struct has room for the largest table, the 8
            /// bpp grey ramp; only the first biClrUsed entries carry colours.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
            public uint[] cols;
        }

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateDIBSection(IntPtr hdc, ref BitmapInfo pbmi, uint usage, out IntPtr bits, IntPtr hSection, uint dwOffset);
        protected const uint BI_RGB = 0;
        protected const uint DIB_RGB_COLORS = 0;
        #endregion
        protected string sdNamespace = "";
        /// <summary>
        /// Document last validated. GenerateBarcodeImages skips validation as long as it is handed
        /// this same instance again.
        /// </summary>
        protected ViewgenDocument currentDoc;
        /// <summary>
        /// The entries of BarcodeImageInfos.xml gathered by the range overload.
        /// </summary>
        protected string imageInfos = "";
        /// <summary>
        /// Manifest resource name of the XSLT that turns a person into a barcode payload. It is
        /// null here, so a subclass has to override it before Xslt is used.
        /// </summary>
        public virtual string Stylesheet { get => null; }

        protected XslCompiledTransform Xslt
        {
            get
            {
                // Filled once per instance from this generator's own Stylesheet.
                if (xslt == null)
                {
                    // Enables the XSLT document() function. Its lookups, like the stylesheet
                    // itself, go through the resolver built from typeof(IPlugin).
                    var settings = XsltSettings.Default;
                    settings.EnableDocumentFunction = true;
                    var resolver = new XmlResourceResolver(typeof(IPlugin));
                    // Set only once loaded, so a caller on another thread never gets it empty.
                    var transform = new XslCompiledTransform();
                    transform.Load(new XmlTextReader(resolver.GetManifestResourceStream(Stylesheet)), settings, resolver);
                    xslt = transform;
                }
                return xslt;
            }
        }

        /// <summary>
        /// Builds the stylesheet parameters for one entry. taxIndex is the 1-based number of the
        /// entry within the person, and style picks salary, reduced salary or annuity output.
        /// verbose goes in as the string "True" or "False", and SysV and SID are fixed at their
        /// constants.
        /// </summary>
        protected virtual XsltArgumentList GetXsltArgumentList(int personIndex, int taxIndex, string style, bool verbose,
            string uid, string hrrc, string zip)
        {
            var xsltArgumentList = new XsltArgumentList();
            xsltArgumentList.AddParam(PERSONINDEX, string.Empty, personIndex);
            xsltArgumentList.AddParam(TAXINDEX, string.Empty, taxIndex);
            xsltArgumentList.AddParam(BARCODETYPE, string.Empty, style);
            xsltArgumentList.AddParam(SYSV, string.Empty, SYSV_VALUE);
            xsltArgumentList.AddParam(SID, string.Empty, SID_VALUE);
            xsltArgumentList.AddParam(VERBOSE, string.Empty, verbose.ToString());
            xsltArgumentList.AddParam(UID, string.Empty, uid);
            xsltArgumentList.AddParam(HRRC, string.Empty, hrrc);
            xsltArgumentList.AddParam(ZIP, string.Empty, zip);
            return xsltArgumentList;
        }

        /// <summary>
        /// Returns null when the document has no persons or the entry at personIndex - 1 is null.
        /// Otherwise it returns one BarcodeImageGroup per TaxSalary and per TaxAnnuity element
        /// under the person. It throws for an unsupported version, a missing HR-RC-Name or
        /// ZIP-Code, or a payload over SIZE_THRESHOLD_FULL.
        /// </summary>
        protected virtual BarcodeImages GenerateBarcodeImages(ViewgenDocument vd, int personIndex, bool verbose)
        {
            // This is a reference comparison, so validation runs once per document object; later
            // calls for other persons of the same document skip it.
            if (currentDoc != vd)
            {
                XmlValidator.ValidateDocument(vd);
                currentDoc = vd;
            }

            // Local namespace for the element lookups below; it follows the document's version.
            string sdNamespace = VersionUtils.GetSalaryDeclarationNS(vd.GetVersion);
            XmlNodeList personNodeList = vd.GetPersons();
            if (personNodeList.Count == 0) return null;
            // personIndex is 1-based, so person 1 is list entry 0.
            var personXml = (XmlElement)personNodeList[personIndex - 1];
            if (personXml == null) return null;
            // Both counts include every matching descendant of the person, and they set how many
            // times each loop below runs the stylesheet.
            int taxSalaries = personXml.GetElementsByTagName(TAXSALARY_FULL, sdNamespace).Count;
            int taxAnnuities = personXml.GetElementsByTagName(TAXANNUITY, sdNamespace).Count;
            var images = new BarcodeImages(taxSalaries, taxAnnuities);
            byte[] compressed;
            var company = vd.GetCompany();
            XmlNodeList identNode;
            // Only versions NS20130514 and NS20200220 are accepted; any other version throws before any image
            // is built.
            switch (vd.GetVersion)
            {
                case Version.NS20130514:
                case Version.NS20200220:
                    identNode = company.GetElementsByTagName("UID-BFS", sdNamespace);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            string uid = string.Empty;
            // UID-BFS is used only when exactly one exists under the company; none or several
            // leave uid empty.
            if (identNode.Count == 1)
            {
                XmlNode node = identNode.Item(0);
                if (node != null) uid = node.InnerText;
            }
            // Only the first HR-RC-Name and the first ZIP-Code under the company are read.
            XmlNode nodeHRRCName = company.GetElementsByTagName("HR-RC-Name", sdNamespace).Item(0);
            XmlNode nodeZIP = company.GetElementsByTagName("ZIP-Code", sdNamespace).Item(0);

            if (nodeHRRCName == null || nodeZIP == null)
                throw new Exception("'HR-RC-Name' oder 'ZIP-Code' war NULL!");
            string hRRC = nodeHRRCName.InnerText;
            string zip = nodeZIP.InnerText;
            // The postal code is cut to five characters, so "123456" becomes "12345"; shorter
            // codes pass unchanged.
            if (zip.Length > 5)
                zip = zip.Substring(0, 5);
            //tax salaries
            for (var taxSalaryCounter = 0; taxSalaryCounter < taxSalaries; taxSalaryCounter++)
            {
                // The counter is 0-based and the TaxIndex parameter 1-based, so the first salary
                // entry is TaxIndex 1.
                XsltArgumentList argumentList = GetXsltArgumentList(personIndex, taxSalaryCounter + 1, TAXSALARY_FULL, verbose, uid, hRRC, zip);
                using (var ms = new MemoryStream())
                {
                    // The whole person element is serialized and transformed, and TaxIndex tells
                    // the stylesheet which entry to emit.
                    Xslt.Transform(new XmlTextReader(new StringReader(personXml.OuterXml)),
                        argumentList, ms);
                    ms.Flush();
                    // Compress drops the first three bytes of the transform output before zipping.
                    compressed = Compress(ms.ToArray(), 3);
                }
                // Example: a full payload compressing to 1200 bytes is transformed again with the
                // reduced style. If that gives 1000 bytes the result is kept; at 1100 bytes the
                // method throws.
                if (compressed.Length > SIZE_THRESHOLD_FULL)
                {
                    // AddParam rejects a name already in the list, so the old BarcodeType has to
                    // be removed first.
                    argumentList.RemoveParam(BARCODETYPE, string.Empty);
                    argumentList.AddParam(BARCODETYPE, string.Empty, TAXSALARY_REDUCED);
                    using (var ms = new MemoryStream())
                    {
                        Xslt.Transform(new XmlTextReader(new StringReader(personXml.OuterXml)),
                            argumentList,ms);
                        ms.Flush();
                        compressed = Compress(ms.ToArray(), 3);
                        if (compressed.Length > SIZE_THRESHOLD_FULL)
                        {
                            throw new Org.BouncyCastle.Crypto.DataLengthException("Input XML too big");
                        }
                    }
                }
                // Both pages encode the same compressed bytes; only the page number passed to
                // CreateBarcodeImage differs.
                var group = new BarcodeImageGroup();
                group.bildSeite1 = CreateBarcodeImage(compressed, 1);
                group.bildSeite2 = CreateBarcodeImage(compressed, 2);
                images.TaxSalaryImages.Add(group);
            }
            //tax annuities (A-Rente)
            for (var taxAnnuityCounter = 0; taxAnnuityCounter < taxAnnuities; taxAnnuityCounter++)
            {
                // Annuities have no reduced style, so an oversized payload throws straight away.
                XsltArgumentList argumentList = GetXsltArgumentList(personIndex, taxAnnuityCounter + 1, TAXANNUITY, verbose, uid, hRRC, zip);
                using (var ms = new MemoryStream())
                {
                    Xslt.Transform(new XmlTextReader(new StringReader(personXml.OuterXml)),
                        argumentList, ms);
                    ms.Flush();
                    compressed = Compress(ms.ToArray(), 3);
                    if (compressed.Length > SIZE_THRESHOLD_FULL)
                    {
                        throw new Org.BouncyCastle.Crypto.DataLengthException("Input XML too big");
                    }
                }
                var group = new BarcodeImageGroup();
                group.bildSeite1 = CreateBarcodeImage(compressed, 1);
                group.bildSeite2 = CreateBarcodeImage(compressed, 2);
                images.TaxAnnuityImages.Add(group);
            }
            return images;
        }

        /// <summary>
        /// Saves each image pair of one person as two files and appends its entry to imageInfos. It
        /// never resets imageInfos or writes BarcodeImageInfos.xml; the range overload does both.
        /// Salary pairs are named prefix_person_0_n and annuity pairs prefix_person_n_0, each with
        /// _p1 or _p2 and the lower-cased format name as extension.
        /// </summary>
        public virtual void GenerateBarcodeFiles(ViewgenDocument vd, int personIndex, string outputDirectory,string filePrefix, ImageFormat imageFormat, bool verbose)
        {
            BarcodeImages images = GenerateBarcodeImages(vd, personIndex, verbose);
            if (images == null) return;
            // An empty directory means the current folder: Path.Combine leaves such a name
            // relative. Each image is released once saved.
            if (!string.IsNullOrEmpty(outputDirectory))
                Directory.CreateDirectory(outputDirectory);
            for (int i = 0; i < images.TaxSalaryImages.Count; i++)
            {
                string name = filePrefix + "_" + personIndex + "_" + 0 + "_" + (i + 1);
                images.TaxSalaryImages[i].bildSeite1.Save(Path.Combine(outputDirectory, name + "_p1." + imageFormat.ToString().ToLower()), imageFormat);
                images.TaxSalaryImages[i].bildSeite2.Save(Path.Combine(outputDirectory, name + "_p2." + imageFormat.ToString().ToLower()), imageFormat);
                images.TaxSalaryImages[i].bildSeite1.Dispose();
                images.TaxSalaryImages[i].bildSeite2.Dispose();
                imageInfos += ImageInfo(name, imageFormat);
             }
            for (int i = 0; i < images.TaxAnnuityImages.Count; i++)
            {
                // Example: prefix "bcd", person 2 and the first annuity give "bcd_2_1_0", saved as
                // bcd_2_1_0_p1.png and bcd_2_1_0_p2.png for ImageFormat.Png.
                string name = filePrefix + "_" + personIndex + "_" + (i + 1) + "_" + 0;
                images.TaxAnnuityImages[i].bildSeite1.Save(Path.Combine(outputDirectory, name + "_p1." + imageFormat.ToString().ToLower()), imageFormat);
                images.TaxAnnuityImages[i].bildSeite2.Save(Path.Combine(outputDirectory, name + "_p2." + imageFormat.ToString().ToLower()), imageFormat);
                images.TaxAnnuityImages[i].bildSeite1.Dispose();
                images.TaxAnnuityImages[i].bildSeite2.Dispose();
                imageInfos += ImageInfo(name, imageFormat);
            }
        }

        /// <summary>
        /// The entry of one image pair in BarcodeImageInfos.xml, named like its files without the
        /// page part.
        /// </summary>
        private static string ImageInfo(string name, ImageFormat imageFormat)
        {
            string extension = "." + imageFormat.ToString().ToLower();
            return "<BarcodeImageInfo name=\"" + name + "\"><Anzahl>2</Anzahl><BarcodeFileNames><Filename id=\"1\">" + name + "_p1" + extension +
                "</Filename><Filename id=\"2\">" + name + "_p2" + extension + "</Filename></BarcodeFileNames></BarcodeImageInfo>";
        }

        /// <summary>
        /// Writes the images of one person into the stream as a zip archive whose entries are named
        /// like the files of the overload above, e.g. "bcd_3_0_2_p1.jpeg".
        /// </summary>
        public virtual void GenerateBarcodeFiles(ViewgenDocument vd, int personIndex, Stream outputStream, string filePrefix, ImageFormat imageFormat, bool verbose)
        {
            BarcodeImages images = GenerateBarcodeImages(vd, personIndex, verbose);
            // When there are no persons or no such person, nothing is written to the stream. This
            // overload does not touch imageInfos.
            if (images == null) return;
            string extension = "." + imageFormat.ToString().ToLower();
            // IsStreamOwner false keeps the caller's stream open after the using block. Finish
            // writes the archive's central directory.
            using (var zip = new ZipOutputStream(outputStream) { IsStreamOwner = false })
            {
                for (int i = 0; i < images.TaxSalaryImages.Count; i++)
                {
                    WriteZipEntry(zip, filePrefix + "_" + personIndex + "_" + 0 + "_" + (i + 1) + "_p1" + extension, images.TaxSalaryImages[i].bildSeite1, imageFormat);
                    WriteZipEntry(zip, filePrefix + "_" + personIndex + "_" + 0 + "_" + (i + 1) + "_p2" + extension, images.TaxSalaryImages[i].bildSeite2, imageFormat);
                }
                for (int i = 0; i < images.TaxAnnuityImages.Count; i++)
                {
                    WriteZipEntry(zip, filePrefix + "_" + personIndex + "_" + (i + 1) + "_" + 0 + "_p1" + extension, images.TaxAnnuityImages[i].bildSeite1, imageFormat);
                    WriteZipEntry(zip, filePrefix + "_" + personIndex + "_" + (i + 1) + "_" + 0 + "_p2" + extension, images.TaxAnnuityImages[i].bildSeite2, imageFormat);
                }
                zip.Finish();
            }
        }

        /// <summary>
        /// Each image becomes one entry: it is saved into a memory buffer, and that buffer is then
        /// copied into the entry. CloseEntry ends the entry before the next PutNextEntry.
        /// </summary>
        private static void WriteZipEntry(ZipOutputStream zip, string name, Image image, ImageFormat imageFormat)
        {
            zip.PutNextEntry(new ZipEntry(name));
            using (var buffer = new MemoryStream())
            {
                image.Save(buffer, imageFormat);
                buffer.WriteTo(zip);
            }
            // Each image is written once, so it is released here.
            image.Dispose();
            zip.CloseEntry();
        }

        /// <summary>
        /// Both bounds are inclusive and 1-based. The image pairs of the range are listed in
        /// BarcodeImageInfos.xml beside them.
        /// </summary>
        public virtual void GenerateBarcodeFiles(ViewgenDocument vd, int personIndexStart, int personIndexEnd, string outputDirectory, string filePrefix, ImageFormat imageFormat, bool verbose)
        {
            // Cleared here so that the XML lists only the image pairs of this range.
            imageInfos = "";
            // Example: bounds 2 and 4 process persons 2, 3 and 4. A start above the end runs no
            // person and writes an empty list.
            for (int i = personIndexStart; i <= personIndexEnd; i++)
            {
                GenerateBarcodeFiles(vd, i, outputDirectory, filePrefix, imageFormat, verbose);
            }
            // Created here too because, when no person in the range yields images, the
            // single-person overload returns before creating the directory, yet the XML is still
            // written.
            if (!string.IsNullOrEmpty(outputDirectory))
                Directory.CreateDirectory(outputDirectory);
            File.WriteAllText(Path.Combine(outputDirectory, "BarcodeImageInfos.xml"), "<BarcodeImageInfos>" + imageInfos + "</BarcodeImageInfos>");
        }

        /// <summary>
        /// Covers every person from 1 to GetNumberOfPersons, so a document with 3 persons runs
        /// persons 1, 2 and 3.
        /// </summary>
        public void GenerateBarcodeFiles(ViewgenDocument vd, string outputDirectory,string filePrefix, ImageFormat imageFormat, bool verbose)
        {
            int personIndexEnd = vd.GetNumberOfPersons();
            GenerateBarcodeFiles(vd, 1, personIndexEnd, outputDirectory, filePrefix, imageFormat, verbose);
        }

        /// <summary>
        /// Encodes one page of the compressed payload as a PDF417 bitmap. It uses binary mode, a
        /// fixed 15 data columns and error level 2, and each call makes a new BarcodeID for the
        /// symbol.
        /// </summary>
        private static Image CreateBarcodeImage(byte[] binaryData, int pageCounter)
        {
            const int version = 2;
            var pdf417 = new BarcodePdf417
            {
                Options = BarcodePdf417.PDF417_FORCE_BINARY | BarcodePdf417.PDF417_USE_ERROR_LEVEL | BarcodePdf417.PDF417_FIXED_COLUMNS,
                LenCodewords = 924,
                AspectRatio = 1.2f,
                CodeColumns = 15,
                YHeight = 3,
                ErrorLevel = 2
            };
            // BarcodeSymbol wraps the whole byte array together with the page number and symbol
            // version 2, and its Data becomes the PDF417 text.
            var symbol = new BarcodeSymbol(binaryData, 0, binaryData.Length, new BarcodeID(),
                pageCounter, version);
            pdf417.Text = symbol.Data;
            var bitmap = CreateDrawingImage(pdf417, System.Drawing.Color.Black, System.Drawing.Color.White);
            // Example: with YHeight 3, a symbol of 40 rows is 120 pixels high and is returned as
            // drawn. A symbol of 60 rows gives 180 pixels and is scaled to 170 with its width
            // kept, and only such a scaled image ends up at 1 bit per pixel.
            if (bitmap.Height > BARCODE_MAX_HEIGHT)
            {
                // The using block disposes the full-size bitmap once the scaled copy exists.
                using (bitmap)
                {
                    return ScaleImage(bitmap, BARCODE_MAX_HEIGHT, bitmap.Width);
                }
            }
            else
            {
                return bitmap;
            }
        }

        /// <summary>
        /// Draws the symbol one pixel per module, each row YHeight pixels high.
        /// </summary>
        protected static Bitmap CreateDrawingImage(BarcodePdf417 pdf417, System.Drawing.Color foreground, System.Drawing.Color background)
        {
            // PaintCode fills OutBits, BitColumns and CodeRows, which the loops below read.
            pdf417.PaintCode();
            int height = (int)pdf417.YHeight;
            // OutBits packs each row into whole bytes, most significant bit first. For example, 20
            // columns give a stride of (20 + 7) / 8 = 3, and column 9 is tested in byte 1 with
            // mask 0x80 >> 1 = 0x40.
            int stride = (pdf417.BitColumns + 7) / 8;
            var bitmap = new Bitmap(pdf417.BitColumns, pdf417.CodeRows * height);
            for (int row = 0; row < pdf417.CodeRows; row++)
            {
                for (int column = 0; column < pdf417.BitColumns; column++)
                {
                    bool set = (pdf417.OutBits[row * stride + column / 8] & (0x80 >> (column % 8))) != 0;
                    for (int y = 0; y < height; y++)
                    {
                        bitmap.SetPixel(column, row * height + y, set ? foreground : background);
                    }
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Zips data, minus its first offset bytes, into a single entry named ZIPENTRY_TEXT at
        /// level 9, and returns the bytes of the whole archive. Null data or any exception yields
        /// null.
        /// </summary>
        protected static byte[] Compress(byte[] data, int offset)
        {
            byte[] compressedBytes = null;
            using (var memoryStream = new MemoryStream())
                if (data != null)
                {
                    try
                    {
                        // ZipStrings.CodePage is a static SharpZipLib setting, so this sets the
                        // entry-name code page for every zip written afterwards in the process,
                        // including those of GenerateBarcodeFiles.
                        ZipStrings.CodePage = 850;//IBM Latin 1
                        using (var stream = new ZipOutputStream(memoryStream))
                        {
                            stream.SetLevel(9);
                            // Size is declared up front as the number of bytes written next; for
                            // example, 500 bytes of output with offset 3 give 497.
                            stream.PutNextEntry(new ZipEntry(ZIPENTRY_TEXT) { Size = data.Length - offset });
                            stream.Write(data, offset, data.Length - offset);
                            stream.Finish();
                            stream.Close();
                            // Read after Close, once the central directory is written.
                            // MemoryStream.ToArray still works after the stream has been closed.
                            compressedBytes = memoryStream.ToArray();
                        }
                    }
                    catch
                    {
                        compressedBytes = null;
                    }
                }
            return compressedBytes;
        }
        /// <summary>
        /// Draws original into a new width-by-height bitmap with low interpolation and no
        /// smoothing. It then returns a 1 bit per pixel copy made by CopyToBpp and disposes the
        /// intermediate bitmap.
        /// </summary>
        protected static Image ScaleImage(Image original, int height, int width)
        {
            // Takes the pixel format of original, so Graphics.FromImage works as long as original
            // is not indexed; the bitmaps from CreateDrawingImage use the default 32 bpp ARGB
            // format.
            var newBp = new Bitmap(width, height, original.PixelFormat);
            var graphics = Graphics.FromImage(newBp);
            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Low;
            var rect = new Rectangle(0, 0, width, height);
            graphics.DrawImage(original, rect);
            graphics.Dispose();
            using (newBp)
            {
                return CopyToBpp(newBp, 1);
            }
        }

        /// <summary>
        /// Re-renders b into a DIB section of the given depth through a GDI blit (1 bit per pixel
        /// without GDI, see below). Only 1 and 8 bits per pixel are accepted.
        /// </summary>
        private static Bitmap CopyToBpp(Bitmap b, int bpp)
        {
            switch (bpp)
            {
                case 1:
                case 8:
                    int w = b.Width, h = b.Height;
                    // Mono lacks the gdi32/user32 functions below, so the 1 bpp copy is made by
                    // hand: the blit into the DIB section sets each pixel to the nearer colour of
                    // its black and white colour table, which is white when R + G + B > 382.
                    if (bpp == 1)
                    {
                        var oneBit = new Bitmap(w, h, PixelFormat.Format1bppIndexed);
                        var data = oneBit.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, oneBit.PixelFormat);
                        // Zero-filled, so every pixel starts at index 0 and only light pixels get
                        // their bit set. Stride covers each row including its padding.
                        var rows = new byte[data.Stride * h];
                        for (int y = 0; y < h; y++)
                            for (int x = 0; x < w; x++)
                            {
                                var c = b.GetPixel(x, y);
                                // Example: (128, 128, 128) sums to 384 and is set to white, while
                                // (127, 127, 127) sums to 381 and stays at 0, which is black in
                                // the default palette.
                                if (c.R + c.G + c.B > 382)
                                    rows[y * data.Stride + x / 8] |= (byte)(0x80 >> (x % 8));
                            }
                        Marshal.Copy(rows, 0, data.Scan0, rows.Length);
                        oneBit.UnlockBits(data);
                        return oneBit;
                    }
                    // From here on bpp is 8: the GDI path copies b into a DIB section with a
                    // 256-step grey colour table.
                    var hbm = b.GetHbitmap();
                    var bmi = new BitmapInfo();
                    bmi.biSize = 40;
                    bmi.biWidth = w;
                    bmi.biHeight = h;
                    bmi.biPlanes = 1;
                    bmi.biBitCount = (short)bpp;
                    bmi.biCompression = BI_RGB;
                    bmi.biSizeImage = (uint)(((w + 7) & 0xFFFFFFF8) * h / 8);
                    bmi.biXPelsPerMeter = 1000000;
                    bmi.biYPelsPerMeter = 1000000;
                    // Two to the power bpp, which gives 256 table entries for 8 bits per pixel.
                    uint ncols = (uint)1 << bpp;
                    bmi.biClrUsed = ncols;
                    bmi.biClrImportant = ncols;
                    bmi.cols = new uint[256];
                    if (bpp == 1)
                    {
                        bmi.cols[0] = MAKERGB(0, 0, 0);
                        bmi.cols[1] = MAKERGB(255, 255, 255);
                    }
                    else
                    {
                        // Grey ramp: entry i has all three channels equal to i, from black at 0 to
                        // white at 255.
                        for (int i = 0; i < ncols; i++)
                            bmi.cols[i] = MAKERGB(i, i, i);
                    }
                    IntPtr bits;
                    // A DIB_RGB_COLORS section needs no device context. bits receives the pixel
                    // pointer, which is not used further.
                    var hbm2 = CreateDIBSection(IntPtr.Zero, ref bmi, DIB_RGB_COLORS, out bits, IntPtr.Zero, 0);
                    var sdc = GetDC(IntPtr.Zero);
                    // Get device contexts
                    IntPtr dcSrc = CreateCompatibleDC(sdc);
                    IntPtr dcDest = CreateCompatibleDC(sdc);
                    // Select bitmaps into device contexts
                    SelectObject(dcSrc, hbm);
                    // Each bitmap has to be selected into its own memory DC before BitBlt can copy
                    // between them.
                    SelectObject(dcDest, hbm2);

                    // blit bitmap
#pragma warning disable CA1806
                    BitBlt(dcDest, 0, 0, w, h, dcSrc, 0, 0, SRCCOPY);
#pragma warning restore CA1806
                    // FromHbitmap copies the DIB into a managed Bitmap, so hbm2 can be deleted
                    // below.
                    var sbm = Bitmap.FromHbitmap(hbm2);

                    // Cleanup
                    DeleteDC(dcSrc);
                    // The device contexts are deleted before the bitmaps that were selected into
                    // them.
                    DeleteDC(dcDest);
                    ReleaseDC(IntPtr.Zero, sdc);

                    DeleteObject(hbm);
                    DeleteObject(hbm2);

                    return sbm;
                default:
                    throw new ArgumentException("1 or 8", "bpp");
            }
        }

        private static uint MAKERGB(int r, int g, int b)
        {
            return (uint)((b & 255) | ((r & 255) << 8) | ((g & 255) << 16));
        }
    }
}
