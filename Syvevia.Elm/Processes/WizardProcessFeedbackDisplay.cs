/*
 * Runs the feedback step of the wizard with two reused pages: a list of the archive entry's
 * institution states and a detail page for the selected state. An outer loop shows the list and an
 * inner loop shows the detail until the container closes or Back is pressed on the list. Next on
 * the detail either sends that institution's result XML to DIAS, or marks a NotSupported state
 * that is not yet completed as manually completed and saves the states. Both cases go back to the
 * list; for any other state, Next leaves the process.
 */
using System.Windows.Forms;
using System.Reflection;
using Syvevia.Elm.Pages;
using Syvevia.Elm.UserControls;
using Syvevia.Elm.Entities;
using Syvevia.Elm.BusinessLogic;
using log4net;
using Syvevia.Elm.Entities.Actions;

namespace Syvevia.Elm.Processes
{
    static class WizardProcessFeedbackDisplay
    {
        #region Fields

        /// <summary>
        /// The logger is keyed by the declaring type, so entries are grouped under this class.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
        public static WizardPageAction DoProcess(IWizardContainer container, ArchiveEntry archiveEntry)
        {
            logger.Debug("Starting XML Get Status Process...");
            WizardPageAction result = null;
            // Both pages are built once and shown many times; the using blocks dispose them on
            // every exit path, including the early return.
            using (PageFeedback page = new PageFeedback())

            {
                using (PageFeedbackDetail pageFeedbackDetail = new PageFeedbackDetail())
                {
                    do
                    {
                        // Reassigned on each pass so states changed in the detail loop are shown.
                        page.InstitutionStates = archiveEntry.LatestInstitutionStates.States;
                        // Blocks until the user acts. It yields ExitAction once the container
                        // reports the page closed, and that ends both loops.
                        result = page.ShowWizardPage(container);
                        // NextAction without a selection just shows the list again.
                        if (result is NextAction)
                        {
                            if (page.SelectedInstitution != null)
                            {
                                // The inner loop and the outer loop test the same result, so an
                                // ExitAction from the detail page ends both.
                                do
                                {
                                    pageFeedbackDetail.InstitutionState = page.SelectedInstitution;
                                    result = pageFeedbackDetail.ShowWizardPage(container);
                                    if (result is NextAction)
                                    {
                                        // After sending or marking, the break returns to the list
                                        // instead of leaving the process.
                                        if (page.SelectedInstitution.ProcessInDIAS)
                                        {
                                            // send feedback to DIAS
                                            DIASProvider.SendXmlToDIAS(page.SelectedInstitution.ResultXml);
                                            break;
                                        }
                                        else if (page.SelectedInstitution.InstitutionStatus == InstitutionStatusValue.NotSupported
                                            && !page.SelectedInstitution.ManualCompletion)
                                        {
                                            // indicate completion, save
                                            page.SelectedInstitution.ManualCompletion = true;
                                            // The flag is set on the selected state before saving
                                            // LatestInstitutionStates, the object the list was
                                            // filled from.
                                            ArchiveProvider.SaveNewInstitutionStates(archiveEntry, archiveEntry.LatestInstitutionStates);
                                            break;
                                        }
                                        else
                                        {
                                            // Next on a state that needs neither step ends the
                                            // whole process with NextAction.
                                            return result;
                                        }
                                    }
                                    else if (result is BackAction)
                                    {
                                        // Back on the detail page returns to the list, not to the
                                        // caller.
                                        break;
                                    }
                                } while (!(result is ExitAction));
                            }
                        }
                        else if (result is BackAction)
                        {
                            // Back on the list is the only way out of the outer loop other than
                            // ExitAction.
                            break;
                        }
                    } while (!(result is ExitAction));
                }
            }
            // Here the result is BackAction or ExitAction. Breaks from the inner loop leave
            // NextAction, which keeps the outer loop running.
            return result;
        }
    }
}
