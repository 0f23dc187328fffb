/*
 * Reuses the base tax-at-source report unchanged and only declares the newer schema version it
 * handles.
 */
using System;
using System.Xml.Xsl;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20130514
{
    public class QstReport : basis.QstReport
    {
        public override Version GetSupportedVersion()
        {
            return Shared.Version.NS20130514;
        }
    }
}
