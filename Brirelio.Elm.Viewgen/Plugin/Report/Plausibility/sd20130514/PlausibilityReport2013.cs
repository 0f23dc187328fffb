/*
 * Binds the plausibility report and its facade to version NS20130514. Both classes override only
 * the version, and the facade's GetReport returns this namespace's report, so generation reuses
 * the base stylesheet and lookups.
 */
using System;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Plausibility.sd20130514
{
	public class PlausibilityReport : basis.PlausibilityReport
	{
		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.NS20130514;
		}
	}

	public class PlausibilityReportFacade : basis.PlausibilityReportFacade
	{
		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.NS20130514;
		}

		override protected Brirelio.Elm.Viewgen.Shared.AbstractReport GetReport()
		{
			return new PlausibilityReport();
		}
	}
}
