/*
 * Turns a document into a plausibility report by running an embedded XSLT stylesheet over the
 * document's XML. GenerateAsPdf first copies two embedded XML lookup resources into the report's
 * temporary directory. It passes their file paths to the stylesheet as the parameters
 * notifications and zipcodes. It then transforms into an in-memory stream and copies those bytes
 * into the caller's stream. Every resource name is built from BasePath, so the stylesheet and both
 * lookups must sit under the same .plausibility prefix.
 */
using Mvp.Xml.Common.Xsl;
using Brirelio.Elm.Viewgen.Shared;
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Plausibility.basis
{

	/// <summary>
	/// This report produces a plausibility report
	/// </summary>
	public class PlausibilityReport : AbstractReport
	{


		public override String GetStylesheet()
		{
			// Because BasePath is overridden below, this resolves to the base path, then
			// .plausibility, then .Plausibility.xsl.
			return BasePath() + ".Plausibility.xsl";
		}

		override protected String GetMessagesFileName()
		{
			return "";
		}

		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.Unknown;
		}

		override protected String BasePath()
		{
			return base.BasePath() + ".plausibility";
		}

		public override void GenerateAsPdf(ViewgenDocument vd, ReportInfo reportInfo, java.io.ByteArrayOutputStream outputStream)
		{
			XsltArgumentList argumentList = new XsltArgumentList();
			String notificationsFilename = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".Notifications.xml"),
				reportInfo.TempDirectory);
			String zipcodesFilename = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".ZipCodes.xml"),
				reportInfo.TempDirectory);
			// The empty namespace URI means the stylesheet receives these only through top-level
			// params named exactly notifications and zipcodes.
			argumentList.AddParam("notifications", String.Empty, notificationsFilename);
			argumentList.AddParam("zipcodes", String.Empty, zipcodesFilename);
			tempFiles.Add(notificationsFilename);
			tempFiles.Add(zipcodesFilename);

			Stream myStream = new MemoryStream();

			MvpXslTransform trans = new MvpXslTransform();
			trans.Load(new XmlTextReader(resolver.GetManifestResourceStream(GetStylesheet())), XsltSettings.TrustedXslt, resolver);
			XmlOutput output = new XmlOutput(myStream);

			try
			{
				trans.Transform(new XmlInput(vd.GetXmlReader()), argumentList, output);
			}
			finally
			{
				// Deletion runs after the transform has read the lookup files, also when it throws.
				Utils.TryToDeleteTempFiles(tempFiles);
			}

			Byte[] buffer = Utils.ReadToEnd(myStream);
			// reset discards anything the caller's stream already held, so it ends up with only
			// this report's bytes before being closed.
			outputStream.reset();
			outputStream.write(buffer);
			outputStream.close();
		}

	}
}
