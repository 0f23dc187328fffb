/*
 * Turns a command-line call into a PDF report. Invoke first checks with DocumentMightBeEmpty that
 * the document holds data matching the subclass's test pattern. It then parses the arguments into
 * ReportOptions, builds a ReportInfo through GenerateReportInfo and GetOutputFilename, and passes
 * both to the AbstractReport that GetReport supplies. The first Invoke writes a file and reports
 * invalid arguments or missing data through the inherited writer. The stream overload returns the
 * PDF bytes and writes nothing when the document has no data or the arguments fail to parse.
 * Subclasses supply the report, name, description and test pattern.
 */
using System;
using System.IO;
using CommandLine;
using CommandLine.Text;
using System.Xml;
using System.Xml.XPath;

namespace Brirelio.Elm.Viewgen.Shared
{
    public abstract class AbstractReportFacade : AbstractPlugin
    {
        public abstract string GetDescription();

        protected abstract AbstractReport GetReport();

        /// <summary>
        /// Returns the search pattern that reveals whether a document contains some report data
        /// </summary>
        protected virtual string GetTestPattern()
        {
            // Subclasses override this to return the local element name searched for;
            // DocumentMightBeEmpty prefixes it with each namespace prefix.
            return "Hier brauchen wir ein Suchpattern!";
        }

        /// <summary>
        /// Returns if the document contains any submissions of the plugin type. Should be overridden by plugins that analyze specific other types than tax.
        /// </summary>
        /// <param name="vd">of type ViewgenDocument</param>
        /// <returns>true if the document doesn't contain any sd:\\(plugin type)Submission</returns>
        protected virtual bool DocumentMightBeEmpty(ViewgenDocument vd)
        {
            // Registers the prefixes for both the 4.0 and 5.0 schemas, so one document in either
            // version can be recognised by the same pattern.
            try
            {
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(vd.NameTable);
                nsmgr.AddNamespace(Constants.PREFIX_SD40, Constants.NS_SD_V40);
                nsmgr.AddNamespace(Constants.PREFIX_SDC40, Constants.NS_SDC_V40);

                nsmgr.AddNamespace(Constants.PREFIX_SD50, Constants.NS_SD_V50);
                nsmgr.AddNamespace(Constants.PREFIX_SDC50, Constants.NS_SDC_V50);

                // For a test pattern "X" the four queries are ".//sd40:X", ".//sdc40:X",
                // ".//sd50:X" and ".//sdc50:X", each relative to the root element.
                string pattern = ".//"
                                 + Constants.PREFIX_SD40 + ":" + GetTestPattern();
                string packagePattern = ".//"
                                        + Constants.PREFIX_SDC40 + ":" + GetTestPattern();

                string pattern50 = ".//"
                                   + Constants.PREFIX_SD50 + ":" + GetTestPattern();
                string packagePattern50 = ".//"
                                          + Constants.PREFIX_SDC50 + ":" + GetTestPattern();

                if (vd.DocumentElement != null)
                {
                    XmlNode match = vd.DocumentElement.SelectSingleNode(pattern, nsmgr);
                    XmlNode packageMatch = vd.DocumentElement.SelectSingleNode(packagePattern, nsmgr);

                    XmlNode match50 = vd.DocumentElement.SelectSingleNode(pattern50, nsmgr);
                    XmlNode packageMatch50 =
                        vd.DocumentElement.SelectSingleNode(packagePattern50, nsmgr);


                    // The document counts as empty only if none of the four queries finds a node;
                    // one match in any namespace is enough to generate the report.
                    return match == null && packageMatch == null &&
                           match50 == null && packageMatch50 == null;
                }
                else
                {
                    // A document without a root element has nothing to report.
                    return true;
                }
            }
            catch (IOException)
            {
                return true;
            }
            catch (XPathException)
            {
                // The placeholder pattern is no valid XPath, so a plugin without its own pattern
                // is skipped.
                return true;
            }
        }

        /// <summary>
        /// Subclasses can return a ReportInfo subtype here so GenerateReportInfo fills their own
        /// fields as well.
        /// </summary>
        protected virtual ReportInfo GetNewReportInfo()
        {
            return new ReportInfo();
        }

