/*
 * Binds the NS20130514 version to its generator: the facade reports that version, creates a new
 * sd20130514 BarcodeGenerator on each GetGenerator call, and returns no report from GetReport.
 */
using System;
using Brirelio.Elm.Viewgen.Plugin.Barcode.basis;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Barcode.sd20130514
{
    public class BarcodeGeneratorFacade : Brirelio.Elm.Viewgen.Plugin.Barcode.basis.BarcodeGeneratorFacade
    {
        protected override Brirelio.Elm.Viewgen.Plugin.Barcode.basis.BarcodeGenerator GetGenerator()
        {
            return new BarcodeGenerator();
        }

        public override Shared.Version GetSupportedVersion()
        {
            return Shared.Version.NS20130514;
        }

        protected override AbstractReport GetReport()
        {
            return null;
        }
    }
}
