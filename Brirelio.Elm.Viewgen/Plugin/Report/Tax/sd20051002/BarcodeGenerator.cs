namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20051002
{
    /// <summary>
    /// The barcode generator of the tax accounting report: the barcode plugin's generator, whose
    /// images the report places on the forms.
    /// </summary>
    public class BarcodeGenerator : Barcode.basis.BarcodeGenerator
    {
    }
}
