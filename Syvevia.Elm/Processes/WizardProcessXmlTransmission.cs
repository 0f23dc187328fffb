/*
 * Sends a loaded transmission document, online or encrypted for offline use, behind a wait page
 * and then reports the outcome. Offline, the user gets a save dialog for the encrypted file.
 * Online, a success page follows, then a check for recipients not processed by the distributor;
 * for those, an offline copy can be produced by calling this method again on an XML whose flags
 * are inverted. Confirming the online success page leads straight into the status-feedback step,
 * and the returned action tells the caller where to go next.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Syvevia.Elm.Pages;
using Syvevia.Elm.UserControls;
using log4net;
using System.Xml;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Properties;
using Syvevia.Elm.Entities;

namespace Syvevia.Elm.Processes
{
    public static class WizardProcessXmlTransmission
    {
        /// <summary>
        /// sendAsTest is forwarded unchanged, also to the offline resend; a null or empty
        /// substitutionDeclarationId enables the recipient check below.
        /// </summary>
        public static WizardPageAction DoProcess(IWizardContainer container, bool sendOffline, bool sendAsTest, TransmissionDocument xml, string substitutionDeclarationId)
        {
            // Set by the wait delegate and read after the wait page closes.
            ArchiveEntry archiveEntry = null;
            using (PageMessageBoxNextOnly pageMessageBoxOnly = new PageMessageBoxNextOnly())
            {
                WizardPageAction result = null;
                using (PageWait pageWait = new PageWait())
                {
                    pageWait.Title = "Lohndatenübermittlung";
                    pageWait.ShowWait(container,
                                      () =>
                                          {
                                              pageWait.UpdateProgress(-1, "Bitte warten Sie während die Lohndatenübermittlung durchgeführt wird...");
                                              archiveEntry = Transmitter.DeclareSalaryOrSynchronizeContract(xml, sendOffline, sendAsTest, substitutionDeclarationId);
                                          });
                }
                container.UpdateXmlInfo(archiveEntry);
                if (sendOffline)
                {
                    pageMessageBoxOnly.NextBitmapFile = "save.ico";
                    pageMessageBoxOnly.NextText = "Speichern";
                    pageMessageBoxOnly.Title = "Lohndatenübermittlung verschlüsselt";
                    pageMessageBoxOnly.Message = "Die Lohndatenübermittlung wurde erfolgreich verschlüsselt.";
                    // The action of this page is not used; the save dialog follows in every case.
                    pageMessageBoxOnly.ShowWizardPage(container);
                    using (SaveFileDialog saveXmlFileDialog = new SaveFileDialog())
                    {
                        saveXmlFileDialog.AddExtension = true;
                        saveXmlFileDialog.Filter = "Signiertes XML|*.xml";
                        saveXmlFileDialog.FilterIndex = 0;
                        saveXmlFileDialog.OverwritePrompt = true;
                        saveXmlFileDialog.Title = "Signiertes XML speichern..";
                        saveXmlFileDialog.CheckPathExists = true;
                        // Proposes the encrypted file's own name; on OK the copy overwrites any
                        // existing target, which the dialog has already asked about.
                        saveXmlFileDialog.FileName = Path.GetFileName(archiveEntry.ElmXmlEncrypted);
                        if (saveXmlFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            File.Copy(archiveEntry.ElmXmlEncrypted, saveXmlFileDialog.FileName, true);
                            // If the dialog is cancelled, result stays null and null is returned.
                            result = new NextAction();
                        }
                    }
                }
                else
                {
                    pageMessageBoxOnly.NextBitmapFile = "";
                    pageMessageBoxOnly.NextText = "";
                    pageMessageBoxOnly.Title = "Lohndatenübermittlung durchgeführt";
                    pageMessageBoxOnly.Message = "Die Lohndatenübermittlung wurde erfolgreich durchgeführt.";
                    result = pageMessageBoxOnly.ShowWizardPage(container);
                    if (string.IsNullOrEmpty(substitutionDeclarationId))
                    {
                        bool addToMessage = false;
                        string message = "";
                        // Builds one "- description" line per addressee whose ProcessByDistributor
                        // is false; addToMessage records whether there is any.
                        foreach (Addressee address in xml.Addresses)
                        {
                            if (!address.ProcessByDistributor)
                            {
                                message += "- " + address.ToInstitutionDescription() + Environment.NewLine;
                                if (!addToMessage)
                                {
                                    addToMessage = true;
                                }
                            }
                        }
                        if (addToMessage)
                        {
                            using (PageMessageBoxQuestion pageMessageBoxQuestion = new PageMessageBoxQuestion())
                            {
                                pageMessageBoxQuestion.Message =
                                    "Die Lohndatenübermittlungen wurden für diese Institutionen nicht automatisch verarbeitet:" +
                                    Environment.NewLine + Environment.NewLine + message + Environment.NewLine +
                                    "Möchten Sie die Lohndaten an diese Institutionen manuell übermitteln?";
                                pageMessageBoxQuestion.NextText = "Ja";
                                pageMessageBoxQuestion.BackText = "Nein";
                                WizardPageAction res = pageMessageBoxQuestion.ShowWizardPage(container);
                                if (res is NextAction)
                                {
                                    // On Yes, a copy of the sent XML with every
                                    // ProcessByDistributor flag inverted is loaded and passed
                                    // offline to this method, which shows its own save dialog; its
                                    // returned action is ignored.
                                    string xmlFileName = ProcessOfflineAfterSubmission(archiveEntry.ElmXml);
                                    TransmissionDocument xmlDocument = new TransmissionDocument();
                                    xmlDocument.LoadXmlFile(xmlFileName);
                                    DoProcess(container, true, sendAsTest, xmlDocument, null);
                                }
                            }
                        }
                    }
                    // Only Next on the success page leads to the feedback step, which gets the new
                    // archive entry and so queries that transmission directly.
                    if (result is NextAction)
                    {
                        WizardProcessFeedback.DoProcess(container, archiveEntry);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Writes the changed copy as ELM.xml in a new working directory and returns that path; the
        /// source file is only read.
        /// </summary>
        private static string ProcessOfflineAfterSubmission(TransmissionDocument originalXml)
        {
            string workingDirectory = ArchiveProvider.CreateWorkingDirectory();
            string xmlFileName = Path.Combine(workingDirectory, "ELM.xml");
            XmlDocument doc = new XmlDocument();
            // With no resolver, no external resources such as DTDs are fetched while parsing.
            doc.XmlResolver = null;
            doc.LoadXml(File.ReadAllText(originalXml.XmlFileName));
            XmlNodeList addresses = doc.GetElementsByTagName("ProcessByDistributor");
            // Each flag is flipped: "true" becomes "false" and any other text becomes "true", so
            // flags true, false, false come out as false, true, true.
            foreach (XmlNode node in addresses)
            {
                if (node.InnerText == "true")
                {
                    node.InnerText = "false";
                }
                else
                {
                    node.InnerText = "true";
                }
            }

            doc.Save(xmlFileName);
            return xmlFileName;
        }
    }
}
