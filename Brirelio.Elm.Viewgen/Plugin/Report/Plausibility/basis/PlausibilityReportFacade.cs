/*
 * Registers the plausibility report as a plug-in. It supplies the name, description and version
 * shown to users, returns a new PlausibilityReport to do the generation, and declares XML output.
 * Version-specific subclasses override GetSupportedVersion and GetReport, so the usage text and
 * the report both follow the subclass's version.
 */
using CommandLine.Text;
using Brirelio.Elm.Viewgen.Shared;
using System;
using System.IO;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Plausibility.basis
{

	/// <summary>
	/// Facade for the PlausibilityReport plugin
	/// </summary>
	public class PlausibilityReportFacade : AbstractReportFacade
	{
		override public String GetName()
		{
			return "PlausibilityReport";
		}

		override protected String GetTestPattern()
		{
			return "Person";
		}

		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.Unknown;
		}

		override public String GetDescription()
		{
			return "Plausibility Report";
		}

		override protected AbstractReport GetReport()
		{
			return new PlausibilityReport();
		}

		override protected OutputFormat GetOutputFormat()
		{
			return OutputFormat.XML;
		}

		override protected String GetOutputFilename(Options options, ViewgenDocument vd)
		{
			String f = base.GetOutputFilename(options, vd);
			// This matches when the base's choice equals the input path as given or just its file
			// name, so the result never takes the input's name; for example, Person.xml becomes
			// Person_plausi.xml.
			if (f.Equals(vd.GetFilename()) || f.Equals(Path.GetFileName(vd.GetFilename())))
			{
				f = Path.GetFileNameWithoutExtension(f) + "_plausi.xml";
			}

			return f;
		}
		public override String GetUsageString()
		{
			// The namespace shown comes from the facade's supported version, so the base facade
			// reports the namespace for Unknown.
			HelpText help = new HelpText("Plug-In " + GetDescription() + " (" + GetName() + "), version " +
				base.GetVersion() + ", namespace " + VersionUtils.GetSalaryDeclarationNS(GetSupportedVersion()));
			// A fresh Options instance supplies the option descriptions listed in the help text.
			help.AddOptions(new Options());
			return help;
		}
	}
}
