/*
 * Writes PDF417 barcode images for the tax entries of salary declaration persons, plus an XML
 * index of the files written. The range overload resets the shared index string, calls the
 * per-person overload for each 1-based index, then closes the root element and saves
 * BarcodeImageInfos.xml. For each person, MakeAllBcd runs MakeBcd once per tax element name. For
 * each matching node, MakeBcd runs the person XML through Xslt, compresses the result, splits it
 * into chunks of at most MAX_BCD_LENGTH bytes and draws each chunk as one image. The index string
 * and sdNamespace are fields that earlier calls set and later calls read, so the order of calls
 * matters.
 */
using System;
using System.Collections;
using System.Drawing.Imaging;
using System.IO;
using System.Security;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Xsl;
using Brirelio.Elm.Viewgen.Plugin.Barcode.basis;
using Brirelio.Elm.Viewgen.Shared;


namespace Brirelio.Elm.Viewgen.Plugin.Barcode.sd20200220
{
    public class BarcodeGenerator : Brirelio.Elm.Viewgen.Plugin.Barcode.basis.BarcodeGenerator
    {
        /// <summary>
        /// Largest compressed payload, in bytes, that one barcode image carries; longer payloads
        /// are cut by SplitBarcodeData into chunks of this size.
        /// </summary>
        protected const int MAX_BCD_LENGTH = 1000;

        public override string Stylesheet => "Xsl.sd20200220.reports.tax.TaxAccountingBcdTrans.xsl";

        /// <summary>
        /// Accumulates the index across calls; only the range overload resets it and writes it to
        /// disk, so entries from direct calls to the per-person overload stay in it until the next
        /// range call.
        /// </summary>
        protected string barcodeImageInfos = "";

        public override void GenerateBarcodeFiles(ViewgenDocument vd, int personIndexStart, int personIndexEnd, string outputDirectory, string filePrefix,
            ImageFormat imageFormat, bool verbose)
        {
            // The index is built by string concatenation; values placed in attributes or text
            // (person data, file names) are escaped where they are added.
            barcodeImageInfos = "<BarcodeImageInfos>";
            // Both bounds are inclusive and 1-based, so 1 and 3 handle the first three persons of
            // the document.
            for (int i = personIndexStart; i <= personIndexEnd; i++)
            {
                GenerateBarcodeFiles(vd, i, outputDirectory, filePrefix, imageFormat, verbose);
            }
            barcodeImageInfos += "</BarcodeImageInfos>";
            // The index file name is fixed, so each range call overwrites the index written by the
            // previous one.
            File.WriteAllText(Path.Combine(outputDirectory, "BarcodeImageInfos.xml"), barcodeImageInfos);
        }

        public override void GenerateBarcodeFiles(ViewgenDocument vd,
                                         int personIndex, 
                                         string outputDirectory, 
                                         string filePrefix, 
                                         ImageFormat imageFormat,  
                                         bool verbose)
        {
            // An empty directory means the current working directory; the file paths are built
            // with Path.Combine, which leaves such a name relative.
            if (!String.IsNullOrEmpty(outputDirectory))
            {
                Directory.CreateDirectory(outputDirectory);
            }  

            // MakeBcd and CreateFileNameNode read sdNamespace, so it is set here for the
            // document's version before any barcode is built.
            sdNamespace = VersionUtils.GetSalaryDeclarationNS(vd.GetVersion);
            XmlNodeList persons = vd.GetPersons();
            if (persons.Count == 0)
            {
                return;
            }

            // personIndex is 1-based; the XmlNodeList indexer returns null past the end, and the
            // next check turns that into a silent return.
            XmlElement person = (XmlElement)persons[personIndex - 1];
            if (person == null)
            {
                return;
            }

            MakeAllBcd(person, personIndex, verbose, vd, outputDirectory, filePrefix, imageFormat);
        }

