/*
 * Lets the user browse archived submissions and act on a chosen entry. DoProcess loads every
 * archive entry once behind a wait page, then loops on the entry-selection page; each chosen entry
 * is pushed into the container's XML info and, if it has something to act on, an inner loop offers
 * the archive-actions page. From there it can generate reports, check feedback, show the stored
 * status or mark the entry as fully confirmed. Both loops stop on an ExitAction, and the action a
 * nested process returns decides whether control stays on the actions page, goes back to the list
 * or leaves the method.
 */
using System;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Pages;

namespace Syvevia.Elm.Processes
{
    internal class WizardProcessArchive
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The method tests the same action variable against many action types with `is`, which
        /// this code-analysis rule would otherwise flag.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1800:DoNotCastUnnecessarily")]
        public static void DoProcess(IWizardContainer container)
        {
            logger.Debug("Entry DoProcess");
            WizardPageAction action = null;
            ArchiveEntry[] archiveList = null;

            // The lambda fills archiveList, which the list page below reads; the wait page is
            // disposed before that page is shown.
            using (PageWait pageWait = new PageWait())
            {
                pageWait.ShowWait(container, () =>
                {
                    pageWait.UpdateProgress(-1, "Lade Archiv...");
                    archiveList = ArchiveProvider.ReadAllArchiveEntries();
                });
            }

            using (PageSelectArchiveEntry nextPage = new PageSelectArchiveEntry())
            {
                nextPage.Archive = archiveList;
                do
                {
                    // The XML info is cleared before each showing of the list, so the container
                    // shows no entry's details while the user picks.
                    container.ClearXmlInfo();
                    action = nextPage.ShowWizardPage(container);
                    if (action is NextAction)
                    {
                        var selectedArchive = nextPage.SelectedArchive;
                        // The chosen entry's details stay in the container while the actions page
                        // and the nested processes run.
                        container.UpdateXmlInfo(selectedArchive);


                        // Only online submissions or entries with report data have something to
                        // act on; anything else gets the attention message below and goes back to
                        // the list.
                        if (selectedArchive.SubmissionMode == SubmissionMode.Online || selectedArchive.ElmXml.PossibleReports.Count > 0)
                        {
                            // The inner loop re-shows the actions page after each feedback or
                            // status action; only the break statements below or an ExitAction
                            // return control to the entry list.
                            do
                            {
                                using (PageSelectArchiveAction selectActionPage = new PageSelectArchiveAction())
                                {
                                    using (PageMessageBoxQuestion messageBoxQuestion = new PageMessageBoxQuestion())
                                    {
                                        selectActionPage.ArchiveEntry = selectedArchive;

                                        action = selectActionPage.ShowWizardPage(container);

                                        // The report process's result replaces the action, so the
                                        // chain below handles it: it returns ExitAction,
                                        // StartScreenAction or whatever stopped report selection,
                                        // and any of these that is not a listed action falls into
                                        // the final else and leaves this loop.
                                        if (action is GenerateReportsAction)
                                        {
                                            action = WizardProcessReport.DoProcess(container, selectedArchive.ElmXml);
                                        }

                                        // If the user does not confirm, the action is whatever the
                                        // question page returned, no other branch runs, and the
                                        // actions page is shown again unless that action is
                                        // ExitAction.
                                        if (action is SuppressFeedbackAction)
                                        {
                                            messageBoxQuestion.Message = "Sind Sie sicher?";
                                            action = messageBoxQuestion.ShowWizardPage(container);
                                            if (action is NextAction)
                                            {
                                                // The flag is written to the archive and the
                                                // container info is refreshed, so the list and panel
                                                // reflect the confirmed state.
                                                selectedArchive.FullyConfirmed = true;
                                                ArchiveProvider.SaveArchiveEntry(selectedArchive);
                                                container.UpdateXmlInfo(selectedArchive);
                                                // Leaving with NextAction keeps the outer loop
                                                // running, so the user returns to the entry list.
                                                break;
                                            }
                                        }
                                        else if (action is CheckFeedbackAction)
                                        {
                                            WizardProcessFeedback.DoProcess(container, selectedArchive);
                                        }
                                        else if (action is DisplayFeedbackStatusAction)
                                        {
                                            // Status data is read from the institution file only
                                            // the first time and cached on the entry, so later
                                            // requests for the same entry skip the read.
                                            if (selectedArchive.LatestInstitutionStates == null &&
                                                !string.IsNullOrEmpty(selectedArchive.LatestInstitutionFile))
                                            {
                                                selectedArchive.LatestInstitutionStates =
                                                    ArchiveProvider.ReadInstitutionStates(selectedArchive.LatestInstitutionFile);
                                            }

                                            if (selectedArchive.LatestInstitutionStates == null)
                                            {
                                                container.ShowAttentionMessage("Dieses Archiv enthält keine Statusdaten.");
                                            }
                                            else
                                            {
                                                // A stored fault is shown with only Back enabled, so
                                                // the user can only return to the actions page.
                                                if (selectedArchive.LatestInstitutionStates.Fault != null)
                                                {
                                                    using (PageFault pageFault = new PageFault())
                                                    {
                                                        pageFault.Message = "Bei der Statusabfrage ist ein Fehler aufgetreten.";
                                                        pageFault.FaultInformation = selectedArchive.LatestInstitutionStates.Fault;
                                                        pageFault.NextEnabled = false;
                                                        pageFault.BackEnabled = true;
                                                        pageFault.ShowWizardPage(container);
                                                    }
                                                }
                                                else
                                                {
                                                    WizardProcessFeedbackDisplay.DoProcess(container, selectedArchive);
                                                }
                                            }

                                        }
                                        else if (action is ShowArchiveAction)
                                        {
                                        }
                                        else if (action is BackAction)
                                        {
                                            // Back returns to the entry list; the outer loop
                                            // continues because the action is not ExitAction.
                                            break;
                                        }
                                        else
                                        {
                                            // Any other action, including ExitAction or
                                            // StartScreenAction from the report process, leaves
                                            // this loop; the outer condition then ends the method
                                            // only on ExitAction.
                                            break;
                                        }
                                    }
                                }
                            } while (!(action is ExitAction));
                        }
                        else
                        {
                            // The action is still NextAction here, so after the message the outer
                            // loop shows the entry list again.
                            container.ShowAttentionMessage("Für das ausgewählte Archiv kann keine Aktion durchgeführt werden." + Environment.NewLine +
                                                            "Das Archiv enthält keine Berichtsdaten und wurde nicht online übermittelt.");
                        }
                    }
                    else
                    {
                        // Any result other than Next on the entry list ends the archive process.
                        break;
                    }
                }
                while (!(action is ExitAction));
            }
        }
    }
}
