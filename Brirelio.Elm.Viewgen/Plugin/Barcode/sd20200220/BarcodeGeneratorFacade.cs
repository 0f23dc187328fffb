/*
 * Binds NS20200220 to the sd20200220 generator, which writes image files and an XML index of
 * barcode images; each GetGenerator call creates a new instance, so the index string held in a
 * generator is not shared between calls.
 */
using System;
using Brirelio.Elm.Viewgen.Plugin.Barcode.basis;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Barcode.sd20200220
{
    public class BarcodeGeneratorFacade : Brirelio.Elm.Viewgen.Plugin.Barcode.basis.BarcodeGeneratorFacade
    {
        protected override Brirelio.Elm.Viewgen.Plugin.Barcode.basis.BarcodeGenerator GetGenerator()
        {
            return new BarcodeGenerator();
        }

        public override Shared.Version GetSupportedVersion()
        {
            return Shared.Version.NS20200220;
        }

        /// <summary>
        /// This version supplies no report object, like the sd20130514 facade.
        /// </summary>
        protected override AbstractReport GetReport()
        {
            return null;
        }
    }
}
