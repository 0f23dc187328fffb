/*
 * Serves as the plugin entry point for the tax-at-source report: it supplies the report's name,
 * version and test pattern, and turns command-line arguments into QstReport calls. Both Invoke
 * overloads skip documents that DocumentMightBeEmpty flags and parse the arguments into
 * QstOptions. The writer overload produces files, for all cantons or only the one given, and
 * writes parse errors and usage to the writer. The stream overload requires a canton, looks up
 * that canton's institution itself and copies the rendered PDF bytes into the caller's stream.
 */
using System;
using System.IO;
using java.io;
using Brirelio.Elm.Viewgen.Shared;
using CommandLine;
using System.Drawing.Imaging;

namespace Brirelio.Elm.Viewgen.Plugin.Qst.sd20130514
{
	public class QstReportFacade : AbstractReportFacade
	{
		public override string GetName()
		{
			return "QstReport";
		}

		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.NS20130514;
		}

		public override string GetDescription()
		{
			return "QST-Report";
		}

		protected override AbstractReport GetReport()
		{
			return new QstReport();
		}

		protected override string GetTestPattern()
		{
			return "TaxAtSourceSalary";
		}
		
		public override void Invoke(ViewgenDocument vd, string[] args, TextWriter writer, ImageFormat imageFormat)
		{
			if (!DocumentMightBeEmpty(vd)) {
				ICommandLineParser parser = new CommandLineParser();
				QstOptions options = new QstOptions();
				if (parser.ParseArguments(args, options)) {
					ReportInfo reportInfo = GenerateReportInfo(vd, options);
					reportInfo.Logger = writer;
					QstReport report = new QstReport();
					// An empty canton, which is the option's default, renders every institution;
					// otherwise the value is upper-cased so that 'be' matches CantonID 'BE'.
					if (("".Equals(options.Canton))) {
						report.GenerateAsFile(vd, reportInfo);
					} else {
						report.GenerateAsFile(vd, reportInfo, options.Canton.ToUpper());
					}
				} else {
					writer.WriteLine("Invalid parameters for specified plugin:", LogLevel.ERROR);
					
					writer.WriteLine("", LogLevel.ERROR);
					writer.WriteLine(GetUsageString());
				}
			} else {
				writer.WriteLine("The XML file does not contain any data for " + GetName() + "!");
			}
		}
		
		public override void Invoke(ViewgenDocument vd, string[] args, Stream outputStream)
		{
			if (!DocumentMightBeEmpty(vd)) {
				ICommandLineParser parser = new CommandLineParser();
				Options options = new QstOptions();
				// If parsing fails, this overload writes nothing to the stream and raises no
				// error.
				if (parser.ParseArguments(args, options)) {
					QstOptions qstOptions = (QstOptions) options;
					if (("".Equals(qstOptions.Canton))) {
						// Stream output holds a single PDF, so a canton must be chosen.
						throw new Exception("Option 'Canton' must be set!");
					}
					string kantonParam = qstOptions.Canton.ToUpper();
					
					ReportInfo reportInfo = GenerateReportInfo(vd, options);
					QstReport report = new QstReport();
					
					KantonFilterInfo kantonInfo = new KantonFilterInfo();
					kantonInfo.InsuranceID = kantonParam;
					kantonInfo.Domain = "TaxAtSource";
					
					System.Xml.XmlNodeList institutions = vd.SelectNodes(".//sd40:Institutions/sd40:TaxAtSource");
					// If several institutions carry this CantonID, the last one's institutionID is
					// used; with no match, InstitutionIDRef is never assigned.
					for (int i = 0; i < institutions.Count; i++) {
						foreach (System.Xml.XmlNode child in institutions.Item(i).ChildNodes) {
							if ("CantonID".Equals(child.LocalName) && kantonParam.Equals(child.InnerText)) {
								kantonInfo.InstitutionIDRef = institutions.Item(i).Attributes.GetNamedItem("institutionID").Value;
							}
						}
					}
					
					// The report writes into a Java byte stream, whose bytes are then copied into
					// the .NET stream in one write.
					ByteArrayOutputStream outStream = new ByteArrayOutputStream();
					report.GenerateAsPdf(vd, reportInfo, outStream, kantonInfo);
					
					byte[] byteArray = outStream.toByteArray();
					outputStream.Write(byteArray, 0, byteArray.Length);
				}
			}
		}
	}
}
