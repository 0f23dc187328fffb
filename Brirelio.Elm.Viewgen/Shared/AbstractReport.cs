using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// Base for PDF reports: the stylesheet, messages file and supported version come from the
    /// subclass, and the resources are looked up under a package derived from that version.
    /// </summary>
    public abstract class AbstractReport
    {
        protected const string FILENAME = "filename";
        protected const string VERSION = "Version";
        protected const string BACKGROUNDIMAGE = "backgroundImage";
        protected const string GENERATORVALUE = "Viewgen.NET";
        protected const string LANGUAGE = "language";
        protected const string GENERATOR = "Generator";
        protected const string TEMPDIR = "tempDir";

        protected TextWriter logger = null;
        protected readonly XmlResourceResolver resolver;
        protected List<string> tempFiles = new List<string>();


        /// <summary>
        /// Constructor. Calls the abstract method GetStylesheet() and initializes the the resolver.
        /// </summary>
        protected AbstractReport()
        {
            // Takes everything before the last two dot-separated parts of the stylesheet name,
            // e.g. "Xsl.v5.reports.Tax.xsl" gives "Xsl.v5.reports"; a name not ending in ".xsl"
            // yields an empty string.
            var name = Regex.Match(GetStylesheet(), @"(.*)\..*\.xsl$", RegexOptions.IgnoreCase).Groups[1].Value;
            resolver = new XmlResourceResolver(typeof(IPlugin), name);
            // FOP is registered with the IKVM boot class path here, so any report must be
            // constructed before a transformation runs.
            ikvm.runtime.Startup.addBootClassPathAssemby(Assembly.Load("fop"));
        }

        /// <summary>
        /// Called from the base constructor, so overrides must not depend on fields set in the
        /// subclass constructor.
        /// </summary>
        public abstract String GetStylesheet();

        /// <summary>
        /// Allows to add additional parameters for the xsl transformation
        /// </summary>
        /// <param name="xsltArgumentList">of type SortedList</param>
        /// <returns>It should return the original xsltArgumentList with the additional parameters</returns>
        protected virtual SortedList AddToArgumentList(SortedList xsltArgumentList)
        {
            return xsltArgumentList;
        }

        protected abstract string GetMessagesFileName();

        /// <returns>The urrent implementation version of this plugin</returns>
        public abstract Version GetSupportedVersion();

        /// <returns>The base path where to look for all resources</returns>
        protected virtual string BasePath()
        {
            // Relative resource names such as the messages file and background images are appended
            // to this prefix.
            return "Xsl." + VersionUtils.PackageFromVersion(GetSupportedVersion());
        }

        /// <summary>
        /// Returns the given Document as PDF byte[]. Calls the GenerateAsPdf(vd, reportInfo, byteArrayOutputStream). 
        /// </summary>
        /// <param name="vd">The document to be transformed</param>
        /// <param name="reportInfo">All informations for the transformation</param>
        /// <exception cref="Exception">Invalid results</exception>
        public byte[] GenerateAsPdf(ViewgenDocument vd, ReportInfo reportInfo)
        {
            java.io.ByteArrayOutputStream byteArrayOutputStream = new java.io.ByteArrayOutputStream();

            GenerateAsPdf(vd, reportInfo, byteArrayOutputStream);

            // Output under 100 bytes is treated as a failed rendering, because a real PDF with
            // header and trailer is larger.
            if (byteArrayOutputStream.size() < 100)
            {
                throw new Exception("Produced PDF is probably empty!");
            }

            return byteArrayOutputStream.toByteArray();
        }

        /// <summary>
        /// Returns the given Document as PDF byte[]
        /// </summary>
        /// <param name="vd">The document to be transformed</param>
        /// <param name="reportInfo">All informations for the transformation</param>
        /// <param name="outputStream">The outputStream which receives the output</param>
        /// <exception cref="Exception">Invalid results</exception>
        public virtual void GenerateAsPdf(ViewgenDocument vd, ReportInfo reportInfo,
            java.io.ByteArrayOutputStream outputStream)
        {
            // Clears leftovers from earlier runs before this run creates its own temporary files.
            Utils.TryToDeleteTempFiles();
            SortedList list = GetBaseArgumentList(vd, reportInfo);
            list = AddToArgumentList(list);
            XmlDocumentToPDF(vd, list, outputStream);
            // Deleted only when the transformation does not throw; after a failure the files
            // remain until the next run clears them.
            Utils.TryToDeleteTempFiles(tempFiles);
        }

        protected string GetSpecimenBackgroundPfad(string tempDir)
        {
            string specimenPath = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream("Xsl." +
                                                                                                 VersionUtils.
                                                                                                     PackageFromVersion
                                                                                                     (
                                                                                                         GetSupportedVersion())

                                                                                                 +
                                                                                                 ".reports.tax.images.specimen.jpg"),
                tempDir);


            // FOP expects paths in its own format, so each path passed to it goes through this
            // conversion.
            specimenPath = Utils.FilePathForFop21(specimenPath);
            return specimenPath;
        }

        /// <summary>
        /// Returns the SortedList containing basic command line parameter
        /// </summary>
        /// <param name="vd">of type ViewgenDocument</param>
        /// <param name="reportInfo">of type ReportInfo</param>
        /// <returns>SortedList</returns>
        protected virtual SortedList GetBaseArgumentList(ViewgenDocument vd, ReportInfo reportInfo)
        {
            SortedList xsltArgumentList = new SortedList
            {
                {LANGUAGE, reportInfo.Language.ToString().ToLower()},
                {"currentDate", string.Format("{0:dd/MM/yyyy}", DateTime.Now)},
                {FILENAME, this.GetVdFilename(vd.GetFilename())},
                {GENERATOR, GENERATORVALUE},
                {VERSION, Utils.GetVersionFromAssembly(Assembly.GetExecutingAssembly())}
            };

            // An empty BackgroundImage gets a default here; the watermark image is chosen only
            // when HasSpecimen is set, otherwise an empty image is used.
            if (reportInfo.BackgroundImage.Equals(""))
            {
                // This writes back into reportInfo, so a second run with the same object keeps
                // this image even if HasSpecimen changes.
                reportInfo.BackgroundImage = reportInfo.HasSpecimen ? ".reports.tax.images.specimen.jpg" : ".reports.tax.images.empty.jpg";
            }

            //Create output directory if it does not exist		
            if (!string.IsNullOrEmpty(reportInfo.TempDirectory))
            {
                Directory.CreateDirectory(reportInfo.TempDirectory);
            }

            // Path.GetFullPath throws on a null or empty path, so TempDirectory must be set;
            // ReportInfo provides a default for it.
            xsltArgumentList.Add(TEMPDIR, Utils.FilePathForFop21(Path.GetFullPath(reportInfo.TempDirectory)));

            string outputDir = Path.GetDirectoryName(reportInfo.OutputFilename);
            if (!string.IsNullOrEmpty(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

            //Write SpecimenBackground-Resource to temp-file
            string background = "Xsl." + VersionUtils.PackageFromVersion(GetSupportedVersion()) +
                                reportInfo.BackgroundImage;
            // The embedded resource is copied to a file because FOP reads the background image
            // from a path.
            string tempFile = Utils.FilePathForFop21(Utils.WriteStreamToTemporaryFile(
                resolver.GetManifestResourceStream(background), reportInfo.TempDirectory));

            tempFiles.Add(tempFile);

            xsltArgumentList.Add(BACKGROUNDIMAGE, tempFile);

            return xsltArgumentList;
        }

        /// <summary>
        /// Does the transformation
        /// </summary>
        /// <param name="vd">The document to be transformed</param>
        /// <param name="argumentList">The parameter for the transformation</param>
        /// <param name="outputStream">The outputStream which receives the output</param>
        protected virtual void XmlDocumentToPDF(ViewgenDocument vd, SortedList argumentList,
            java.io.ByteArrayOutputStream outputStream)
        {
            XmlToPdfInfo info = new XmlToPdfInfo();
            info.Resolver = resolver;
            info.Xml = vd.OuterXml;
            // Reads the temp folder from the argument list rather than from ReportInfo, so a
            // subclass that changes TEMPDIR also changes where the stylesheet is written.
            info.TempDir = Utils.FilePathForFop21(argumentList.GetByIndex(argumentList.IndexOfKey(TEMPDIR)).ToString());
            info.XslPath = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(GetStylesheet()),
                info.TempDir);

            tempFiles.Add(info.XslPath);

            info.Arguments = argumentList;

            // Maps the file names the stylesheet includes to the embedded resources the resolver
            // serves for them.
            info.IncludedDocsList = GetIncludedDocsList();
            Utils.XmlToPdf(info, outputStream);
        }

        /// <summary>
        /// see <see cref="Utils.XmlToPdf"/>
        /// </summary>
        /// <returns></returns>
        protected virtual SortedList GetIncludedDocsList()
        {
            String messages = GetMessagesFileName();

            return new SortedList
            {
                {"page-attributes.xsl", "Xsl.common.page-attributes.xsl"},
                {"text-attributes.xsl", "Xsl.common.text-attributes.xsl"},
                {"Common.xsl", "Xsl.common.Common.xsl"},
                {messages, BasePath() + ".reports." + messages}
            };
        }

        /// <summary>
        /// Returns the filename from a file path by returning the characters after the last directory separator char
        /// </summary>
        /// <param name="filenamePath">the file destination destination in the system</param>
        /// <returns>the actual file name</returns>
        protected string GetVdFilename(string filenamePath)
        {
            return Path.GetFileName(filenamePath);
        }

        /// <summary>
        /// Creates and returns the final PDF file. Calls the method GenerateAsPdf(vd, reportInfo) and then does the output.
        /// </summary>
        /// <param name="vd">The document to be transformed</param>
        /// <param name="reportInfo">All informations for the transformation</param>
        public virtual void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo)
        {
            logger = reportInfo.Logger;

            try
            {
                byte[] pdf = GenerateAsPdf(vd, reportInfo);
                // The PDF is fully built in memory before the file is opened, so a failed
                // rendering never leaves a partial file.
                java.io.FileOutputStream fileOut = new java.io.FileOutputStream(reportInfo.OutputFilename);

                try
                {
                    fileOut.write(pdf);
                }
                finally
                {
                    fileOut.close();
                }

                var directoryName = Path.GetDirectoryName(reportInfo.OutputFilename);
                // Drops a leading "./" only when the file sits in the current folder, e.g.
                // "./a.pdf" becomes "a.pdf", so the viewer receives a plain relative name.
                if (directoryName != null && reportInfo.OutputFilename.StartsWith("./") &&
                    directoryName.Equals("."))
                {
                    reportInfo.OutputFilename = reportInfo.OutputFilename.Substring(2);
                }

                if (reportInfo.Viewer)
                {
                    try
                    {
                        //Wenn der Pfad bereits mit forward slashes ("/") angegeben wird
                        Process.Start(reportInfo.OutputFilename);
                    }
                    catch (Exception)
                    {
                        try
                        {
                            // Wenn der Pfad mit backslashes ("\") angegeben wird. notwendig, falls Report-Klasse von außerhalb bzw. als Bibliothek aufgerufen wird.
                            Process.Start(Utils.SlashToBackslash(reportInfo.OutputFilename));
                        }
                        catch (Exception)
                        {
                            // The last attempt resolves the name against the folder of the
                            // executing assembly, for callers whose current folder differs from
                            // it.
                            if (reportInfo.OutputFilename.StartsWith("./"))
                            {
                                Process.Start(Path.GetDirectoryName(
                                                  Assembly.GetExecutingAssembly().Location) + "/" +
                                              reportInfo.OutputFilename.Substring(2));
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }

                // Skipped if writing or opening the viewer throws; the catch below logs the error
                // and hands it on.
                Utils.TryToDeleteTempFiles(tempFiles);
            }
            catch (Exception e)
            {
                // Errors are logged and rethrown, so callers learn that the PDF was not written.
                this.PrintException(e);
                throw;
            }
        }

        /// <summary>
        /// Prints a given exception with its inner exceptions to the console
        /// </summary>
        /// <param name="exception">the exception to be printed</param>
        protected void PrintException(System.Exception exception)
        {
            TextWriter loggingObject = Utils.GetLoggingObject(this.logger);
            // Uses the logger's level-aware overload; inner exceptions are written through
            // recursion, so the whole chain is logged.
            loggingObject.WriteLine("ERROR: " + exception.Message, LogLevel.INFO);
            loggingObject.WriteLine("TYPE: " + exception.GetType(), LogLevel.INFO);
            if (exception.InnerException != null)
            {
                loggingObject.WriteLine("InnerException:", LogLevel.INFO);
                this.PrintException(exception.InnerException);
            }
        }
    }
}
