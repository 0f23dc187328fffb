/*
 * Wraps an XmlDocument holding a salary declaration or salary result and answers version-dependent
 * queries on it. Every constructor turns on PreserveWhitespace before loading, and the public ones
 * keep a filename label. GetVersion detects the schema version by probing the container namespaces
 * from VersionUtils and caches it once found. The namespace manager, GetPersons, SelectNodes and
 * the count helpers all build on that version, and the XPath prefixes in GetPersons must match
 * those the manager registers.
 */
using System;
using System.IO;
using System.Xml;

namespace Brirelio.Elm.Viewgen.Shared
{
    public class ViewgenDocument : XmlDocument
    {
        /// <summary>
        /// GetVersion keeps re-detecting while this equals Version.Unknown; the field starts at the
        /// enum's default value.
        /// </summary>
        private Version lVersion;
        protected string fName;

        public string GetFilename()
        {
            return fName;
        }

        public ViewgenDocument(Stream inStream, string filename)
        {
            // Whitespace must be kept so that the signature digests checked by SignatureChecker
            // match the signed text.
            this.PreserveWhitespace = true;
            Load(inStream);
            fName = filename;
        }

        /// <summary>
        /// Here the string is the location given to Load and also the label; the two-string
        /// constructor instead takes XML text first.
        /// </summary>
        public ViewgenDocument(String filename)
        {
            this.PreserveWhitespace = true;
            Load(filename);
            fName = filename;
        }

        public ViewgenDocument(String xmlString, String filename)
        {
            this.PreserveWhitespace = true;
            LoadXml(xmlString);
            fName = filename;
        }

        public ViewgenDocument(TextReader txtReader, String filename)
        {
            this.PreserveWhitespace = true;
            Load(txtReader);
            fName = filename;
        }

        public ViewgenDocument(XmlReader xmlReader, String filename)
        {
            this.PreserveWhitespace = true;
            Load(xmlReader);
            fName = filename;
        }

        /// <summary>
        /// For subclasses that load content themselves; fName stays null until they set it.
        /// </summary>
        protected ViewgenDocument()
        {
            this.PreserveWhitespace = true;
        }

        public Version GetVersion
        {
            get
            {
                // A document with no matching element is probed again on every access, since the
                // cache only holds a found version.
                if (lVersion == Version.Unknown)
                {
                    // Members are tried in ascending value order. The first whose container
                    // namespace holds a SalaryDeclaration or SalaryResult element is taken;
                    // members without a namespace are skipped.
                    foreach (Version version in Enum.GetValues(typeof(Version)))
                    {
                        var containerNS = VersionUtils.GetSalaryDeclarationContainerNS(version);
                        if (containerNS != null && GetElementsByTagName("SalaryDeclaration", containerNS).Count > 0)
                        {
                            lVersion = version;
                            break;
                        }
                        else if (containerNS != null && GetElementsByTagName("SalaryResult", containerNS).Count > 0)
                        {
                            lVersion = version;
                            break;
                        }
                    }
                }
                return lVersion;
            }
        }

        public XmlNodeList GetPersons()
        {
            // An undetected or unmapped version makes this call throw ArgumentOutOfRangeException
            // before the switch below is reached.
            XmlNamespaceManager nsmgr = GetXmlNamespaceManager();
            var xpath = "descendant::";
            switch (GetVersion)
            {
                case Version.NS20051002:
                    xpath += "sdc22:SalaryDeclaration/sd22:Company/sd22:Staff/sd22:Person"; break;
                case Version.NS20090803:
                    xpath += "sdc30:SalaryDeclaration/sd30:Company/sd30:Staff/sd30:Person"; break;
                case Version.NS20130514:
                    xpath += "sdc40:SalaryDeclaration/sd40:Company/sd40:Staff/sd40:Person"; break;
                case Version.NS20200220:
                    xpath += "sdc50:SalaryDeclaration/sd50:Company/sd50:Staff/sd50:Person"; break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return DocumentElement.SelectNodes(xpath, nsmgr);
        }

        public XmlNamespaceManager GetXmlNamespaceManager()
        {
            // A new manager is built on each call. Its prefixes must match the XPath in GetPersons
            // and any expression passed to SelectNodes, and NS20200220 also adds c50.
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(NameTable);
            switch (GetVersion)
            {
                case Version.NS20051002:
                    nsmgr.AddNamespace("sd22", "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclaration");
                    nsmgr.AddNamespace("sdc22", "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclarationContainer");
                    break;
                case Version.NS20090803:
                    nsmgr.AddNamespace("sd30", "http://www.brirelio.ch/schema/sd/20090803/SalaryDeclaration");
                    nsmgr.AddNamespace("sdc30", "http://www.brirelio.ch/schema/sd/20090803/SalaryDeclarationContainer");
                    break;
                case Version.NS20130514:
                    nsmgr.AddNamespace("sd40", "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration");
                    nsmgr.AddNamespace("sdc40", "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationContainer");
                    break;
                case Version.NS20200220:
                    nsmgr.AddNamespace("sd50", "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclaration");
                    nsmgr.AddNamespace("sdc50", "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclarationContainer");
                    nsmgr.AddNamespace("c50", "http://www.brirelio.ch/schema/common/20200220/Common");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return nsmgr;
        }

        /// <summary>
        /// Evaluates relative to the root element with the version's prefixes; for example,
        /// 'sd50:Company' for an NS20200220 document.
        /// </summary>
        public XmlNodeList SelectNodes(String xPathExpression)
        {
            XmlNamespaceManager nsmgr = GetXmlNamespaceManager();
            return DocumentElement.SelectNodes(xPathExpression, nsmgr);
        }

        public int GetNumberOfPersons()
        {
            return GetPersons().Count;
        }

        public int GetNumberOfTaxSalaries()
        {
            // Counts both element names anywhere in the declaration namespace; for example, 3
            // TaxSalary and 1 TaxAnnuity give 4.
            return GetElementsByTagName("TaxSalary", VersionUtils.GetSalaryDeclarationNS(GetVersion)).Count +
                   GetElementsByTagName("TaxAnnuity", VersionUtils.GetSalaryDeclarationNS(GetVersion)).Count;
        }

        public XmlElement GetCompany()
        {
            // First Company in document order. The indexer yields null on an empty list, so null
            // is returned when there is none.
            return (XmlElement)GetElementsByTagName("Company", VersionUtils.GetSalaryDeclarationNS(GetVersion))[0];
        }

        public XmlReader GetXmlReader() {
            // Reads a serialized snapshot, so later edits to the document are not seen.
            return new XmlTextReader(new StringReader(this.OuterXml));
        }

        /// <summary>
        /// Returns the zero-based index of the first node whose qualified Name equals elName, or -1
        /// when none matches or the list is null; for example, children a, b, c and 'b' give 1.
        /// </summary>
        public int GetChildNumber(XmlNodeList childNodes, string elName)
        {
            if (childNodes != null)
            {
                for (var i = 0; i < childNodes.Count; i++)
                {
                    var childNode = childNodes.Item(i);
                    if (childNode != null && elName.Equals(childNode.Name))
                        return i;
                }
            }
            return -1;
        }
    }
}
