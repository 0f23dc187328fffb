using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Schema;
using Brirelio.Elm.Viewgen.Plugin.Validator.sd20051002;
using Brirelio.Elm.Viewgen.Shared;
using CommandLine;
using CommandLine.Text;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Validator.sd20051002
{
	public class XmlValidatorFacade : AbstractPlugin
	{
		/// <summary>
		/// This method invokes the plugin based on the parameters delivered the array parameter.
		/// Every Plugin Implementation has its own parameters. Consult the documentation of each
		/// option.
		/// The Plugin should write the output when successfully executed
		/// to the given text writer.
		/// </summary>
		/// <param name="vd">The ViewgenDocument that should be validated</param>
		/// <param name="args">The optional commandline parameters for this plugin</param>
		/// <param name="writer">The output textwriter where the plugin can write the output of the
		/// invocation</param>
		/// <param name="imageFormat">The optional imageFormat for plugins that use graphical
		/// output. The default value null indicates to plugins to use their default value.
		/// </param>
		public override void Invoke(ViewgenDocument vd, String[] args, System.IO.TextWriter writer, ImageFormat imageFormat)
		{
			ICommandLineParser parser = new CommandLineParser();
			Options options = new Options();

			// When parsing fails, neither listing nor validation happens; only the usage text is
			// written.
			if (parser.ParseArguments(args, options))
			{

				// List known schemata
				if (options.List)
				{
					// The LogLevel argument binds to the TextWriter.WriteLine(format, arg)
					// overload and does not show in the output, because the text has no
					// placeholder.
					writer.WriteLine("Supported target namespaces:", LogLevel.INFO);
					String[] namespaces = XmlValidator.SupportedNamespaces();
					foreach (String namespaceUri in namespaces)
					{
						writer.WriteLine("  " + namespaceUri, LogLevel.INFO);
					}
					writer.WriteLine(" ", LogLevel.INFO);
				  
					writer.WriteLine("Supported root elements (only Brirelio specific elements are listed):", LogLevel.INFO);
					
					String[] rootels = XmlValidator.SupportGlobalElements();
					foreach (String el in rootels)
					{
						// Only global elements whose name contains the lowercase "brirelio" are
						// listed; the match is case-sensitive.
						if (el.Contains("brirelio"))
						{
							writer.WriteLine("  " + el, LogLevel.INFO);
						}
					}
				}

				// Validate
				{
					// Validation always runs, also when --list was given, so listing never
					// replaces checking the document.
					try
					{
						XmlValidator.ValidateDocument(vd);
						writer.WriteLine(" ", LogLevel.INFO);
						writer.WriteLine("Document successfully validated!", LogLevel.INFO);

						if(options.SignatureCheck) {
							writer.WriteLine("We're checking the signature now...", LogLevel.INFO);
							// The signature is checked only after schema validation succeeded; any
							// validation exception jumps past this step.
							SignatureCheckerResult result = SignatureChecker.CheckSignature(vd);
							writer.WriteLine("Result of signature check: " + result, LogLevel.INFO);
						}

					} catch(XmlSchemaValidationException xsve) {
						// The full exception, including its stack trace, is written before the
						// short error line.
						writer.WriteLine(xsve);
						writer.WriteLine("ERROR: " + xsve.Message, LogLevel.INFO);

					} 
					catch (Exception e)
					{
						writer.WriteLine(e);
						writer.WriteLine("ERROR: " + e.Message, LogLevel.INFO);
					}
				}
				  
			
			}
			else
			{
				writer.WriteLine("Invalid parameters for specified plugin:", LogLevel.INFO);
				writer.WriteLine("", LogLevel.INFO);
				writer.WriteLine(GetUsageString(), LogLevel.INFO);
			}
		}

		/// <summary>
		/// Writes the output to the plugin's text writer.
		/// </summary>
		public override void Invoke(ViewgenDocument vd, string[] args)
		{
			Invoke(vd, args, writer, null);
		}

		/// <summary>
		/// An overloaded version of the Invoke Method to enable binary
		/// output rather than text output.
		/// </summary>
		/// <param name="vd">The ViewgenDocument that should be validated</param>
		/// <param name="args">The optional commandline parameters for this plugin</param>
		/// <param name="outputStream">The output stream where the plugin can write the output of the
		/// invocation</param>
		public override void Invoke(ViewgenDocument vd, string[] args, System.IO.Stream outputStream)
		{
			StreamWriter streamWriter = new StreamWriter(outputStream);
			Invoke(vd, args, streamWriter, null);
			// Flush is required because the writer is never disposed, and disposing it would also
			// close the caller's stream.
			streamWriter.Flush();
		}

		/// <summary>
		/// Supported Salary Declaration version of the Plugin
		/// </summary>
		/// <returns>The supported Salary Declaration Version</returns>
		public override Version GetSupportedVersion()
		{
			return Version.NS20051002;
		}

		/// <summary>
		/// The name of this Viewgen Plugin.
		/// </summary>
		/// <returns>Name of this Viewgen Plugin</returns>
		public override string GetName()
		{
			return "Validator";
		}

		/// <summary>
		/// displays the usage information for this plugin.
		/// </summary>
		/// <returns>The usage information for this plugin.</returns>
		public override String GetUsageString()
		{
			// The namespace shown comes from GetSupportedVersion, so a subclass that overrides it
			// prints its own namespace.
			HelpText help = new HelpText("Plug-In Validator (" + GetName() + "), version " + GetVersion() + ", namespace "
					+ VersionUtils.GetSalaryDeclarationNS(GetSupportedVersion()));
			help.AddOptions(new Options());
			// HelpText converts to the formatted usage text when it is returned as a string.
			return help;
		}
		/**
		 * Command line options
		 */
		public sealed class Options : IOptions
		{
			[Option("l", "list", Required = false, HelpText = "List supported schema")]
			public bool List;
			
			[Option("s", "signature", Required=false, HelpText="Additionally check signature")]
			public bool SignatureCheck;
		}
	}

}

namespace Brirelio.Elm.Viewgen.Plugin.Validator.sd20090803
{
	/// <summary>
	/// Reuses all behaviour of the 2005 plug-in; only the supported version, and with it the
	/// namespace in the usage text, differs.
	/// </summary>
	public class XmlValidatorFacade : sd20051002.XmlValidatorFacade
	{
		public override Version GetSupportedVersion()
		{
			return Version.NS20090803;
		}

	}
}
