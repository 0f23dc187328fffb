/*
 * Report base that embeds barcodes into a PDF. GetBaseArgumentList checks the person range, stores
 * the report info in barcodeReportInfo, and turns the range, format, prefix, verbosity and the
 * path of BarcodeImageInfos.xml into stylesheet arguments. XmlDocumentToPDF then writes the image
 * files and that XML into the temporary directory before the base rendering, and
 * GetIncludedDocsList registers the XML. Both of these read barcodeReportInfo, so
 * GetBaseArgumentList has to run before them.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Xsl;
using iTextSharp.text;
using java.io;
using Brirelio.Elm.Viewgen.Shared;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public abstract class BarcodeReport : AbstractReport
    {
        protected const string PERSONINDEX_FROM = "fromPerson";
        protected const string PERSONINDEX_TO = "toPerson";
        protected const string TEMPBCDPREFIX = "bcdImage";
        protected const string BCDFORMAT = "BarcodeFormat";
        protected const string BCDPREFIX = "BarcodePrefix";
        protected const string VERBOSE = "verbose";

        protected BarcodeReportInfo barcodeReportInfo;

        protected abstract BarcodeGenerator GetGenerator();

        protected abstract string GetBcdStylesheet();

        protected override SortedList GetBaseArgumentList(ViewgenDocument vd, ReportInfo reportInfo)
        {
            var args = base.GetBaseArgumentList(vd, reportInfo);

            int personsCount = vd.GetPersons().Count;
            barcodeReportInfo = (BarcodeReportInfo)reportInfo;

            // Example: with 5 persons and the defaults, EndIndex -1 becomes 5, giving fromPerson
            // "1" and toPerson "5"; a StartIndex of 6 or an EndIndex of 7 throws.
            if (barcodeReportInfo.EndIndex == -1)
            {
                barcodeReportInfo.EndIndex = personsCount;
            }
            if (barcodeReportInfo.EndIndex > personsCount || barcodeReportInfo.StartIndex > personsCount)
            {
                throw new ArgumentException("startIndex and endIndex must be in the range of 1-" + personsCount);
            }
            if (barcodeReportInfo.StartIndex == 0)
            {
                throw new ArgumentException("startIndex must not be null");
            }
            if (barcodeReportInfo.EndIndex == 0)
            {
                throw new ArgumentException("endIndex must not be null");
            }
            if (barcodeReportInfo.StartIndex > barcodeReportInfo.EndIndex)
            {
                throw new ArgumentException("endIndex must be greater than startIndex");
            }

            args.Add(PERSONINDEX_FROM, barcodeReportInfo.StartIndex.ToString());
            args.Add(PERSONINDEX_TO, barcodeReportInfo.EndIndex.ToString());

            args.Add(BCDFORMAT, barcodeReportInfo.imageFormat);
            args.Add(BCDPREFIX, barcodeReportInfo.prefix);
            // Lower-cased so the stylesheet receives "true" or "false".
            args.Add(VERBOSE, barcodeReportInfo.Verbose.ToString().ToLower());
            // This is the same path the generator writes to in XmlDocumentToPDF, passed through
            // Utils.FilePathForFop21.
            args.Add("barcodeImageInfosFile", Utils.FilePathForFop21(barcodeReportInfo.TempDirectory + Path.DirectorySeparatorChar + "BarcodeImageInfos.xml"));

            return args;
        }

        protected override void XmlDocumentToPDF(ViewgenDocument vd, SortedList argumentList, ByteArrayOutputStream outputStream)
        {
            // Images are generated without verbose output, whatever Verbose says.
            GetGenerator().GenerateBarcodeFiles(vd, barcodeReportInfo.StartIndex, barcodeReportInfo.EndIndex, barcodeReportInfo.TempDirectory, barcodeReportInfo.prefix, barcodeReportInfo.imageFormat, false);

            base.XmlDocumentToPDF(vd, argumentList, outputStream);
        }

        protected override SortedList GetIncludedDocsList()
        {
            SortedList includedDocs = base.GetIncludedDocsList();
            includedDocs.Add("BarcodeImageInfos.xml", barcodeReportInfo.TempDirectory + Path.DirectorySeparatorChar + "BarcodeImageInfos.xml");
            return includedDocs;
        }
    }
}
