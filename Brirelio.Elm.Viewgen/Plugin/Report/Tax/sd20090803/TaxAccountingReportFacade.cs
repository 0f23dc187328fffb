using System;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20090803
{
	/// <summary>
	/// Plugin facade to generate a Tax Accounting Report template.
	/// </summary>
	public class TaxAccountingReportFacade : sd20051002.TaxAccountingReportFacade
	{
		/// <summary>
		/// Declaration version V2 reuses all facade logic and changes only the report type and the
		/// supported version.
		/// </summary>
		protected override AbstractReport GetReport()
		{
			return new TaxAccountingReport();
		}

		public override Shared.Version GetSupportedVersion()
		{
			return Shared.Version.NS20090803;
		}
	}
}
