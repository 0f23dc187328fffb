/*
 * Keeps the basis generator's behaviour unchanged and only selects the stylesheet resource path
 * used for this version.
 */
using Brirelio.Elm.Viewgen.Plugin.Barcode.basis;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Barcode.sd20130514
{
    public class BarcodeGenerator : Brirelio.Elm.Viewgen.Plugin.Barcode.basis.BarcodeGenerator
    {
        public override string Stylesheet => "Xsl.sd20130514.reports.tax.TaxAccountingBcdTrans.xsl";
    }
}
