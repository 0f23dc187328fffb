/*
 * Builds the document info report by giving the AbstractReport pipeline an XSL stylesheet path and
 * a logo parameter. DocInfoReportFacade names and describes the report and creates the report
 * instance through GetReport. GenerateAsFile stores the temporary directory in tmpDir before
 * calling the base generation, and AddToArgumentList reads tmpDir to decide where the logo file
 * goes.
 */
using System.Collections;
using System.Resources;
using Brirelio.Elm.Viewgen.Shared;
namespace Brirelio.Elm.Viewgen.Plugin.Report.DocInfoReport.basis
{
	
	public class DocInfoReport : AbstractReport
	{
		/// <summary>
		/// Set only by GenerateAsFile and read by AddToArgumentList to choose where the logo file
		/// is written.
		/// </summary>
		private string tmpDir = "";
		
		public override string GetStylesheet()
		{
			return BasePath() + ".reports.DocInfoReport.xsl";
		}
		
		protected override string GetMessagesFileName()
		{
			return "";
		}
		
		/// <summary>
		/// SortedList.Add throws if "brireliologo" is already a key, so the list passed in must not
		/// already hold that parameter.
		/// </summary>
		protected override System.Collections.SortedList AddToArgumentList(System.Collections.SortedList xsltArgumentList)
		{
			// Writes the embedded logo to a temporary file and passes its path as the stylesheet
			// parameter "brireliologo", formatted by FilePathForFop21.
			xsltArgumentList.Add("brireliologo", Utils.FilePathForFop21(Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".reports.tax.images.brireliologo.gif"), tmpDir)));
			return xsltArgumentList;
		}
		
		public override Version GetSupportedVersion()
		{
			// The basis report is tied to no schema version; each namespace's subclass overrides
			// this.
			return Elm.Viewgen.Shared.Version.Unknown;
		}
		
		public override void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo)
		{
			// Must come before the base call, or the logo would go to whatever directory an
			// earlier call stored.
			tmpDir = reportInfo.TempDirectory;
			base.GenerateAsFile(vd, reportInfo);
		}
	}
	
	/// <summary>
	/// Subclasses override GetReport so the facade creates their version's report.
	/// </summary>
	public class DocInfoReportFacade : AbstractReportFacade
	{
		public override string GetName()
		{
			return "DocInfoReport";
		}
		
		public override Version GetSupportedVersion()
		{
			return Elm.Viewgen.Shared.Version.Unknown;
		}
		
		public override string GetDescription()
		{
			return "Document Info Report";
		}
		
		protected override AbstractReport GetReport()
		{
			return new DocInfoReport();
		}
		
		protected override string GetTestPattern()
		{
			return "Staff";
		}
	}
}
