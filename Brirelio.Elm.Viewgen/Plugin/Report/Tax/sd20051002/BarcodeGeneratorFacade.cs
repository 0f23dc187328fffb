using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20051002
{
    /// <summary>
    /// The barcode plugin's facade working with the tax accounting report's generator.
    /// </summary>
    public class BarcodeGeneratorFacade : Barcode.basis.BarcodeGeneratorFacade
    {
        protected override Barcode.basis.BarcodeGenerator GetGenerator()
        {
            return new BarcodeGenerator();
        }

        /// <summary>
        /// The facade writes barcode images only and has no PDF report.
        /// </summary>
        protected override AbstractReport GetReport()
        {
            return null;
        }
    }
}
