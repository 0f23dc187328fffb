/*
 * Helpers for tax-at-source reports. One reads each TaxAtSource institution under the company's
 * Institutions node into a filter record; the other derives a per-canton output PDF path from a
 * report's settings. Callers pair them, building one output name per returned record.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Brirelio.Elm.Viewgen.Shared;
using System.IO;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Qst
{
    public class QstUtils
    {
        /// <summary>
        /// Clones the settings and replaces only the output name. For an output of /out/report.xml
        /// and a suffix of 1_BE, the copy writes to /out/report_1_BE.pdf, always with a .pdf
        /// extension and a forward slash separator.
        /// </summary>
        public static ReportInfo GetReportInfoKanton(ReportInfo reportInfo, string insuranceID)
        {
            ReportInfo result = reportInfo.Clone();

            result.OutputFilename = new FileInfo(reportInfo.OutputFilename).Directory.FullName + '/' +
             Path.GetFileNameWithoutExtension(reportInfo.OutputFilename) + "_" + insuranceID + ".pdf";

            return result;
        }

        public static List<KantonFilterInfo> GetKantone(ViewgenDocument vd)
        {
            try
            {
                List<KantonFilterInfo> result = new List<KantonFilterInfo>();
                System.Collections.ArrayList taxAtSources;
                XmlNode ktNode;

                XmlNode institutionsNode = Utils.GetNodeByNodeName(vd.GetCompany(), "Institutions");
                taxAtSources = Utils.GetChildNodesByName(institutionsNode, "TaxAtSource");

                // One record per TaxAtSource node, in document order; when there are no such nodes
                // the list is empty.
                for (int i = 0; i < taxAtSources.Count; i++)
                {
                    KantonFilterInfo kfi = new KantonFilterInfo();
                    kfi.Domain = "TaxAtSource";
                    ktNode = Utils.GetNodeByNodeName((XmlNode)taxAtSources[i], "CantonID");
                    kfi.InsuranceID = ktNode.InnerText;
                    kfi.InstitutionIDRef = ((XmlNode)taxAtSources[i]).Attributes.GetNamedItem("institutionID").Value;

                    result.Add(kfi);
                }

                return result;
            }
            catch (Exception ex)
            {
                // Any exception raised while reading, such as from a missing institutionID
                // attribute, surfaces as a TransformerException that carries only the original
                // message.
                throw (new javax.xml.transform.TransformerException(ex.Message));
            }
        }
    }
}
