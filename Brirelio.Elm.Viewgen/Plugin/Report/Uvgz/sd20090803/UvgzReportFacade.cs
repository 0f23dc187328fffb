/*
 * Inherits the NS20051002 facade's name, description and test pattern, and changes only the
 * supported version to NS20090803.
 */
using System;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Uvgz.sd20090803
{
    public class UvgzReportFacade : sd20051002.UvgzReportFacade
    {
        public override Version GetSupportedVersion()
        {
            return Version.NS20090803;
        }
        /// <summary>
        /// Overridden together with the version so that this facade creates the NS20090803 report
        /// rather than the base one.
        /// </summary>
        protected override AbstractReport GetReport()
        {
            return new UvgzReport();
        }
    }
}
