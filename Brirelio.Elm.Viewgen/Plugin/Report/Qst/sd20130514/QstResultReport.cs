/*
 * Result report for the sd40 schema. It turns on the warnings table when any person carries a
 * Warning element or a tax-at-source salary awaiting a correction from the company.
 */
using System;
using System.Xml;
using Brirelio.Elm.Viewgen.Shared;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst.sd20130514
{
    public class QstResultReport : basis.QstResultReport
    {
        public override Version GetSupportedVersion()
        {
            return Shared.Version.NS20130514;
        }

        protected override bool HasMessagesWarnings(ViewgenDocument vd)
        {
            // Persons are found through the document's own SelectNodes; the nested queries below
            // use its namespace manager, which must map the sd40 prefix.
            XmlNodeList personNodes = vd.SelectNodes(".//sd40:Person");
            XmlNamespaceManager namespaceManager = vd.GetXmlNamespaceManager();

            foreach (XmlNode personNode in personNodes)
            {
                // A Warning anywhere under the person, at any depth, is enough, and the first hit
                // ends the search.
                XmlNode warningNode = personNode.SelectSingleNode(".//sd40:Warning", namespaceManager);

                if (warningNode != null)
                {
                    return (true);
                }
                else
                {
                    XmlNodeList taxAtSourceSalaryNodes = personNode.SelectNodes(".//sd40:TaxAtSourceSalaries/sd40:TaxAtSourceSalary", namespaceManager);

                    if (taxAtSourceSalaryNodes != null)
                    {
                        foreach (XmlNode taxAtSourceSalaryNode in taxAtSourceSalaryNodes)
                        {
                            // Otherwise any salary whose Correction holds
                            // AwaitCorrectionFromCompany counts; with no persons the result is
                            // false.
                            if (taxAtSourceSalaryNode.SelectSingleNode(".//sd40:Correction/sd40:AwaitCorrectionFromCompany", namespaceManager) != null)
                            {
                                return (true);
                            }
                        }
                    }
                }
            }

            return (false);
        }
    }
}
