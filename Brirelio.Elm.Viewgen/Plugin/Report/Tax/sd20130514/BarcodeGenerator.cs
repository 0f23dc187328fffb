using Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20051002;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20130514
{
    /// <summary>
    /// Generator class to create JPEG images of a PDF417 barcode with encoded Tax Accounting data.
    /// </summary>
    public class BarcodeGenerator : sd20051002.BarcodeGenerator
    {
        /// <summary>
        /// Only the barcode stylesheet differs from the base generator; image creation is
        /// inherited.
        /// </summary>
        public override string Stylesheet
        {
            get { return "Xsl.sd20130514.reports.tax.TaxAccountingBcdTrans.xsl"; }
        }
    }
}
