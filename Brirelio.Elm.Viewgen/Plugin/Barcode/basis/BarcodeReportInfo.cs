/*
 * Report settings for the barcode report. EndIndex -1 means up to the last person, which
 * BarcodeReport resolves. The facade's GenerateReportInfo replaces prefix and imageFormat with the
 * values from the options.
 */
using System.Drawing.Imaging;
using Brirelio.Elm.Viewgen.Shared;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public class BarcodeReportInfo : ReportInfo
    {
        public int StartIndex;

        public int EndIndex;

        public bool Verbose;

        public ImageFormat imageFormat;
        public string prefix;
        public string outputDirectory;

        public BarcodeReportInfo()
        {
            StartIndex = 1;
            EndIndex = -1;
            imageFormat = ImageFormat.Jpeg;
            prefix = "bcdImage";
            outputDirectory = "";
            Verbose = false;
        }
    }
}