        protected virtual void MakeAllBcd(XmlElement person, 
                                  int personIndex,
                                  bool verbose,
                                  ViewgenDocument vd, 
                                  string outputDir, 
                                  string filePrefix, 
                                  ImageFormat imageFormat)
        {
            // Each tax element name gets its own MakeBcd pass, so a person with both kinds gets
            // separate images and separate index entries for each kind.
            MakeBcd(person, personIndex, verbose, vd, TAXSALARY_FULL, outputDir, filePrefix, imageFormat);
            MakeBcd(person, personIndex, verbose, vd, TAXANNUITY, outputDir, filePrefix, imageFormat);
        }

        protected virtual void MakeBcd(XmlElement person,
                               int personIndex,
                               bool verbose,
                               ViewgenDocument vd,
                               string style,
                               string outputDir,
                               string filePrefix,
                               ImageFormat imageFormat)
        {
            // Tax nodes are matched by local name in sdNamespace anywhere below the person; with
            // no match, nothing is written for this style.
            XmlNodeList taxNodes = person.GetElementsByTagName(style, sdNamespace);
            string personBase = GetPersonBase(person, personIndex);

            int taxNodeCounter = 0;
            foreach (XmlNode taxNode in taxNodes)
            {
                // taxIndex numbers the nodes from 1 within each style and appears in the index
                // name, the file name and the XSLT parameters.
                int taxIndex = taxNodeCounter + 1;
                // The name attribute uses personBase as it is, while the file name below passes it
                // through ToFileNamePart, so the two differ wherever personBase holds characters
                // that file names do not allow.
                barcodeImageInfos += "<BarcodeImageInfo name=\"" + SecurityElement.Escape(personBase + style + taxIndex.ToString()) + "\">";
                string fileName;
                // Example: prefix "sd", personBase "X1" and taxIndex 2 give "sd_X1" + style + "2";
                // "_b01." or a later part suffix and the image format name are added below.
                string filebase = filePrefix + "_" + ToFileNamePart(personBase) + style + taxIndex.ToString();

                try
                {
                    var xslt_arg = GetXsltArgumentList(vd, taxNode, style, taxIndex, verbose);

                    // The whole person element, not just taxNode, is the transform input; the
                    // stylesheet learns which node to render only from the tax index and barcode
                    // type parameters.
                    XmlReader reader = new System.Xml.XmlTextReader(new StringReader(person.OuterXml));

                    byte[] compressedData;
                    using (var mtrans = new MemoryStream())
                    {
                        Xslt.Transform(reader, xslt_arg, mtrans);
                        mtrans.Flush();
                        compressedData = Compress(mtrans.ToArray(), 3);
                    }
                    // An empty result writes no image and leaves this entry with no children.
                    if (compressedData == null || compressedData.Length == 0)
                    {
                        // This continue skips the lines after the try, so the entry is closed and
                        // the counter advanced here.
                        taxNodeCounter++;
                        barcodeImageInfos += "</BarcodeImageInfo>";
                        continue;
                    }

                    // One BarcodeID is shared by all images of this tax node, so every part
                    // carries the same ID that the index records.
                    BarcodeID barcodeID = new BarcodeID();

                    // A payload that fits in one image still produces two files: part 1 of 2
                    // holding the data and part 2 of 2 built from an empty array, and the index
                    // lists both names under <Anzahl>1</Anzahl>.
                    if (compressedData.Length <= MAX_BCD_LENGTH)
                    {
                        fileName = filebase + "_b01." + imageFormat.ToString();
                        using (var image = CreateBarcodeImage(compressedData, 1, 1, barcodeID))
                        {
                            image.Save(Path.Combine(outputDir, fileName));
                        }
                        barcodeImageInfos += "<Anzahl>1</Anzahl>";
                        barcodeImageInfos += "<BarcodeID>" + barcodeID.ToString() + "</BarcodeID>";
                        barcodeImageInfos += "<BarcodeFileNames><Filename id=\"1\">" + SecurityElement.Escape(fileName) + "</Filename>";
                        fileName = filebase + "_b02." + imageFormat.ToString();
                        using (var image = CreateBarcodeImage(new byte[0], 2, 2, barcodeID))
                        {
                            image.Save(Path.Combine(outputDir, fileName));
                        }
                        barcodeImageInfos += "<Filename id=\"2\">" + SecurityElement.Escape(fileName) + "</Filename></BarcodeFileNames>";
                    }
                    else
                    {
                        // Example: 2500 bytes give chunks of 1000, 1000 and 500 bytes, drawn as
                        // parts 1 to 3 of 3.
                        ArrayList splitCompressedData = SplitBarcodeData(compressedData);

                        int z = 1;

                        barcodeImageInfos += "<Anzahl>" + splitCompressedData.Count.ToString() + "</Anzahl>";
                        barcodeImageInfos += "<BarcodeID>" + barcodeID.ToString() + "</BarcodeID>";
                        barcodeImageInfos += "<BarcodeFileNames>";

                        for (int i = 0; i < splitCompressedData.Count; i++)
                        {
                            byte[] compressedSplitData = (byte[])splitCompressedData[i];
                            // Part numbers are padded to two digits: part 7 becomes "_b07" and
                            // part 12 "_b12"; numbers of 100 and above stay unpadded.
                            if (z < 10)
                            {
                                fileName = filebase + "_b0" + z.ToString() + "." + imageFormat.ToString();
                            }
                            else
                            {
                                fileName = filebase + "_b" + z.ToString() + "." + imageFormat.ToString();
                            }
                            using (var image = CreateBarcodeImage(compressedSplitData, z, splitCompressedData.Count, barcodeID))
                            {
                                image.Save(Path.Combine(outputDir, fileName));
                            }

                            barcodeImageInfos += "<Filename id=\"" + z.ToString() + "\">" + SecurityElement.Escape(fileName) + "</Filename>";
                            z++;
                        }
                        barcodeImageInfos += "</BarcodeFileNames>";
                    }


                }
                catch (Exception e)
                {
                    // The node is skipped, and the host's console hears why.
                    Console.Error.WriteLine("No barcode for " + personBase + style + taxIndex.ToString() + ": " + e.Message);
                }
                // After a success or a caught failure the entry is closed here; a failure part-way
                // leaves any children already appended inside the entry.
                taxNodeCounter++;
                barcodeImageInfos += "</BarcodeImageInfo>";
            }
        }

