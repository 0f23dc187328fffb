/*
 * Reuses the NS20051002 UVGZ report, including its stylesheet and messages file, and changes only
 * the supported version to NS20090803.
 */
using System;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Uvgz.sd20090803
{
    public class UvgzReport : sd20051002.UvgzReport
    {
        public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
        {
            return Version.NS20090803;
        }
    }
}
