/*
 * Produces tax-at-source PDFs, one per canton entry found in the document. Each entry's
 * institution and canton become XSLT parameters for an embedded filter stylesheet. The filter's
 * output is wrapped as a new document and passed to the base rendering under a per-entry output
 * name. A canton code, when given, limits file output to entries whose CantonID equals it, while
 * the stream path renders one entry chosen by the caller. Configuration and transformer failures
 * for one entry are printed, and the loop moves on to the next entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Xml.XPath;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.basis
{
    public class QstReport : AbstractReport
    {
        /// <summary>
        /// The resource name is built on BasePath(), the same prefix Filter uses to locate its
        /// filter stylesheet.
        /// </summary>
        public override string GetStylesheet()
        {
            return (BasePath() + ".reports.QstReportCPP.xsl");
        }

        protected override string GetMessagesFileName()
        {
            return ("QstReport-messages.xml");
        }

        public override Version GetSupportedVersion()
        {
            return(Version.NS20090803);
        }

        /// <summary>
        /// Filters the document down to one institution and canton, then renders it into
        /// outputStream. A configuration failure is printed and handed on to the caller.
        /// </summary>
        public void GenerateAsPdf(ViewgenDocument vd, ReportInfo reportInfo, java.io.ByteArrayOutputStream outputStream, KantonFilterInfo kantonFilterInfo)
        {
            // These four parameters feed the filter stylesheet; denominationFilterEnabled is fixed
            // at "0" here and in QstGenAsFile, which builds the same list.
            XsltArgumentList argumentList = new XsltArgumentList();

            argumentList.AddParam("institutionIDRef", String.Empty, kantonFilterInfo.InstitutionIDRef);
            argumentList.AddParam("insuranceID", String.Empty, kantonFilterInfo.InsuranceID);
            argumentList.AddParam("domain", String.Empty, kantonFilterInfo.Domain);
            argumentList.AddParam("denominationFilterEnabled", String.Empty, "0");

            try
            {
                // The filtered stream keeps the source file name, so the rendering works on the
                // reduced content while still seeing the original name.
                ViewgenDocument vdFiltered = new ViewgenDocument(Filter(argumentList, vd.GetXmlReader(), BasePath() + ".reports.qst.FilterQstInstID.xsl"), vd.GetFilename());

                GenerateAsPdf(vdFiltered, reportInfo, outputStream);
            }
            catch (System.Configuration.ConfigurationException ex)
            {
                PrintException(ex);
                // Rethrown so the caller sees the failure; exception types other than
                // ConfigurationException pass through without being printed.
                throw;
            }
        }

        public override void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo)
        {
            // A null canton makes QstGenAsFile write one file for every entry.
            QstGenAsFile(vd, reportInfo, null);
        }

        /// <summary>
        /// A null kanton selects every entry. Otherwise the value must equal a CantonID exactly,
        /// case included, which is why the facade upper-cases user input before calling.
        /// </summary>
        private void QstGenAsFile(ViewgenDocument vd, ReportInfo reportInfo, String kanton)
        {
            System.Collections.Generic.List<KantonFilterInfo> kantone = null;
            try
            {
                kantone = QstUtils.GetKantone(vd);
            }
            catch (javax.xml.transform.TransformerException ex)
            {
                PrintException(ex);
            }

            // A transformer failure while reading the entries is printed and leaves kantone null,
            // so nothing is generated and no exception reaches the caller.
            if (kantone == null)
            {
                return;
            }

            foreach (KantonFilterInfo kantonFilterInfo in kantone)
            {
                // Each entry gets a fresh argument list and its own filtered copy of the whole
                // source document.
                XsltArgumentList argumentList = new XsltArgumentList();

                argumentList.AddParam("institutionIDRef", String.Empty, kantonFilterInfo.InstitutionIDRef);
                argumentList.AddParam("insuranceID", String.Empty, kantonFilterInfo.InsuranceID);
                argumentList.AddParam("domain", String.Empty, kantonFilterInfo.Domain);
                argumentList.AddParam("denominationFilterEnabled", String.Empty, "0");

                try
                {
                    // Filtering runs before the canton check, so entries that do not match the
                    // canton are still transformed.
                    ViewgenDocument vdFiltered = new ViewgenDocument(Filter(argumentList, vd.GetXmlReader(), BasePath() + ".reports.qst.FilterQstInstID.xsl"), vd.GetFilename());
                    // The suffix drops the first character of institutionIDRef and appends the
                    // canton. With institutionIDRef I1 and CantonID BE the suffix is 1_BE, so
                    // report.pdf becomes report_1_BE.pdf. An empty institutionIDRef makes
                    // Substring throw ArgumentOutOfRangeException, which neither catch below
                    // handles.
                    ReportInfo reportInfoCopy = QstUtils.GetReportInfoKanton(reportInfo, kantonFilterInfo.InstitutionIDRef.Substring(1)
                     + "_" + kantonFilterInfo.InsuranceID);

                    if (kanton == null)
                    {
                        base.GenerateAsFile(vdFiltered, reportInfoCopy);
                    }
                    else if (kanton.Equals(kantonFilterInfo.InsuranceID))
                    {
                        base.GenerateAsFile(vdFiltered, reportInfoCopy);
                    }
                }
                catch (System.Configuration.ConfigurationException ex)
                {
                    // Printed per entry, so one failing canton does not stop the remaining ones.
                    PrintException(ex);
                }
                catch (javax.xml.transform.TransformerException ex)
                {
                    PrintException(ex);
                }
            }
        }

        /// <summary>
        /// Returns the transform result as an in-memory stream rewound to its start, or null when a
        /// transformer error is caught and reported.
        /// </summary>
        private Stream Filter(XsltArgumentList parameters, XmlReader source, String stylesheet)
        {
            try
            {
                XPathDocument document = new XPathDocument(source);
                XslCompiledTransform xsl = new XslCompiledTransform();

                // The stylesheet is read from an embedded resource. TrustedXslt enables script
                // blocks and the document() function, and the XmlUrlResolver resolves imports and
                // includes.
                xsl.Load(new XmlTextReader(resolver.GetManifestResourceStream(stylesheet)), XsltSettings.TrustedXslt, new XmlUrlResolver());

                MemoryStream output = new MemoryStream();
                xsl.Transform(document, parameters, output);
                // Rewound so a reader built on this stream starts from the first byte.
                output.Position = 0;

                return (output);
            }
            catch (javax.xml.transform.TransformerFactoryConfigurationError ex)
            {
                ex.printStackTrace();
            }
            catch (javax.xml.transform.TransformerException ex)
            {
                PrintException(ex);
            }

            return (null);
        }
        
        private String suppressCRLF(String xmlStr)
        {
            String result = "";
            byte[] ba = new byte[xmlStr.Length * 2];

            Buffer.BlockCopy(xmlStr.ToCharArray(), 0, ba, 0, ba.Length);

            foreach (byte b in ba)
            {
                switch (b)
                {
                    case 10:
                    // fall through
                    case 13:
                        continue;
                    default:
                        if (b > 0)
                        {
                            result += ((char)b).ToString();
                        }
                        break;
                }
            }

            return (result);
        }

        private Stream suppressCRLF(Stream inStream)
        {
            inStream.Position = 0;

            MemoryStream memStream = new MemoryStream();

            int i = 0;
            int b = 0;
            bool inText = false;
            
            while (i <= inStream.Length)
            {
                try
                {
                    b = inStream.ReadByte();

                    if (b == 60) // '<'
                    {
                        inText = false;
                    }

                    if (!inText)
                    {
                        switch (b)
                        {
                            case 10: // <LF>
                                // fall through
                            case 13: // <CR>
                                break;

                            default:
                                if (b > 0)
                                {
                                    memStream.WriteByte(Convert.ToByte(b));
                                }

                                break;
                        }
                        if (b == 62) // '>'
                        {
                            inText = true;
                        }
                    }
                    i++;
                }
                catch (Exception ex)
                {
                    logger.WriteLine(ex.Message + " i=" + i.ToString() + " b=" + b.ToString());
                }
            }

            memStream.Position = 0;
            return (memStream);
        }

        /// <summary>
        /// Public entry point for the facade's canton option; kanton is compared exactly, so its
        /// case must match the CantonID text.
        /// </summary>
        public void GenerateAsFile(ViewgenDocument vd, ReportInfo reportInfo, String kanton)
        {
            QstGenAsFile(vd, reportInfo, kanton);
        }
    }
}
