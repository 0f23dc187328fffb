/*
 * Collects the transmission options and addressees for a document, then runs the transmission. The
 * options page loops until it returns something other than a send action or an ExitAction. A send
 * either picks an earlier offline archive entry to replace, which fixes the declaration ID and
 * each addressee's distributor handling, or goes through the addressee page. A successful
 * transmission returns StartScreenAction; an ElmException is shown and the options page comes
 * back; every other exit returns ProcessXmlAction.
 */
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Properties;
using Syvevia.Elm.Pages;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using System;
using System.Web;

namespace Syvevia.Elm.Processes
{
    public static class WizardProcessXmlTransmissionPrepare
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1800:DoNotCastUnnecessarily")]
        public static WizardPageAction DoProcess(IWizardContainer container, TransmissionDocument xml)
        {
            logger.Debug("Starting XML Transmisson Process...");
            WizardPageAction action = null;


            // All four pages are created once and reused on each pass of the loop.
            using (PageSelectAddressee selectPage = new PageSelectAddressee(xml))
            using (PageMessageBoxNextOnly boxNext = new PageMessageBoxNextOnly())
            using (PageFault faultPage = new PageFault())
            using (PageTransmissionOptions options = new PageTransmissionOptions(xml))
            {
                do
                {
                    action = options.ShowWizardPage(container);

                    // Only a SendXmlAction goes on; any other result of the options page leaves
                    // the loop.
                    if (action is SendXmlAction sendAction)
                    {
                        string declarationId = null;//If this is null a new declarationID is created
                        if (sendAction.SendAsReplacemessage)
                        {
                            ArchiveEntry[] archiveList = null;
                            using (PageWait pageWait = new PageWait())
                            {
                                pageWait.ShowWait(container, () =>
                                {
                                    pageWait.UpdateProgress(-1, "Lade Archiv...");
                                    archiveList = ArchiveProvider.ReadAllArchiveEntries();
                                });
                            }

                            using (PageSelectArchiveEntry selectDeclarationIdPage = new PageSelectArchiveEntry())
                            {
                                // Replacement candidates are offline entries of the same
                                // declaration type whose addressees match the current document's,
                                // as tested by HasIdenticalAddressees.
                                selectDeclarationIdPage.Archive = archiveList.Where(x => x.SubmissionMode == SubmissionMode.Offline
                                                                                    && x.DeclarationType == xml.DeclarationType
                                                                                    && HasIdenticalAddressees(x.ElmXml.Addresses.ToArray(), xml.Addresses.ToArray()))
                                                                                    .ToArray();

                                action = selectDeclarationIdPage.ShowWizardPage(container);

                                if (action is NextAction)
                                {
                                    // The replacement reuses the chosen entry's declaration ID and
                                    // copies its ProcessByDistributor setting onto each current
                                    // addressee.
                                    declarationId = selectDeclarationIdPage.SelectedArchive.DeclarationId;
                                    foreach (var addressee in xml.Addresses)
                                    {
                                        // Single requires exactly one archived addressee matching
                                        // each current addressee and throws
                                        // InvalidOperationException otherwise.
                                        addressee.ProcessByDistributor = selectDeclarationIdPage.SelectedArchive.ElmXml.Addresses.Single(x => x.IsSameAddressee(addressee)).ProcessByDistributor;                         
                                    }
                                    xml.ChangeAddressees();
                                }
                                else
                                {
                                    // In a do-while, continue jumps to the loop condition: the
                                    // options page is shown again unless this page returned
                                    // ExitAction.
                                    continue;
                                }
                            }
                        }
                        else
                        {
                            action = selectPage.ShowWizardPage(container);
                            if (action is NextAction)
                            {
                                xml.ChangeAddressees();
                            }
                            else
                            {
                                // As above, a result other than Next returns to the options page
                                // unless it is ExitAction.
                                continue;
                            }

                        }
                        {
                            try
                            {
                                // The transmission's own result is ignored; a completed run always
                                // returns StartScreenAction.
                                action = WizardProcessXmlTransmission.DoProcess(
                                            container,
                                            sendAction.SendOffline,
                                            sendAction.SendAsTest,
                                            xml,
                                            declarationId);
                                return new StartScreenAction();
                            }
                            catch (ElmException ex)
                            {
                                logger.Error(ex.Message, ex);
                                // Errors that carry fault details get the fault page; the rest get
                                // a plain message box, and in both cases the loop shows the
                                // options page again because action is still the send action.
                                if (ex.Fault != null)
                                {
                                    faultPage.Message = ex.Message;
                                    faultPage.FaultInformation = ex.Fault;
                                    faultPage.ShowWizardPage(container);
                                }
                                else
                                {
                                    boxNext.Message = ex.Message + Environment.NewLine + ex.InnerException.Message;
                                    boxNext.ShowWizardPage(container);
                                }
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                while (!(action is ExitAction));
            }

            // Reached after any non-send result from the options page, or after ExitAction from
            // the archive or addressee page.
            return new ProcessXmlAction();
        }

        /// <summary>
        /// Determines if two lists of addressees have the same length and every addressee of the first list is contained in the second list
        /// </summary>
        public static bool HasIdenticalAddressees(Addressee[] firstList, Addressee[] secondList)
        {
            // Matching runs one way only, so duplicates can pass; for example first [A, A] and
            // second [A, B] have equal length and each A is found, so the result is true.
            if (firstList.Length == secondList.Length)
            {
                foreach (var addressee in firstList)
                {
                    if (!secondList.Any(x => x.IsSameAddressee(addressee)))
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
    }
}
