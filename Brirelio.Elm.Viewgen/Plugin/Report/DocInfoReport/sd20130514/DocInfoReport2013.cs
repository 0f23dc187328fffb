/*
 * Supports schema version NS20130514 by inheriting all basis report behaviour and changing only
 * the reported version and the report type the facade creates.
 */
using System.Resources;
using Brirelio.Elm.Viewgen.Shared;
namespace Brirelio.Elm.Viewgen.Plugin.Report.DocInfoReport.sd20130514
{
	public class DocInfoReport : basis.DocInfoReport
	{
		public override Version GetSupportedVersion()
		{
			return Elm.Viewgen.Shared.Version.NS20130514;
		}
	}
	
	public class DocInfoReportFacade : basis.DocInfoReportFacade
	{
		public override Version GetSupportedVersion()
		{
			return Elm.Viewgen.Shared.Version.NS20130514;
		}
		
		protected override AbstractReport GetReport()
		{
			return new DocInfoReport();
		}
	}
}
