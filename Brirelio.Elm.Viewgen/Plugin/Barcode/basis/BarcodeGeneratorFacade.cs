/*
 * Command-line entry point of the barcode plug-in. Invoke parses args into BarcodeOptions. Without
 * an output stream it writes image files for all persons or for a chosen range; with a stream it
 * zips the images of the person at StartIndex into it. On a parse failure it prints the usage text
 * to the writer. GenerateReportInfo maps the same options onto a BarcodeReportInfo for the report
 * path, checking the image format and creating the output directory.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using CommandLine;
using Brirelio.Elm.Viewgen.Plugin.Barcode.basis;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public abstract class BarcodeGeneratorFacade : AbstractReportFacade
    {
        /// <summary>
        /// Subclasses override this to supply a generator with a Stylesheet, since the base
        /// BarcodeGenerator returns null for it.
        /// </summary>
        protected virtual BarcodeGenerator GetGenerator()
        {
            return new BarcodeGenerator();
        }

        public override void Invoke(ViewgenDocument vd, string[] args)
        {
            // A null stream selects file output in the four-argument Invoke.
            this.Invoke(vd, args, (Stream)null);
        }
        public override void Invoke(ViewgenDocument vd, string[] args, Stream outputStream)
        {
            // Usage messages go to standard error.
            Invoke(vd, args, Console.Error, outputStream);
        }

        public void Invoke(ViewgenDocument vd, string[] args, TextWriter writer, Stream outputStream)
        {
            var parser = new CommandLineParser();
            var options = new BarcodeOptions();
            if (parser.ParseArguments(args, options))
            {
                var generator = GetGenerator();
                // Verbose is passed as false in every branch, whatever the option says.
                if (outputStream == null)
                {
                    // EndIndex keeps its default of -1 unless it is given, and then every person
                    // from the first is processed; otherwise persons StartIndex to EndIndex
                    // inclusive are processed.
                    if (options.EndIndex == -1)
                        generator.GenerateBarcodeFiles(vd, options.OutputDirectory, options.FilePrefix, OptionsUtils.ConvertFromImgFormat(options.Format), false);
                    else
                        generator.GenerateBarcodeFiles(vd, options.StartIndex, options.EndIndex, options.OutputDirectory, options.FilePrefix, OptionsUtils.ConvertFromImgFormat(options.Format), false);
                    return;
                }
                // Stream output covers only the person at StartIndex; EndIndex is not read here.
                generator.GenerateBarcodeFiles(vd, options.StartIndex, outputStream, options.FilePrefix, OptionsUtils.ConvertFromImgFormat(options.Format), false);
            }
            else
            {
                writer.WriteLine("Invalid parameters for specified plugin:", LogLevel.INFO);
                writer.WriteLine("", LogLevel.INFO);
                writer.WriteLine(GetUsageString());
            }
        }
        public override Version GetSupportedVersion()
        {
            // GetUsageString also uses this value to look up the namespace it prints.
            return Version.Unknown;
        }
        public override string GetName()
        {
            return "Barcode";
        }
        public override string GetUsageString()
        {
            var usage = new CommandLine.Text.HelpText("Plug-In " + GetDescription() + " (" + GetName() + "), version "
                + GetVersion() + ", namespace " + VersionUtils.GetSalaryDeclarationNS(GetSupportedVersion()));
            usage.AddOptions(new BarcodeOptions());
            return usage;
        }
        public override string GetDescription()
        {
            return "Barcode Generator";
        }

        protected override ReportInfo GetNewReportInfo()
        {
            return new BarcodeReportInfo();
        }

        protected override ReportInfo GenerateReportInfo(ViewgenDocument vd, Options options)
        {
            var reportInfo = (BarcodeReportInfo)base.GenerateReportInfo(vd, options);

            var barReportOpt = (BarcodeOptions)options;
            reportInfo.prefix = barReportOpt.FilePrefix;

            // Only None, JPEG, BMP and GIF pass; any other format throws.
            if (IsImageFormatOK(barReportOpt.Format))
            {
                reportInfo.imageFormat = OptionsUtils.ConvertFromImgFormat(barReportOpt.Format);
            }
            else
            {
                throw new Exception("Unknown image format");
            }

            // A given directory is created if it is missing; without one, the report info keeps
            // its own default.
            if (barReportOpt.OutputDirectory != null)
            {
                reportInfo.outputDirectory = barReportOpt.OutputDirectory;
                if (!Directory.Exists(reportInfo.outputDirectory))
                {
                    Directory.CreateDirectory(reportInfo.outputDirectory);
                }
            }

            reportInfo.StartIndex = barReportOpt.StartIndex;
            reportInfo.EndIndex = barReportOpt.EndIndex;
            reportInfo.Verbose = barReportOpt.Verbose;

            return reportInfo;
        }

        private bool IsImageFormatOK(ImgFormat imgFormat)
        {
            if (imgFormat == ImgFormat.None || imgFormat == ImgFormat.JPEG || imgFormat == ImgFormat.BMP || imgFormat == ImgFormat.GIF)
                return true;

            return false;
        }
    }
}