        /// <summary>
        /// Instantiate new ReportInfo
        /// </summary>
        /// <param name="vd">of type ViewgenDocument</param>
        /// <param name="options">predefined arguments</param>
        /// <returns></returns>
        protected virtual ReportInfo GenerateReportInfo(ViewgenDocument vd, Options options)
        {
            // Expects options to be a ReportOptions; the casts below would fail for a plain
            // Options instance.
            ReportInfo reportInfo = GetNewReportInfo();

            reportInfo.Logger = writer;


            // take Path and convert to Slash ------------------------------
            options.OutputDirectory = Utils.BackslashToSlash(options.OutputDirectory);
            // -------------------------------------------------------------

            reportInfo.Language = ((ReportOptions)options).Lang;

            // Needed in order to have a default plugin filename according to the document
            reportInfo.OutputFilename = this.GetOutputFilename(options, vd);

            reportInfo.OutputFilename = Utils.BackslashToSlash(reportInfo.OutputFilename);

            // Create output directory if it does not exist
            string outputDir = Path.GetDirectoryName(reportInfo.OutputFilename);
            // Skips creation when the path names an existing file; CreateDirectory does nothing if
            // the directory already exists.
            if (outputDir != null && !File.Exists(outputDir) && !outputDir.Equals(string.Empty))
            {
                Directory.CreateDirectory(outputDir);
            }

            reportInfo.Viewer = options.Viewer;

            //Kontrolle, ob ein tempDir angegeben wurde. Wenn ja, wird es verwendet, ansonsten wird der Default-Wert verwendet
            if (!string.IsNullOrEmpty(((options as ReportOptions).TempDirectory)))
            {
                // An explicit temp directory replaces the default from the ReportInfo constructor,
                // with backslashes turned into slashes.
                reportInfo.TempDirectory = Utils.BackslashToSlash((options as ReportOptions).TempDirectory);
            }

            //Falls dieses Temp-Dir nicht existiert, muss es erstellt werden.
            if (!Directory.Exists(reportInfo.TempDirectory))
            {
                // Made sure to exist here, before the report writes its background image and
                // stylesheet into it.
                Directory.CreateDirectory(reportInfo.TempDirectory);
            }

            // Specimen only switches HasSpecimen on, which later makes the report choose the
            // specimen background image.
            if ((options as ReportOptions).Specimen)
            {
                reportInfo.HasSpecimen = true;
            }

            return reportInfo;
        }

        /// <summary>
        /// Core method. Generates the pdf file.
        /// </summary>
        /// <param name="vd">of type ViewgenDocument</param>
        /// <param name="args">Command line arguments</param>
        public override void Invoke(ViewgenDocument vd, String[] args)
        {
            // The writer defaults to Console.Out, so the log file only takes effect if the writer
            // was set to null beforehand.
            String logfile = TestLogArg(args);
            if (!"".Equals(logfile) && (this.writer == null))
            {
                this.writer = new Logger(logfile, LogLevel.ERROR);
            }

            // Checked before argument parsing, so a document without data only gets the notice at
            // the end, even when the arguments are invalid.
            if (!DocumentMightBeEmpty(vd))
            {
                var parser = new CommandLineParser();

                ReportOptions options = new ReportOptions();

                if (parser.ParseArguments(args, options))
                {
                    ReportInfo reportInfo = this.GenerateReportInfo(vd, options);
                    // Set again after GenerateReportInfo so the report logs to the same writer as
                    // this facade.
                    reportInfo.Logger = this.writer;
                    this.GetReport().GenerateAsFile(vd, reportInfo);
                }
                else
                {
                    // The usage text follows so the caller sees the accepted options.
                    this.writer.WriteLine("Invalid parameters for specified plugin:", LogLevel.INFO);
                    this.writer.WriteLine("", LogLevel.INFO);
                    this.writer.WriteLine(GetUsageString());
                }
            }
            else
            {
                this.writer.WriteLine("The XML file does not contain any data for " + this.GetName() + "!");
            }
        }

        /// <summary>
        /// Core method. Generates the pdf file.
        /// </summary>
        /// <param name="vd">of type ViewgenDocument</param>
        /// <param name="args">Command line arguments</param>
        /// <param name="outputStream">The outputStream which receives the output</param>
        public override void Invoke(ViewgenDocument vd, String[] args, Stream outputStream)
        {
            // Same flow as the other Invoke, but without log-file handling, and the PDF is copied
            // into the caller's stream instead of a file.
            if (!DocumentMightBeEmpty(vd))
            {
                var parser = new CommandLineParser();

                ReportOptions options = new ReportOptions();

                if (parser.ParseArguments(args, options))
                {
                    ReportInfo reportInfo = this.GenerateReportInfo(vd, options);
                    // The report writes into a Java byte stream; its bytes are copied into the
                    // .NET stream once generation has finished.
                    java.io.ByteArrayOutputStream javaMemoryStream = new java.io.ByteArrayOutputStream();
                    this.GetReport().GenerateAsPdf(vd, reportInfo, javaMemoryStream);
                    byte[] data = javaMemoryStream.toByteArray();
                    outputStream.Write(data, 0, data.Length);
                }
            }
        }

