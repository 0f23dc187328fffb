/*
 * Builds the tax accounting report PDF for a range of persons in a salary declaration document.
 * GenerateAsPdf checks the requested 1-based person range and requires at least one person in it
 * with a TaxSalary or TaxAnnuity element. It then fills a SortedList of stylesheet arguments from
 * the signature check, the TaxReportInfo settings and embedded images copied to the temp
 * directory. Next it writes barcode images for the range through the generator from the
 * overridable GetGenerator. Finally it passes the XML, the extracted stylesheet, the arguments and
 * the included-document list to Utils.XmlToPdf, while GenerateAsFile turns any exception from the
 * base file generation into a false result.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Xml;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax.sd20051002
{
	/// <summary>
	/// Plugin to generate a Tax Accounting Report template.
	/// </summary>
	public class TaxAccountingReport : AbstractReport
	{
		#region stylesheet variables

		/// <summary>
		/// Keys of the SortedList handed to the stylesheet as parameters; the XSL reads values
		/// under these names, so renaming one changes what the stylesheet receives.
		/// </summary>
		private const string ALIGNMENT = "alignment";
		private const string ARROW = "Arrow";
		private const string BCDFORMAT = "BarcodeFormat";
		private const string BCDPREFIX = "BarcodePrefix";
		private const string CANTONLANGFILE = "cantonLangFile";
		private const string COMPANYSIG = "companySig";
		private const string ISSUERSIG = "issuerSig";
		private const string LASTPAGE = "lastPage";
		private const string PERSONINDEX_FROM = "fromPerson";
		private const string PERSONINDEX_TO = "toPerson";
		private const string SIGBROKEN = "SigBroken";
		private const string SIGMISSING = "SignatureMissing";
		private const string SIGNOTCHECKED = "SigNotChecked";
		private const string SIGOK = "SigOK";
		private const string SIGVALUE = "sigValue";
		private const string STANDARDREMARKS = "standardRemarksFile";
		private const string TAXLABELTEXTE = "labelTexteFile";
		private const string LABELTXT_IT = "labelTxt_it";
		/// <summary>
		/// File name prefix for barcode images: it is passed to the generator, given to the
		/// stylesheet under BarcodePrefix, and matched by the cleanup pattern at the end of
		/// GenerateAsPdf, so all three must agree.
		/// </summary>
		private const string TEMPBCDPREFIX = "bcdImage";
		private const string TEMPDIR = "tempDir";
		private const string VERBOSE = "verbose";
		private const string CANTON_ONLY = "CantonOnly";
		private const string SHOWBARCODE = "showBarcode";
		private const string LANGUAGE = "language";

		#endregion stylesheet variables

		/// <summary>
		/// Resource name of the main stylesheet, built on BasePath so that any override of BasePath
		/// moves it along with the other resources.
		/// </summary>
		public override string GetStylesheet()
		{
			return BasePath() + ".TaxAccountingForm.xsl";
		}

		protected override string GetMessagesFileName()
		{
			return "blabla";
		}

		protected override string BasePath()
		{
			// Every embedded resource name used below (stylesheets, images, language maps,
			// remarks) is this path plus a suffix.
			return base.BasePath() + ".reports.tax";
		}

		/// <summary>
		/// Get the SalaryDeclarationVersion supported by the Plugin.
		/// </summary>
		/// <returns>The supported Version</returns>
		public override Shared.Version GetSupportedVersion()
		{
			return Shared.Version.NS20051002;
		}

		/// <summary>
		/// Later schema versions override this to supply their own barcode generator; GenerateAsPdf
		/// calls it once per run.
		/// </summary>
		protected virtual BarcodeGenerator GetGenerator()
		{
			return new BarcodeGenerator();
		}

		override public void GenerateAsPdf(ViewgenDocument vd, Shared.ReportInfo reportInfo, java.io.ByteArrayOutputStream outputStream)
		{
			Utils.TryToDeleteTempFiles();

			// check assertions
			try
			{
				// A validation failure is only reported here; the barcode generator's own
				// validation below then stops the PDF from being generated.
				XmlValidator.ValidateDocument(vd);
			}
			catch (Exception e)
			{
				PrintException(e);
			}

			// Persons are addressed 1-based, index i meaning persons[i-1]. An EndIndex of -1 means
			// up to the last person and is written back into info; e.g. with 5 persons and
			// StartIndex 2, EndIndex becomes 5 and persons[1]..persons[4] are covered.
			XmlNodeList persons = vd.GetPersons();
			int number = persons.Count;
			TaxReportInfo info = (TaxReportInfo)reportInfo;
			if (info.EndIndex == -1) info.EndIndex = number;
			if (info.EndIndex > number || info.StartIndex > number)  throw new System.ArgumentException("startIndex and endIndex must be in the range of 1-" + number);
			if (info.StartIndex == 0) throw new System.ArgumentException("startIndex must not be null");
			if (info.EndIndex == 0) throw new System.ArgumentException("endIndex must not be null");
			if (info.StartIndex > (info.EndIndex)) throw new System.ArgumentException("endIndex must be greater than startIndex");

			// check that at least one person has tax salaries or tax annuities
			bool generationAllowed = false;
			int i;
			// Stops at the first person in range that has either element; the namespace is taken
			// from the document's version so the lookup matches its schema.
			for (i = info.StartIndex; i <= info.EndIndex; i++)
			{
				if ( ((XmlElement)persons[i-1]).GetElementsByTagName("TaxSalary", VersionUtils.GetSalaryDeclarationNS(vd.GetVersion)).Count +
                     ((XmlElement)persons[i-1]).GetElementsByTagName("TaxAnnuity", VersionUtils.GetSalaryDeclarationNS(vd.GetVersion)).Count > 0)
				{
					generationAllowed = true;
					break;
				}
			}
			if (!generationAllowed)
				throw new Exception("No output generated (no persons or tax salaries available).");

			// The resource copies and barcode images below are written into this directory, so it
			// must exist first.
			if (!String.IsNullOrEmpty(info.TempDirectory))
			{
				Directory.CreateDirectory(info.TempDirectory);
			}

			string dirname = Path.GetDirectoryName(info.OutputFilename);
			if (!String.IsNullOrEmpty(dirname) && !String.Empty.Equals(dirname))
			{
				Directory.CreateDirectory(dirname);
			}

			// SortedList.Add throws on a duplicate key, so each argument name may be added only
			// once per run.
			SortedList arguments = new SortedList();

			// Subject and Issuer from the check go to the stylesheet as companySig and issuerSig;
			// a status outside the cases below adds no sigValue entry.
			SignatureCheckerResult checkerResult = SignatureChecker.CheckSignature(vd);
			// Broken and InvalidCertificates are both shown to the stylesheet as a broken signature.
			switch (checkerResult.SignatureStatus)
			{
				case SignatureCheckerResult.Status.Valid:
					arguments.Add(SIGVALUE, "correct");
					break;
				case SignatureCheckerResult.Status.Broken:
				case SignatureCheckerResult.Status.InvalidCertificates:
					arguments.Add(SIGVALUE, "broken");
					break;
				case SignatureCheckerResult.Status.NoSignature:
					arguments.Add(SIGVALUE, "noSig");
					break;
			}
			arguments.Add("filename", GetVdFilename(vd.GetFilename()));
			arguments.Add(TEMPDIR, Path.GetFullPath(info.TempDirectory));
			arguments.Add(COMPANYSIG, checkerResult.Subject);
			arguments.Add(ISSUERSIG, checkerResult.Issuer);

			arguments.Add(PERSONINDEX_FROM, info.StartIndex.ToString());
			arguments.Add(PERSONINDEX_TO, info.EndIndex.ToString());
			arguments.Add(ALIGNMENT, info.Alignment.ToString().ToLower());
			arguments.Add(VERBOSE, info.Verbose.ToString().ToLower());
			arguments.Add(LASTPAGE, info.SummaryPage.ToString().ToLower());

			// A caller-supplied language file is used only if it exists; otherwise, or when none
			// is given, the embedded map named after the Clm string value is used, so a string
			// value v yields BasePath() + ".CantonLangMap-v.xml".
			if (!"".Equals(info.LangFile))
			{
				if (File.Exists(info.LangFile))
				{
					arguments.Add(CANTONLANGFILE, info.LangFile);
				}
				else
				{
                    Utils.GetLoggingObject(logger).WriteLine("'" + info.LangFile + "' not found. Using standard file.");
					arguments.Add(CANTONLANGFILE, BasePath() + ".CantonLangMap-" + StringEnum.GetStringValue(info.Clm) + ".xml");
				}
			}
			else
			{
				arguments.Add(CANTONLANGFILE, BasePath() + ".CantonLangMap-" + StringEnum.GetStringValue(info.Clm) + ".xml");
			}

			// set the report language to show
			switch (info.Clm)
			{
				// The plain and the ALL_ mapping of a language give the same report language; a
				// mapping not listed here adds no language argument.
				case CantonLanguageMapping.DE:
				case CantonLanguageMapping.ALL_DE:
					arguments.Add(LANGUAGE, "de");
					break;

				case CantonLanguageMapping.FR:
				case CantonLanguageMapping.ALL_FR:
					arguments.Add(LANGUAGE, "fr");
					break;

				case CantonLanguageMapping.ALL_IT:
					arguments.Add(LANGUAGE, "it");
					break;

				case CantonLanguageMapping.ALL_EN:
					arguments.Add(LANGUAGE, "en");
					break;

			}

			arguments.Add(STANDARDREMARKS, BasePath() + ".StandardRemarks.xml");
			arguments.Add(TAXLABELTEXTE, BasePath() + ".TaxLabelTexte.xml");
			arguments.Add(LABELTXT_IT, info.LabelTxt_IT.ToString().ToLower());

			// Format and prefix tell the stylesheet how the barcode files are named, matching the
			// ImageFormat.Jpeg and prefix passed to GenerateBarcodeFiles below.
			arguments.Add(BCDFORMAT, "jpeg");
			arguments.Add(BCDPREFIX, TEMPBCDPREFIX);

			try
			{
				// Each embedded image is copied to a temporary file whose path is recorded in
				// tempFiles; the stylesheet receives these file paths, not resource names.
				string empty = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".images.empty.jpg"), info.TempDirectory);
				tempFiles.Add(empty);

				// An empty BackgroundImage falls back to the specimen or the empty image; the
				// choice is written into info, so later calls with the same info, as in the
				// facade's per-person loop, keep it.
				if ("".Equals(info.BackgroundImage))
				{
					info.BackgroundImage = info.HasSpecimen ? ".images.specimen.jpg" : ".images.empty.jpg";
				}

				string back = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + info.BackgroundImage), info.TempDirectory);
				tempFiles.Add(back);

				string arrow = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".images.pfeil_8.jpg"), info.TempDirectory);
				tempFiles.Add(arrow);

				string sigBroken = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".images.SigError.jpg"), info.TempDirectory);
				tempFiles.Add(sigBroken);

				string sigNotChecked = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".images.SigNoCheck.jpg"), info.TempDirectory);
				tempFiles.Add(sigNotChecked);

				string sigOK = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".images.SigOK.jpg"), info.TempDirectory);
				tempFiles.Add(sigOK);

				string noSig = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(BasePath() + ".images.NoSig.jpg"), info.TempDirectory);
				tempFiles.Add(noSig);

				arguments.Add("backgroundImage", back);
				arguments.Add(ARROW, arrow);
				arguments.Add(SIGOK, sigOK);
				arguments.Add(SIGBROKEN, sigBroken);
				arguments.Add(SIGNOTCHECKED, sigNotChecked);
				arguments.Add(SIGMISSING, noSig);
				arguments.Add("Generator", "Viewgen.NET");
				arguments.Add("Version", Shared.Utils.GetVersionFromAssembly(Assembly.GetExecutingAssembly()));
				arguments.Add(CANTON_ONLY, info.CantonOnly);

				arguments.Add(SHOWBARCODE, "true");
				// Barcode files are written for the same StartIndex..EndIndex range the stylesheet
				// renders.
				BarcodeGenerator generator = GetGenerator();
                generator.GenerateBarcodeFiles(vd, info.StartIndex, info.EndIndex, info.TempDirectory, TEMPBCDPREFIX, ImageFormat.Jpeg, false);
				XmlToPdfInfo pdfInfo = new XmlToPdfInfo();

				pdfInfo.Resolver = resolver;
				pdfInfo.Xml = vd.OuterXml;
				// The stylesheet is extracted to a temp file because XmlToPdf is given an XSL
				// path.
				pdfInfo.XslPath = Utils.WriteStreamToTemporaryFile(resolver.GetManifestResourceStream(GetStylesheet()), info.TempDirectory);
				tempFiles.Add(pdfInfo.XslPath);
				pdfInfo.Arguments = arguments;
				pdfInfo.IncludedDocsList = GetIncludedDocsList();
				// The caller's language file becomes an included document only when it exists, the
				// same test that chose the cantonLangFile argument above.
				if (File.Exists(info.LangFile))
				{
					pdfInfo.IncludedDocsList.Add(CANTONLANGFILE, info.LangFile);
				}
				pdfInfo.TempDir = Path.GetFullPath(info.TempDirectory);
				Utils.XmlToPdf(pdfInfo, outputStream);
			}
			finally
			{
				// Runs even when generation throws, so barcode images already written are still
				// registered in tempFiles.
				string[] bcdFiles = Directory.GetFiles(info.TempDirectory, "bcdImage*");
				foreach (string file in bcdFiles)
				{
					tempFiles.Add(file);
				}
			}
		}

		/// <summary>
		/// Maps document names the stylesheets may include to embedded resource names; the base
		/// entries come first, and a key already present would make SortedList.Add throw.
		/// </summary>
		protected override SortedList GetIncludedDocsList()
		{
			SortedList list = base.GetIncludedDocsList();
			list.Add("TaxLabelTexte.xml", BasePath() + ".TaxLabelTexte.xml");
			list.Add("StandardRemarks.xml", BasePath() + ".StandardRemarks.xml");
			list.Add("CantonLangMap-all-de.xml", BasePath() + ".CantonLangMap-all-de.xml");
			list.Add("CantonLangMap-all-fr.xml", BasePath() + ".CantonLangMap-all-fr.xml");
			list.Add("CantonLangMap-all-it.xml", BasePath() + ".CantonLangMap-all-it.xml");
            list.Add("CantonLangMap-all-en.xml", BasePath() + ".CantonLangMap-all-en.xml");
            list.Add("CantonLangMap-de.xml", BasePath() + ".CantonLangMap-de.xml");
			list.Add("CantonLangMap-fr.xml", BasePath() + ".CantonLangMap-fr.xml");
			list.Add("TaxAccountingBcdTrans.xsl", BasePath() + ".TaxAccountingBcdTrans.xsl");
			return list;
		}

		/// <summary>
		/// Declared without override, so it is reached through a TaxAccountingReport reference, as
		/// the facade does; any exception is printed and reported as false, which the facade logs
		/// as no output.
		/// </summary>
		public bool GenerateAsFile(Shared.ViewgenDocument vd, Shared.ReportInfo reportInfo)
		{
			try
			{
				base.GenerateAsFile(vd, reportInfo);
				return true;
			}
			catch (Exception e)
			{
				PrintException(e);
                return false;
			}
		}
	}
}
