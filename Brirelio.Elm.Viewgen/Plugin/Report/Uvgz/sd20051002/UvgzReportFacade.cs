/*
 * Describes the UVGZ report to the plugin framework through its name, description, test pattern
 * and supported version NS20051002, and creates the matching UvgzReport.
 */
using System;

using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Uvgz.sd20051002
{
    public class UvgzReportFacade : AbstractReportFacade
	{
		public UvgzReportFacade()
		{
		}

		public override String GetName()
		{
			return "UvgzReport";
		}

		public override Version GetSupportedVersion()
		{
			return Version.NS20051002;
		}

		public override String GetDescription()
		{
			return "UVGZ Report";
		}

		protected override String GetTestPattern()
		{
			return "UVGZ-LAAC-Salary";
		}

		/// <summary>
		/// Later-version facades override this to return their own report type, while keeping the
		/// inherited name and description.
		/// </summary>
		protected override AbstractReport GetReport()
		{
			return new UvgzReport();
		}
	}
}
