using System;

namespace Brirelio.Elm.Viewgen.Plugin.Report.StatisticReport.sd20130514
{
	/// <summary>
	/// Only the version changes; stylesheet, messages and logo are inherited, and the ELM-Version
	/// parameter becomes "4.0".
	/// </summary>
	public class StatisticReport : sd20090803.StatisticReport
	{
        public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
        {
            return Brirelio.Elm.Viewgen.Shared.Version.NS20130514;
        }
	}

    public class StatisticReportFacade : sd20090803.StatisticReportFacade
    {
        public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
        {
            return Brirelio.Elm.Viewgen.Shared.Version.NS20130514;
        }
        /// <summary>
        /// Must return the newer report, otherwise the base facade would create the sd20090803 report.
        /// </summary>
        protected override Brirelio.Elm.Viewgen.Shared.AbstractReport GetReport()
        {
            return new StatisticReport();
        }
    }
}
