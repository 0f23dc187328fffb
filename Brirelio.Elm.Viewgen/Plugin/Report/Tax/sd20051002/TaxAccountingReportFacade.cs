/*
 * Turns plugin command-line arguments into a tax accounting report. Both Invoke overloads parse
 * the arguments into TaxAccountingOptions, copy them into a TaxReportInfo through
 * GenerateReportInfo, and check with documentMightBeEmpty whether the canton filter can match any
 * person. They then hand the info to the report from the overridable GetReport. The writer
 * overload writes one file, or one file per person when multiple output files are requested, while
 * the stream overload renders the PDF in memory and copies it to the caller's stream.
 */
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using CommandLine;
using CommandLine.Text;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20051002
{
	/// <summary>
	/// Plugin facade to generate a Tax Accounting Report template.
	/// </summary>
	public class TaxAccountingReportFacade : AbstractReportFacade
	{
        /// <summary>
        /// Tag name that documentMightBeEmpty looks for as plain text around each occurrence of the
        /// canton filter.
        /// </summary>
        private const string RESIDENCE_CANTON = "ResidenceCanton";

		override public string GetDescription()
		{
			return "Tax Accounting Report";
		}

		protected override AbstractReport GetReport()
		{
			return new TaxAccountingReport();
		}

		/// <summary>
		/// The options must be TaxAccountingOptions, or the cast throws. TempDirectory keeps the
		/// TaxReportInfo default unless the option is given, and the directory is created here so
		/// later steps can write into it.
		/// </summary>
		protected override ReportInfo GenerateReportInfo(ViewgenDocument vd, Options options)
		{
			TaxReportInfo reportInfo = new TaxReportInfo();

			TaxAccountingOptions taxOptions = (TaxAccountingOptions)options;

			reportInfo.Alignment = taxOptions.Align;
			reportInfo.Clm = taxOptions.Clm;
			reportInfo.LangFile = taxOptions.LangFile;
			reportInfo.StartIndex = taxOptions.StartIndex;
			reportInfo.EndIndex = taxOptions.EndIndex;
			reportInfo.SummaryPage = taxOptions.LastPage;
			reportInfo.OutputFilename = Utils.BackslashToSlash(GetOutputFilename(options, vd));
			if (taxOptions.TempDirectory != null)
				reportInfo.TempDirectory = Utils.BackslashToSlash(taxOptions.TempDirectory);

			if (!Directory.Exists(reportInfo.TempDirectory))
				Directory.CreateDirectory(reportInfo.TempDirectory);

			reportInfo.Verbose = taxOptions.Verbose;
			reportInfo.Viewer = options.Viewer;
			// Specimen and DoEnglishReport only move their fields away from the TaxReportInfo
			// defaults; with the option off the default stays.
			if ((options as TaxAccountingOptions).Specimen)
				reportInfo.HasSpecimen = true;

			if (taxOptions.DoEnglishReport)
				reportInfo.LabelTxt_IT = false;

			reportInfo.CantonOnly = taxOptions.CantonOnly;

			return reportInfo;
		}

        /// <summary>
        /// A log path from the arguments is used only when the caller passed no writer; the chosen
        /// writer goes into reportInfo.Logger and receives every message below.
        /// </summary>
        public override void Invoke(ViewgenDocument vd, string[] args, TextWriter writer, ImageFormat imageFormat)
        {
            ICommandLineParser parser = new CommandLineParser();
            TaxAccountingOptions options = new TaxAccountingOptions();
            string logPath = TestLogArg(args);
            if (!"".Equals(logPath) && writer == null)
                writer = new Logger(logPath, LogLevel.INFO);
            if ((parser.ParseArguments(args, options)))
            {
                TaxReportInfo reportInfo = (TaxReportInfo)GenerateReportInfo(vd, options);
                reportInfo.Logger = writer;

                // A document whose canton filter finds no matching residence canton is not
                // rendered; only a message is logged.
                if (!documentMightBeEmpty(vd, reportInfo))
	            {
					string dirname = Path.GetDirectoryName(reportInfo.OutputFilename);
					if (dirname != null && !File.Exists(dirname) && !String.Empty.Equals(dirname))
					{
						Directory.CreateDirectory(dirname);
					}

                    TaxAccountingReport report = (TaxAccountingReport)GetReport();
                    // One report per person: reportInfo is narrowed to a single index and its own
                    // file name on each pass, so after the loop it holds the last person's values.
                    // For output "out/report.pdf" and person 3 with employee number "E-17" the
                    // file is "out/report_I3_pers_E-17.pdf".
                    if (options.MultipleOutputFiles)
                    {

                        if (reportInfo.EndIndex == -1)
                            reportInfo.EndIndex = vd.GetNumberOfPersons();

                        var path = Path.GetDirectoryName(reportInfo.OutputFilename);
                        // A bare file name gives an empty directory, which gets no slash, so the
                        // name starts directly with the file stem.
                        if (path != null && !path.Equals(""))
                            path += "/";
                        var file = path + Path.GetFileNameWithoutExtension(reportInfo.OutputFilename);
                        var ext = Path.GetExtension(reportInfo.OutputFilename);

                        var startPerson = reportInfo.StartIndex;
                        var endPerson = reportInfo.EndIndex;

                        var personNodes = vd.GetPersons();
                        for(int i=startPerson; i<=endPerson; i++)
                        {
                            String empNumber;
	                        try
                            {
                                // The person's first EmployeeNumber element names the file after
                                // removing control whitespace, the listed punctuation and the
                                // platform's invalid file-name characters; a missing element or
                                // any exception falls back to the person index.
                                XmlNode empNumberNode = ((XmlElement)personNodes[i-1]).GetElementsByTagName("EmployeeNumber", VersionUtils.GetSalaryDeclarationNS(vd.GetVersion)).Item(0);
		                        if (empNumberNode != null)
		                        {
			                        empNumber = empNumberNode.InnerText;
			                        empNumber = Regex.Replace(empNumber, @"[" + "\n" + "\r" + "\f" + "\t" + "]", "");
			                        empNumber = Regex.Replace(empNumber, @"[?+!*@&%'#,]", "");
			                        foreach (char invalidChar in Path.GetInvalidFileNameChars())
			                        {
				                        empNumber = empNumber.Replace(invalidChar.ToString(), "");
			                        }
		                        }
		                        else
		                        {
			                        empNumber = i.ToString();
		                        }
	                        }
                            catch (Exception)
                            {
		                        empNumber = i.ToString();
	                        }
                            reportInfo.StartIndex = i;
                            reportInfo.EndIndex = i;
                            reportInfo.OutputFilename = file + "_I" + i + "_pers_" + empNumber + ext;
                            // A person with nothing to print makes GenerateAsFile return false;
                            // this is logged and the loop goes on with the next person.
                            if (!report.GenerateAsFile(vd, reportInfo))
                                 Utils.GetLoggingObject(writer).WriteLine("No output generated for person " + i + " (no persons or tax salaries available).", LogLevel.INFO);

                        }
                        return;
                    }

                    if (!report.GenerateAsFile(vd, reportInfo))
                        Utils.GetLoggingObject(writer).WriteLine("No output generated (no persons or tax salaries available).", LogLevel.INFO);
		        }
                else
                    Utils.GetLoggingObject(writer).WriteLine("The document might be empty!", LogLevel.INFO); 
            }
            else
            {
                Utils.GetLoggingObject(writer).WriteLine("Invalid parameters for specified plugin:", LogLevel.INFO);
                Utils.GetLoggingObject(writer).WriteLine("", LogLevel.INFO);
                Utils.GetLoggingObject(writer).WriteLine(GetUsageString());
            }
        }

		/// <summary>
		/// Renders into an in-memory Java stream and copies its bytes to the .NET stream; since
		/// several files cannot share one stream, that option throws, and a filtered-out document
		/// throws instead of being logged.
		/// </summary>
		override public void Invoke(ViewgenDocument vd, string[] args, Stream outputStream)
		{
		    ICommandLineParser parser = new CommandLineParser();
		    TaxAccountingOptions options = new TaxAccountingOptions();
		    if ((parser.ParseArguments(args, options)))
		    {
		        TaxReportInfo reportInfo = (TaxReportInfo)GenerateReportInfo(vd, options);

		        if (!documentMightBeEmpty(vd, reportInfo))
		        {
		            string dirname = Path.GetDirectoryName(reportInfo.OutputFilename);
		            if (dirname != null && !File.Exists(dirname) && !dirname.Equals(""))
		            {
		                Directory.CreateDirectory(dirname);
		            }

		            TaxAccountingReport report = (TaxAccountingReport)GetReport();
		            if (options.MultipleOutputFiles)
		                throw new Exception("Option multipleOutputFiles is not possible with outputStream");

			        java.io.ByteArrayOutputStream tempStream = new java.io.ByteArrayOutputStream();
			        report.GenerateAsPdf(vd, reportInfo, tempStream);
			        byte[] b = tempStream.toByteArray();
					outputStream.Write(b, 0, b.Length);
		        }
                else
                    throw new Exception("The document might be empty!"); 
		    }
		}

        public override string GetName()
		{
			return "TaxAccountingReport";
		}

		public override string GetUsageString()
		{
			// HelpText converts implicitly to the returned string.
			HelpText usage = new HelpText("Plug-In Tax Accounting report (" + this.GetName() + "), version " + base.GetVersion() + ", namespace " + VersionUtils.GetSalaryDeclarationNS(this.GetSupportedVersion()));
			usage.AddOptions(new TaxAccountingOptions());
			return usage;
		}

		public override Shared.Version GetSupportedVersion()
		{
			return Shared.Version.NS20051002;
		}

        /// <summary>
        /// Tests if the document to be rendered might be empty, e.g. because
        /// all persons are assigned to tax cantones, that are not part of the
        /// report.
        ///
        /// The results of this method are not always correct, but this is no
        /// problem for rendering. Only, if the method says, that the document
        /// is empty, that assumption must be correct.
        /// </summary>
        /// <param name="vd">Document, that shall be rendered.</param>
        /// <param name="reportInfo"></param>
        /// <returns>
        /// true, if the document might be empty, false if it will contain one
        /// ore more persons to be printed.
        /// </returns>
        protected bool documentMightBeEmpty(ViewgenDocument vd, TaxReportInfo reportInfo)
        {
            // Scans the raw XML for the CantonOnly text. For each hit, the 20 characters before it
            // and up to 25 characters starting two past it are searched for ResidenceCanton; only
            // when both windows contain it is the document non-empty. Otherwise the search resumes
            // 5 characters on, and running out of hits reports it as possibly empty. E.g. a hit at
            // index 100 checks 80..99 and 102..126. An empty filter prints everyone, so it gives
            // false.
            if (!"".Equals(reportInfo.CantonOnly))
            {
                var xml = vd.InnerXml;
                var nextIdx = 0;
                bool hasCantonTag = false;
                bool hasResidenceCantonTag = false;
                while (nextIdx > -1 && nextIdx < xml.Length)
                {
                    nextIdx = xml.IndexOf(reportInfo.CantonOnly, nextIdx);
                    if (nextIdx == -1)
                        return true;

                    // Near the start or the end of the text the windows are cut to what is there.
                    var before = Math.Max(0, nextIdx - RESIDENCE_CANTON.Length - 5);
                    hasCantonTag = xml.Substring(before, nextIdx - before).Contains(RESIDENCE_CANTON);
                    hasResidenceCantonTag = xml.Substring(nextIdx + 2, Math.Min(RESIDENCE_CANTON.Length + 10, xml.Length - nextIdx - 2)).Contains(RESIDENCE_CANTON);

                    if (!hasResidenceCantonTag || !hasCantonTag)
                        nextIdx += 5;
                    else
                        return false;
                }
                return !hasResidenceCantonTag || !hasCantonTag;
            }
            return false;
        }
	}
}
