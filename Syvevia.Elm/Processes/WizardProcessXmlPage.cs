/*
 * Drives the XML file step of the wizard: a loop shows the file-selection page, or on its first
 * pass loads a file given on the command line, and reacts to the action returned. Loading copies
 * the file into a new working directory, parses it and stores it on the page as its transmission
 * handler. Other actions start the transmission-prepare or report steps, or send the loaded file
 * through the provider. The page object lives for the whole loop, so the loaded document stays
 * available across passes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using Syvevia.Elm.Pages;
using Syvevia.Elm.UserControls;
using log4net;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities.Actions;

namespace Syvevia.Elm.Processes
{
    static class WizardProcessXmlPage
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        public static void DoProcess(IWizardContainer container, string xmlFileName)
        {
            WizardPageAction result = null;
            using (PageSelectXmlFile pageSelectXmlFile = new PageSelectXmlFile())
            {
                do
                {
                    // A command-line file is used once: clearing it makes later passes show the
                    // page, and a LoadXmlAction is created so the load branch runs.
                    if (!string.IsNullOrEmpty(xmlFileName))
                    {
                        logger.InfoFormat("File '{0}' forwarded as command parameter", xmlFileName);
                        pageSelectXmlFile.XmlFileName = xmlFileName;
                        xmlFileName = null;
                        result = new LoadXmlAction();
                    }
                    else
                    {
                        result = pageSelectXmlFile.ShowWizardPage(container);
                    }

                    if (result is ProcessXmlAction)
                    {
                        result = WizardProcessXmlTransmissionPrepare.DoProcess(container, pageSelectXmlFile.TransmissionHandler);
                        if (result is StartScreenAction)
                        {
                            // Returns at once and so skips ClearXmlInfo below, whereas the report
                            // branch breaks and still reaches it.
                            return; // back to start screen
                        }
                    }
                    else if (result is GenerateReportsAction)
                    {
                        result = WizardProcessReport.DoProcess(container, pageSelectXmlFile.TransmissionHandler);
                        if (result is StartScreenAction)
                        {
                            break; // back to start screen
                        }
                    }
                    else if (result is LoadXmlAction)
                    {
                        string workingDirectory = ArchiveProvider.CreateWorkingDirectory();
                        string newXmlFileName = Path.Combine(workingDirectory, "ELM.xml");
                        // Later steps work on the copy named ELM.xml, not on the selected file.
                        File.Copy(pageSelectXmlFile.XmlFileName, newXmlFileName);
                        TransmissionDocument xmlDocument = new TransmissionDocument();
                        if (!xmlDocument.LoadXmlFile(newXmlFileName))
                        {
                            container.ShowAttentionMessage(xmlDocument.ErrorDescription);
                        }
                        else
                        {
                            //Validate ELM version
                            if (xmlDocument.SalaryStandardVersion != "4")
                            {
                                container.ShowAttentionMessage("Achtung! Es können nur ELM Version 4 Dateien übermittelt werden!");
                            }
                        }

                        // The document becomes the handler even when loading failed or the version
                        // is not 4; both cases only show an attention message.
                        pageSelectXmlFile.TransmissionHandler = xmlDocument;
                        container.UpdateXmlInfo(pageSelectXmlFile.TransmissionHandler);
                    }
                    else if (result is XmlPrettierAction)
                    {
                        DIASProvider.SendXmlToDIAS(pageSelectXmlFile.TransmissionHandler.XmlFileName);
                    }
                    else
                    {
                        // Any other action, including Back or the ExitAction of a closed
                        // container, leaves the loop.
                        break;
                    }
                } while (!(result is ExitAction));
                container.ClearXmlInfo();
            }
        }
    }
}
