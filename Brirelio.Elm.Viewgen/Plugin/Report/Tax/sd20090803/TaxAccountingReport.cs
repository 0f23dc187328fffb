using System;
using System.Drawing.Imaging;
using System.Resources;
using Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20051002;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20090803
{
	/// <summary>
	/// Plugin to generate a Tax Accounting Report template.
	/// </summary>
	public class TaxAccountingReport : sd20051002.TaxAccountingReport
	{
		/// <summary>
		/// Get the SalaryDeclarationVersion supported by the Plugin.
		/// </summary>
		/// <returns>The supported Version</returns>
		public override Shared.Version GetSupportedVersion()
		{
			// Declaration version V2 keeps the V1 layout and uses the V2 barcode generator.
			return Shared.Version.NS20090803;
		}

		protected override sd20051002.BarcodeGenerator GetGenerator()
		{
			return new BarcodeGenerator();
		}
	}
}
