/*
 * Reuses the NS20051002 report and facade unchanged, except that both declare NS20090803 as their
 * supported version.
 */
using System;
using System.Resources;

using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.DocInfoReport.sd20090803
{
	public class DocInfoReport : sd20051002.DocInfoReport
	{
		public override Viewgen.Shared.Version GetSupportedVersion()
		{
			return Viewgen.Shared.Version.NS20090803;
		}
	}

	public class DocInfoReportFacade : sd20051002.DocInfoReportFacade
	{
		public override Viewgen.Shared.Version GetSupportedVersion()
		{
			return Viewgen.Shared.Version.NS20090803;
		}

		/// <summary>
		/// Overridden so the facade creates the sd20090803 report, whose supported version matches
		/// the facade's own.
		/// </summary>
		protected override AbstractReport GetReport()
		{
			return new DocInfoReport();
		}
	}

}
