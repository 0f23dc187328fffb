/*
 * Builds the "DocInfoReport" for NS20051002 documents. The report supplies a stylesheet path under
 * BasePath(), an empty messages file name, and an XSLT argument "brireliologo" holding a temporary
 * file written from an embedded image. The facade names the report and creates its instances.
 */
using System;
using System.Collections;
using System.Resources;

using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.DocInfoReport.sd20051002
{
	public class DocInfoReport : AbstractReport
	{
		/// <summary>
		/// Set by GenerateAsFile and used by AddToArgumentList as the directory for the extracted
		/// logo file.
		/// </summary>
		private string tmpDir = "";

		public override string GetStylesheet()
		{
			return BasePath() + ".misc.StatisticELMV1.xsl";
		}

		protected override string GetMessagesFileName()
		{
			return "";
		}

		protected override System.Collections.SortedList AddToArgumentList(System.Collections.SortedList xsltArgumentList)
		{
			xsltArgumentList.Add("brireliologo", Viewgen.Shared.Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".reports.tax.images.brireliologo.jpg"), tmpDir));
			return xsltArgumentList;
		}

		public override Viewgen.Shared.Version GetSupportedVersion()
		{
			return Viewgen.Shared.Version.NS20051002;
		}

		public override void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo)
		{
			// Stored before delegating so that any AddToArgumentList call made during this
			// generation writes the logo into this report's temp directory.
			tmpDir = reportInfo.TempDirectory;
			base.GenerateAsFile(vd, reportInfo);
		}
	}

	public class DocInfoReportFacade : AbstractReportFacade
	{
		public override string GetName()
		{
			return "DocInfoReport";
		}

		public override Viewgen.Shared.Version GetSupportedVersion()
		{
			return Viewgen.Shared.Version.NS20051002;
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