        /// <summary>
        /// Builds the stylesheet parameters for one tax node: fixed identity values and the tax
        /// index, then address and contact fields. These come from the node's own Contact element,
        /// which is only looked for when style is TAXSALARY_FULL, or otherwise from the company
        /// description and the declaration's general contact person.
        /// </summary>
        protected virtual XsltArgumentList GetXsltArgumentList(ViewgenDocument vd, XmlNode taxNode, string style, int taxIndex, bool verbose)
        {
            XsltArgumentList xslt_arg = new XsltArgumentList();

            xslt_arg.AddParam(TAXINDEX, String.Empty, taxIndex);
            xslt_arg.AddParam(BARCODETYPE, String.Empty, style);
            xslt_arg.AddParam(SYSV, String.Empty, SYSV_VALUE);
            xslt_arg.AddParam(SID, String.Empty, SID_VALUE);
            xslt_arg.AddParam(VERBOSE, String.Empty, verbose.ToString());
            
            XmlNode contact = null;
            XmlElement company = vd.GetCompany();
            string salaryDeclarationNs = VersionUtils.GetSalaryDeclarationNS(vd.GetVersion);
            // The first CompanyDescription in the salary declaration namespace supplies the
            // fallback address and, in both branches, the UID.
            XmlElement companyDescriptionNode = (XmlElement)company.GetElementsByTagName("CompanyDescription", salaryDeclarationNs)[0];

            if (TAXSALARY_FULL.Equals(style))
            {
                contact = Utils.GetNodeByNodeName(taxNode, "Contact");
            }
            if (contact != null)
            {
                xslt_arg.AddParam(HRRC, String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "HR-RC-Name")));
                xslt_arg.AddParam(ZIP, String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "ZIP-Code")));
                xslt_arg.AddParam("CLCompany", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "ComplementaryLine")));
                xslt_arg.AddParam("ContactPerson", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "Person")));
                xslt_arg.AddParam("ContactStreet", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "Street")));
                xslt_arg.AddParam("ContactPostbox", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "Postbox")));
                xslt_arg.AddParam("ContactLocalitiy", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "Localitiy")));
                xslt_arg.AddParam("ContactCity", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "City")));
                xslt_arg.AddParam("ContactCountry", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "Country")));
                xslt_arg.AddParam("ContactPhone", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contact, "PhoneNumber")));
            }
            else
            {
                xslt_arg.AddParam(HRRC, String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "HR-RC-Name")));
                xslt_arg.AddParam(ZIP, String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "ZIP-Code")));
                xslt_arg.AddParam("CLCompany", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "ComplementaryLine")));

                XmlNode contactPerson = Utils.GetNodeByNodeName(vd.GetElementsByTagName("GeneralSalaryDeclarationDescription", salaryDeclarationNs)[0], "ContactPerson");
                // Without a ContactPerson these two parameters are not added at all, so the
                // stylesheet receives no value for them from this list.
                if (contactPerson != null)
                {
                    xslt_arg.AddParam("ContactPerson", string.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contactPerson, "Name")));
                    xslt_arg.AddParam("ContactPhone", string.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(contactPerson, "PhoneNumber")));
                 }
                xslt_arg.AddParam("ContactStreet", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "Street")));
                xslt_arg.AddParam("ContactPostbox", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "Postbox")));
                xslt_arg.AddParam("ContactLocalitiy", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "Localitiy")));
                xslt_arg.AddParam("ContactCity", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "City")));
                xslt_arg.AddParam("ContactCountry", String.Empty, Utils.getTextContentOfNode(Utils.GetNodeByNodeName(companyDescriptionNode, "Country")));
            }
            // The UID is added in both branches and is an empty string when GetUidBfs cannot read
            // one.
            xslt_arg.AddParam(UID,string.Empty,GetUidBfs(companyDescriptionNode));
            return xslt_arg;
        }

        /// <summary>
        /// Returns the UID child's text, or an empty string when anything in the lookup or the
        /// InnerText access throws.
        /// </summary>
        protected string GetUidBfs(XmlNode companyDescriptionNode)
        {
            try
            {
                return Utils.GetNodeByNodeName(companyDescriptionNode, "UID").InnerText;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds the per-person key used in index names and file names by joining, with no
        /// separators, the SV-AS-Number (empty if absent), Lastname, Firstname, the 1-based person
        /// index, Sex and DateOfBirth; the index keeps persons with equal particulars apart.
        /// </summary>
        protected string GetPersonBase(XmlElement person, int index)
        {
            XmlNode particulars = Utils.GetChildNodeByName(person, "Particulars");
            XmlNode socialInsuranceIdentification = Utils.GetChildNodeByName(particulars, "Social-InsuranceIdentification");

            string svasnr = "";
            XmlNode sn = Utils.GetChildNodeByName(socialInsuranceIdentification, "SV-AS-Number");
            if(sn != null)
            {
                svasnr = sn.InnerText;
            }
            return svasnr + Utils.GetChildNodeByName(particulars, "Lastname").InnerText + Utils.GetChildNodeByName(particulars, "Firstname").InnerText + 
                   index.ToString() + Utils.GetChildNodeByName(particulars, "Sex").InnerText + Utils.GetChildNodeByName(particulars, "DateOfBirth").InnerText;           
        }


        /// <summary>
        /// Replaces each character listed by Path.GetInvalidFileNameChars with an underscore and
        /// keeps the length; "a/b" becomes "a_b" on every platform, since '/' is in that list
        /// everywhere.
        /// </summary>
        private static string ToFileNamePart(string value)
        {
            char[] invalid = Path.GetInvalidFileNameChars();
            char[] chars = value.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                {
                    chars[i] = '_';
                }
            }
            return new string(chars);
        }

        /// <summary>
        /// Builds a detached BarcodeFileNames element in sdNamespace with one Filename child per
        /// name, whose id attributes count from 1 in list order.
        /// </summary>
        protected XmlNode CreateFileNameNode(ArrayList filenames)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode rootNode = doc.CreateNode(XmlNodeType.Element, "BarcodeFileNames", sdNamespace);
            int index = 1;
            foreach (string filename in filenames)
            {
                XmlElement element = doc.CreateElement("Filename");
                XmlAttribute attribute = doc.CreateAttribute("id");
                attribute.Value = index.ToString();
                element.Attributes.Append(attribute);
                element.AppendChild(doc.CreateTextNode(filename));
                rootNode.AppendChild(element);
                index++;
            }
            return rootNode;
        }

        /// <summary>
        /// Cuts the payload into consecutive chunks of MAX_BCD_LENGTH bytes; the last chunk is
        /// sized to the remainder, so no chunk carries padding.
        /// </summary>
        protected ArrayList SplitBarcodeData(byte[] compressedData)
        {

            ArrayList splitCompressedData = new ArrayList();

            int maxIndex = MAX_BCD_LENGTH;
            int splitIndex = 0;
            byte[] newCompressedData = new byte[maxIndex];

            for (int i = 0; i < compressedData.Length; i++)
            {
                // A full chunk is stored only when the next byte arrives, so the final chunk is
                // added after the loop, and a payload that is an exact multiple of the chunk size
                // gets no empty trailing chunk.
                if (splitIndex == maxIndex)
                {
                    splitCompressedData.Add(newCompressedData);
                    splitIndex = 0;
                    // Example with 2500 bytes: at i = 1000, 1500 > 1000 holds and a full chunk is
                    // allocated; at i = 2000, 500 > 2000 fails and the last chunk gets 2500 - 2000
                    // = 500 bytes.
                    if (compressedData.Length - maxIndex > i)
                    {
                        newCompressedData = new byte[maxIndex];
                    }
                    else
                    {
                        newCompressedData = new byte[compressedData.Length - (i)];
                    }
                }

                newCompressedData[splitIndex] = compressedData[i];
                splitIndex++;
            }
            splitCompressedData.Add(newCompressedData);
            return splitCompressedData;
        }

        /// <summary>
        /// Draws one PDF417 symbol: BarcodeSymbolV3 wraps the chunk with its part number, part
        /// count and ID, and the resulting text is encoded in forced binary mode with 15 fixed code
        /// columns and error level 2.
        /// </summary>
        protected static System.Drawing.Image CreateBarcodeImage(byte[] binaryData, int zaehler, int anzahl, BarcodeID barcodeId)
        {
            iTextSharp.text.pdf.BarcodePdf417 pf = new iTextSharp.text.pdf.BarcodePdf417();
            pf.Options = iTextSharp.text.pdf.BarcodePdf417.PDF417_FORCE_BINARY | iTextSharp.text.pdf.BarcodePdf417.PDF417_USE_ERROR_LEVEL | iTextSharp.text.pdf.BarcodePdf417.PDF417_FIXED_COLUMNS;
            pf.LenCodewords = 924;
            pf.AspectRatio = 1.2f;
            pf.CodeColumns = 15;
            pf.YHeight = 3f;
            pf.ErrorLevel = 2;

            BarcodeSymbolV3 bcs = new BarcodeSymbolV3(binaryData, zaehler, anzahl, barcodeId);

            pf.Text = bcs.Data;

            System.Drawing.Bitmap bitmap = CreateDrawingImage(pf, System.Drawing.Color.Black, System.Drawing.Color.White);
            // A bitmap taller than BARCODE_MAX_HEIGHT is replaced by a scaled copy of the same
            // width, and the using disposes the original; otherwise the original itself is
            // returned, and the callers' using blocks dispose it.
            if (bitmap.Height > BARCODE_MAX_HEIGHT)
            {
                using (bitmap)
                {
                    return ScaleImage(bitmap, BARCODE_MAX_HEIGHT, bitmap.Width);
                }
            }
            else
                return bitmap;
        }
    }
}
