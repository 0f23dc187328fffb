/*
 * Result report for the sd50 schema, running the same warning check as the sd40 version with sd50
 * names. It sets the warnings switch when a person has a Warning or a salary awaiting a company
 * correction. Its rendering override throws, so GenerateAsPdf fails after the check has run.
 */
using System;
using System.Collections;
using System.Xml;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20200220
{
    public class QstResultReport : basis.QstResultReport
    {
        public override Version GetSupportedVersion()
        {
            return Shared.Version.NS20200220;
        }

        protected override bool HasMessagesWarnings(ViewgenDocument vd)
        {
            // The namespace manager must map the sd50 prefix for the nested queries.
            XmlNodeList personNodes = vd.SelectNodes(".//sd50:Person");
            XmlNamespaceManager namespaceManager = vd.GetXmlNamespaceManager();

            foreach (XmlNode personNode in personNodes)
            {
                // Any Warning under the person returns true at once.
                XmlNode warningNode = personNode.SelectSingleNode(".//sd50:Warning", namespaceManager);

                if (warningNode != null)
                {
                    return (true);
                }
                else
                {
                    XmlNodeList taxAtSourceSalaryNodes = personNode.SelectNodes(".//sd50:TaxAtSourceSalaries/sd50:TaxAtSourceSalary", namespaceManager);

                    if (taxAtSourceSalaryNodes != null)
                    {
                        foreach (XmlNode taxAtSourceSalaryNode in taxAtSourceSalaryNodes)
                        {
                            // A salary with Correction/AwaitCorrectionFromCompany also counts;
                            // otherwise the result is false, including when there is no Person.
                            if (taxAtSourceSalaryNode.SelectSingleNode(".//sd50:Correction/sd50:AwaitCorrectionFromCompany", namespaceManager) != null)
                            {
                                return (true);
                            }
                        }
                    }
                }
            }

            return (false);
        }

        protected override void XmlDocumentToPDF(ViewgenDocument vd, SortedList argumentList, java.io.ByteArrayOutputStream outputStream)
        {
            // Throws whatever the argument list or stream hold, so nothing is written to
            // outputStream.
            throw (new ikvm.@internal.NotYetImplementedError("Generation is blocked for ELM v5.0!"));
        }
    }
}