        protected virtual OutputFormat GetOutputFormat()
        {
            return OutputFormat.PDF;
        }

        /// <summary>
        /// Builds the target path from -f and -o. With -f "out.pdf" (relative) and -o "." it
        /// returns "./out.pdf"; with -o "reports" it returns "reports/out.pdf" without the "./"
        /// prefix. Without -f and with -o "reports", a document "C:/data/sd.xml" gives
        /// "reports/sd.pdf".
        /// </summary>
        protected virtual string GetOutputFilename(Options options, ViewgenDocument vd)
        {
            string prependToFilename = string.Empty;

            // The "./" prefix is only computed when a file name was given; in the branch without a
            // file name it stays empty.
            if (options.OutputFilename != null)
            {
                if (Utils.IsPathRelativ(options.OutputFilename))
                {
                    prependToFilename = "./";
                }

                if (!options.OutputFilename.Equals(string.Empty))
                {
                    if (options.OutputDirectory == null)
                    {
                        return prependToFilename + options.OutputFilename;
                    }
                    else if (options.OutputDirectory.Equals(string.Empty) || options.OutputDirectory.Equals("."))
                    {
                        return prependToFilename + options.OutputFilename;
                    }

                    // Only the file name part of -f is kept when a directory is given, so
                    // "sub/out.pdf" with -o "reports" becomes "reports/out.pdf".
                    return options.OutputDirectory + '/' + Path.GetFileName(options.OutputFilename);
                }
            }
            else
            {
                if (options.OutputDirectory == null)
                {
                    return prependToFilename + Path.GetFileNameWithoutExtension(vd.GetFilename()) + "." +
                           this.GetOutputFormat().ToString().ToLower();
                }

                if (options.OutputDirectory.Equals(string.Empty) || options.OutputDirectory.Equals("."))
                {
                    return prependToFilename + Path.GetFileNameWithoutExtension(vd.GetFilename()) + "." +
                           this.GetOutputFormat().ToString().ToLower();
                }

                return options.OutputDirectory + "/" + Path.GetFileNameWithoutExtension(vd.GetFilename()) + "." +
                       this.GetOutputFormat().ToString().ToLower();
            }

            // Reached when -f was given as an empty string; the name then comes from the input
            // document, as when -f is missing.
            return prependToFilename + Path.GetFileNameWithoutExtension(vd.GetFilename()) + "." +
                   this.GetOutputFormat().ToString().ToLower();
        }

        /// <returns>usage string with all possible options</returns>
        public override string GetUsageString()
        {
            // The HelpText result is returned as a string through its conversion, listing every
            // option declared on ReportOptions.
            HelpText help = new HelpText("Plug-In " + GetDescription() + " (" + GetName() + "), version " +
                                         GetVersion() + ", namespace " + VersionUtils
                                             .GetSalaryDeclarationNS(GetSupportedVersion()));
            help.AddOptions(new ReportOptions());
            return help;
        }

        /// <summary>
        /// Returns the file name after "-log" or "--log". It returns "viewgen.log" if the flag is
        /// last or followed by another option, and "" if the flag is absent. For example, {"-log",
        /// "-v"} gives "viewgen.log" and {"--log", "a.log"} gives "a.log".
        /// </summary>
        protected string TestLogArg(String[] args)
        {
            int loop = 0;
            while (loop < args.Length)
            {
                if ("-log".Equals(args[loop]) || "--log".Equals(args[loop]))
                {
                    if (loop < (args.Length - 1))
                    {
                        String fn = args[loop + 1];
                        if (!fn.StartsWith("-"))
                        {
                            return fn;
                        }
                        else
                        {
                            return "viewgen.log";
                        }
                    }
                    else
                    {
                        return "viewgen.log";
                    }
                }
                loop++;
            }
            return "";
        }
    }
}
