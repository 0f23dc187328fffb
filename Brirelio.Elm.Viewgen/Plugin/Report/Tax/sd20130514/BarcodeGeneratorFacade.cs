/*
 * Binds the sd20130514 barcode generator, and with it that version's barcode stylesheet, to the
 * inherited facade logic and reports that schema version.
 */
using System;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20130514
{
    public class BarcodeGeneratorFacade : sd20051002.BarcodeGeneratorFacade
    {
        protected override Barcode.basis.BarcodeGenerator GetGenerator()
        {
            return new BarcodeGenerator();
        }

        public override Shared.Version GetSupportedVersion()
        {
            return Shared.Version.NS20130514;
        }
    }
}
