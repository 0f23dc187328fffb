/*
 * Tax-at-source report for a newer schema. It adds a specimen background image parameter and
 * overrides PDF rendering to throw, so this version produces no output.
 */
using System;
using System.Collections;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20200220
{
    public class QstReport : basis.QstReport
    {
        public override Version GetSupportedVersion()
        {
            return Shared.Version.NS20200220;
        }

        protected override SortedList AddToArgumentList(SortedList xsltArgumentList)
        {
            // Requires a tempDir entry in the list to build the background path; the image key is
            // added before the base parameters.
            xsltArgumentList.Add("backgroundImage", GetSpecimenBackgroundPfad(xsltArgumentList["tempDir"].ToString()));

            return base.AddToArgumentList(xsltArgumentList);
        }

        protected override void XmlDocumentToPDF(ViewgenDocument vd, SortedList argumentList, java.io.ByteArrayOutputStream outputStream)
        {
            throw (new ikvm.@internal.NotYetImplementedError("Generation is blocked for ELM v5.0!"));
        }
    }
}
