/*
 * Supports schema version NS20200220, keeping the basis stylesheet and logo setup but blocking PDF
 * output.
 */
using System.Collections;
using Brirelio.Elm.Viewgen.Shared;
using ikvm.@internal;
using java.io;

namespace Brirelio.Elm.Viewgen.Plugin.Report.DocInfoReport.sd20200220
{
	
	public class DocInfoReport : basis.DocInfoReport
	{
		public override Version GetSupportedVersion()
		{
			return Elm.Viewgen.Shared.Version.NS20200220;
		}

		protected override void XmlDocumentToPDF(ViewgenDocument vd, SortedList argumentList, ByteArrayOutputStream outputStream)
		{
			// Throws on every call, ignoring its arguments and writing nothing to outputStream.
			throw new NotYetImplementedError("Generation is blocked for ELM v5.0!");
		}

	}
	
	public class DocInfoReportFacade : basis.DocInfoReportFacade
	{
		public override Version GetSupportedVersion()
		{
			return Elm.Viewgen.Shared.Version.NS20200220;
		}
		
		/// <summary>
		/// Returns this namespace's report, so PDF generation through the facade hits the throwing
		/// override.
		/// </summary>
		protected override AbstractReport GetReport()
		{
			return new DocInfoReport();
		}
	}
}
