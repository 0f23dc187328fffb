/*
 * Splits a tax-at-source document into one filtered view per TaxAtSource institution and renders
 * each view through the base report. getKantone reads each institution's CantonID and
 * institutionID attribute into a KantonFilterInfo. filter runs an embedded XSLT with those values
 * as parameters and returns the result as an in-memory stream, which is wrapped in a new
 * ViewgenDocument under the original filename. File output renders either every institution or
 * only the requested canton. The PDF path filters on a single KantonFilterInfo supplied by the
 * caller.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using Brirelio.Elm.Viewgen.Shared;
using java.io;
using javax.xml.transform;
using System.Collections.Generic;
using System.Linq;

namespace Brirelio.Elm.Viewgen.Plugin.Qst.sd20130514
{
	/// <summary>
	/// Generates one or more reports, one for each tax-at-source institution (canton).
	/// </summary>
	public class QstReport : AbstractReport
	{
		public override string GetStylesheet()
		{
			return BasePath() + ".reports.QstReportCPP.xsl";
		}

		protected override string GetMessagesFileName()
		{
			return "QstReport-messages.xml";
		}

		public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
		{
			return Brirelio.Elm.Viewgen.Shared.Version.NS20130514;
		}
		
		/// <summary>
		/// Filters the document down to the institution described by kantonFilterInfo and passes
		/// the result to the base PDF renderer; configuration errors are printed and then rethrown,
		/// whereas the file path only prints them.
		/// </summary>
		public void GenerateAsPdf(ViewgenDocument vd, ReportInfo reportInfo, ByteArrayOutputStream outputStream, KantonFilterInfo kantonFilterInfo)
		{	
			XsltArgumentList xslParams = new XsltArgumentList();
			
			// The parameters are added with an empty namespace URI, so the stylesheet must declare
			// them as unqualified xsl:param names.
			xslParams.AddParam("institutionIDRef", string.Empty, kantonFilterInfo.InstitutionIDRef);
			xslParams.AddParam("insuranceID", string.Empty, kantonFilterInfo.InsuranceID);
			xslParams.AddParam("domain", string.Empty, kantonFilterInfo.Domain);
			
			try {
				ViewgenDocument vgdoc = new ViewgenDocument(filter(xslParams, vd.GetXmlReader(), BasePath() + ".reports.qst.FilterQstInstID.xsl"), vd.GetFilename());
				base.GenerateAsPdf(vgdoc, reportInfo, outputStream);
			} catch (System.Configuration.ConfigurationException e) {
				PrintException(e);
				throw;
			}
		}
		
		public override void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo)
		{
			// A null canton means every institution in the document is rendered.
			QstGenAsFile(vd, reportInfo, null);
		}
		
		/// <summary>
		/// kanton selects what is rendered: null renders all institutions, and any other value
		/// renders only institutions whose CantonID equals it exactly, with case counting.
		/// </summary>
		private void QstGenAsFile(ViewgenDocument vd, ReportInfo reportInfo, string kanton)
		{
			List<KantonFilterInfo> kantoneArray = null;
			try {
				kantoneArray = getKantone(vd);
			} catch (TransformerException ex) {
				PrintException(ex);
			}
			// If reading the institutions failed, the exception has already been printed and
			// nothing is generated.
			if (kantoneArray == null) {
				return;
			}
			foreach (KantonFilterInfo kantonInfo in kantoneArray) {
				XsltArgumentList xslParams = new XsltArgumentList();
				
				xslParams.AddParam("institutionIDRef", string.Empty, kantonInfo.InstitutionIDRef);
				xslParams.AddParam("insuranceID", string.Empty, kantonInfo.InsuranceID);
				xslParams.AddParam("domain", string.Empty, kantonInfo.Domain);
				try {
					ViewgenDocument vgdoc = new ViewgenDocument(filter(xslParams, vd.GetXmlReader(), BasePath() + ".reports.qst.FilterQstInstID.xsl"), vd.GetFilename());
					if (kanton == null) {
						// With several institutions every output would share one file name, so a
						// canton-specific name is derived; a single institution keeps the caller's
						// name. Example: cantons BE and ZH with output /out/qst.pdf give
						// /out/qst_BE.pdf and /out/qst_ZH.pdf.
						if (kantoneArray.Count() > 1) {
							ReportInfo newInfo = getReportInfoKanton(reportInfo, kantonInfo.InsuranceID);
							base.GenerateAsFile(vgdoc, newInfo);
						} else {
							base.GenerateAsFile(vgdoc, reportInfo);
						}
					} else if (kanton.Equals(kantonInfo.InsuranceID)) {
						base.GenerateAsFile(vgdoc, reportInfo);
					}
				} catch (System.Configuration.ConfigurationException e) {
					PrintException(e);
				} catch (TransformerException e) {
					PrintException(e);
				}
			}
		}
		
		/// <summary>
		/// The new name is set on the object returned by reportInfo.Clone(). It combines the
		/// original output's directory, its file name without extension, an underscore, the
		/// sanitized canton and a .pdf extension, joined with '/'.
		/// </summary>
		private ReportInfo getReportInfoKanton(ReportInfo reportInfo, string insuranceID)
		{
			ReportInfo newInfo = reportInfo.Clone();
			newInfo.OutputFilename = new FileInfo(reportInfo.OutputFilename).Directory.FullName + "/" + Path.GetFileNameWithoutExtension(reportInfo.OutputFilename) + "_" + toFileNamePart(insuranceID) + ".pdf";
			return newInfo;
		}
		
		/// <summary>
		/// Replaces each character that is invalid in a file name on the current platform with '_',
		/// so 'A/B' becomes 'A_B'; null is returned unchanged.
		/// </summary>
		private static string toFileNamePart(string value)
		{
			if (value == null) {
				return null;
			}
			char[] invalid = Path.GetInvalidFileNameChars();
			return new string(value.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
		}
		
		/// <summary>
		/// Builds one KantonFilterInfo per TaxAtSource element under Institutions, in document
		/// order. Any failure, such as a missing institutionID attribute, is rethrown as a
		/// TransformerException that carries only the original message.
		/// </summary>
		private List<KantonFilterInfo> getKantone(ViewgenDocument vd)
		{
			try {
				List<KantonFilterInfo> kantonArray = new List<KantonFilterInfo>();
				XmlNodeList institutions = vd.SelectNodes(".//sd40:Institutions/sd40:TaxAtSource");
				for (int i = 0; i < institutions.Count; i++) {
					
					KantonFilterInfo filter = new KantonFilterInfo();
					filter.Domain = "TaxAtSource";
					
					// If several CantonID children exist the last one wins; with none, InsuranceID
					// is never assigned.
					foreach (XmlNode child in institutions.Item(i).ChildNodes) {
						if ("CantonID".Equals(child.LocalName)) {
							filter.InsuranceID = child.InnerText;
						}
					}
					filter.InstitutionIDRef = institutions.Item(i).Attributes.GetNamedItem("institutionID").Value;
					kantonArray.Add(filter);
				}
				return kantonArray;
				
			} catch (Exception ex) {
				throw new TransformerException(ex.Message);
			}
		}
		
		/// <param name="parameters">XsltArgumentList with Params</param>
		/// <param name="source">XmlReader with Xml</param>
		/// <param name="stylesheet">Path ot xsl</param>
		/// <returns>transformed stream</returns>
		private Stream filter(XsltArgumentList parameters, XmlReader source, string stylesheet)
		{
			try {
				XPathDocument xmlDoc = new XPathDocument(source);
				
				XslCompiledTransform xslDoc = new XslCompiledTransform();
				// TrustedXslt enables the document() function and embedded scripts, and the
				// XmlUrlResolver lets the stylesheet resolve imported or included files.
				xslDoc.Load(new XmlTextReader(resolver.GetManifestResourceStream(stylesheet)), XsltSettings.TrustedXslt, new XmlUrlResolver());
				
				MemoryStream result = new MemoryStream();
				xslDoc.Transform(xmlDoc, parameters, result);
				
				// Rewinding is required because Transform leaves the position at the end, and a
				// reader starting there would see no content.
				result.Position = 0;
				
				return result;
			} catch (TransformerFactoryConfigurationError e) {
				e.printStackTrace();
			} catch (TransformerException e) {
				PrintException(e);
			}
			
			// Reached only after a caught transform error, in which case the caller receives null.
			return null;
			
		}
		
		/// <summary>
		/// Sadly the characters got named entities when they are outputted;<br />
		/// suppressed to avoid testing issues.
		/// </summary>
		/// <param name="xmlStr">xml string</param>
		/// <returns>the string without crlf</returns>
		private string suppressCRLF(string xmlStr)
		{
			string outString = "";
			byte[] byteString = new byte[xmlStr.Length * 2];
			Buffer.BlockCopy(xmlStr.ToCharArray(), 0, byteString, 0, byteString.Length);
			foreach (var c in byteString) {
				switch (c) 
				{
					case 10:
						continue;
						
					case 13:
						continue;
				}
				if (c != 0) {
					outString += (char)c;
				}
			}
			return outString;
		}
		
		/// <summary>
		/// Sadly the characters got named entities when they are outputted;<br />
		/// suppressed to avoid testing issues.<br />
		/// Solution: check for &lt; and &gt; (=delimiters for an element) and check if in tag,
		/// suppress new line and carriage return.
		/// </summary>
		/// <param name="inStream">the generated stream</param>
		/// <returns>cleared stream with the right characters.</returns>
		private Stream suppressCRLF(Stream inStream)
		{
			inStream.Position = 0;
			MemoryStream memStream = new MemoryStream();
			int i = 0,
			b = 0;
			bool inText = false;
			while (i <= inStream.Length) {
				try {
					b = inStream.ReadByte();
					if (b == 60) {		//check if tag starts
						inText = false;
					}
					if (!inText) {
						switch (b) 
						{
							case 10:		//\n
								break;
								
							case 13:		// \r
								break;
								
							default:
								if (b > 0) {
									memStream.WriteByte(Convert.ToByte(b));
								}
								break;
						}
						if (b == 62) {	//check if tag is completed
							inText = true;
						}
					} else if (b > 0) {
						// Text content between '>' and the next '<' is kept as it is.
						memStream.WriteByte(Convert.ToByte(b));
					}
					i++;
				} catch (Exception ex) {
					logger.WriteLine(ex.Message + " i=" + i + " b=" + b);
				}
			}
			memStream.Position = 0;
			return memStream;
		}

		/// <summary>
		/// Public entry for a single canton; kanton is compared against each CantonID exactly as
		/// passed.
		/// </summary>
		public void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo, string kanton)
		{
			QstGenAsFile(vd, reportInfo, kanton);
		}
	}
}
