using System;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Plausibility.sd20200220
{
	public class PlausibilityReport : basis.PlausibilityReport
	{
		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.NS20200220;
		}

		/// <summary>
		/// The base writes its result in GenerateAsPdf itself, so overriding that step makes every
		/// generation for this version throw before the stylesheet runs.
		/// </summary>
		public override void GenerateAsPdf(Brirelio.Elm.Viewgen.Shared.ViewgenDocument vd, Brirelio.Elm.Viewgen.Shared.ReportInfo reportInfo, java.io.ByteArrayOutputStream outputStream)
		{
			throw new ikvm.@internal.NotYetImplementedError("Generation is blocked for ELM v5.0!");
		}

	}

	/// <summary>
	/// Facade for the 2020 version; it still lists the plug-in, but any report it returns refuses
	/// generation.
	/// </summary>
	public class PlausibilityReportFacade : basis.PlausibilityReportFacade
	{
		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.NS20200220;
		}

		override protected Brirelio.Elm.Viewgen.Shared.AbstractReport GetReport()
		{
			return new PlausibilityReport();
		}
	}
}
