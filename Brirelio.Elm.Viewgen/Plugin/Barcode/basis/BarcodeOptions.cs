/*
 * Command-line options of the barcode plug-in, parsed by BarcodeGeneratorFacade.Invoke; any field
 * not given keeps the default set here.
 */
using System;
using CommandLine;
using Brirelio.Elm.Viewgen.Shared;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public class BarcodeOptions : ReportOptions
    {
        [Option("r", "verbose", Required = false, HelpText = "If specified more detailed output is generated")]
        public bool Verbose = false;

        [Option("F", "format", Required = false, HelpText = "Image format BMP|EMF|EXIF|GIF|JPEG|PNG|TIFF|WMF (Default=JPEG)")]
        public ImgFormat Format = ImgFormat.JPEG;

        /// <summary>
        /// The prefix starts every generated name, as in bcd_1_0_1_p1.jpeg for page 1 of the first
        /// salary entry of person 1.
        /// </summary>
        [Option("P", "prefix", Required = false, HelpText = "Filename prefix for output files. E.g. bcd leads to bcd-1.jpg (Default=bcd)")]
        public string FilePrefix = "bcd";

        [Option("s", "startIndex", Required = false, HelpText = "Start index (1-based index) for persons to process (Default=1).")]
        public int StartIndex = 1;

        /// <summary>
        /// -1 stands for the last person; the facade and BarcodeReport resolve it.
        /// </summary>
        [Option("e", "endIndex", Required = false, HelpText = "End index (1-based index) for persons to process (Default=Index of last person).")]
        public int EndIndex = -1;
    }
}
