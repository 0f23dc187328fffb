namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20130514
{
    /// <summary>
    /// Tax accounting report of version sd20130514, with the barcodes of that version's
    /// generator.
    /// </summary>
    public class TaxAccountingReport : sd20090803.TaxAccountingReport
    {
        public override Shared.Version GetSupportedVersion()
        {
            return Shared.Version.NS20130514;
        }

        protected override sd20051002.BarcodeGenerator GetGenerator()
        {
            return new BarcodeGenerator();
        }
    }
}
