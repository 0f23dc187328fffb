/*
 * Runs the status-feedback step of the wizard as a loop that repeats until the user goes back or
 * the container closes. Each pass shows a wait page while it settles which archived transmission
 * to query: the one passed in, the result a background check left on the container, or the newest
 * entry not yet fully confirmed. It then fetches and stores the institution states for that entry
 * and hands display to WizardProcessFeedbackDisplay, or shows a retry or "nothing available"
 * message. The wait delegate reassigns the archiveEntry parameter, so a chosen entry carries into
 * later passes.
 */
using System;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Pages;
using log4net;
using System.Reflection;
using System.Linq;
using Syvevia.Elm.BusinessLogic;
using System.Threading;
using System.Xml.Serialization;

namespace Syvevia.Elm.Processes
{
    static class WizardProcessFeedback
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        public static void DoProcess(IWizardContainer container, ArchiveEntry archiveEntry)
        {
            logger.Debug("Starting XML Get Status Process...");
            WizardPageAction result = null;

            // The as cast yields null for a container without this interface; the value is read
            // only when archiveEntry is null.
            IBackgroundStatusFeedback backgroundStatusFeedback = container as IBackgroundStatusFeedback;
            // Each pass creates fresh message and fault pages, so buttons disabled on them in one
            // pass do not carry into the next.
            do
            {
                using (PageMessageBoxNextOnly pageMessageBoxOnly = new PageMessageBoxNextOnly())
                {
                    using (PageFault pageFault = new PageFault())
                    {
                        try
                        {
                            // Stays null unless the background result or the transmitter supplies
                            // states; null after the wait means the institutions have not answered
                            // yet.
                            InstitutionStates institutionStates = null;
                            using (PageWait pageWait = new PageWait())
                            {
								pageWait.Title = "Lohndatenübermittlung";
								pageWait.ShowWait(container,
                                                  () => {
                                                      pageWait.UpdateProgress(-1, "Bitte warten Sie während die Statusabfrage durchgeführt wird...");
                                                      if (archiveEntry == null)
                                                      {
                                                          // Polls every 10 ms until the background check
                                                          // finishes, so its result is complete before it is
                                                          // read.
                                                          while (backgroundStatusFeedback.IsCheckInProgress)
                                                          {
                                                              Thread.Sleep(10);
                                                          }
                                                          if (backgroundStatusFeedback.AvailableFeedback != null)
                                                          {
                                                              // Feedback without an entry is neither taken nor
                                                              // cleared; archiveEntry stays null, which leads to
                                                              // the "no new feedback" page.
                                                              if (backgroundStatusFeedback.AvailableFeedback.ArchiveEntry != null)
                                                              {
                                                                  archiveEntry = backgroundStatusFeedback.AvailableFeedback.ArchiveEntry;
                                                                  institutionStates = backgroundStatusFeedback.AvailableFeedback.Response;
                                                                  // Clearing the shared feedback consumes it so the
                                                                  // same response is not handled twice; this happens
                                                                  // before the fault check, so a faulty response is
                                                                  // consumed as well.
                                                                  backgroundStatusFeedback.AvailableFeedback = null;
                                                                  if (institutionStates.Fault != null)
                                                                  {
                                                                      // The fault travels on the exception so the catch
                                                                      // block below can show it on the fault page.
                                                                      throw new ElmException("Bei der Statusabfrage ist ein Fehler aufgetreten.")
                                                                      {
                                                                          Fault = institutionStates.Fault
                                                                      };
                                                                  }
                                                              }
                                                          }
                                                          else
                                                          {
                                                              // Without background feedback, picks the most
                                                              // recently transmitted entry that is not fully
                                                              // confirmed: of an unconfirmed entry A and a later
                                                              // confirmed entry B, A is chosen; if every entry is
                                                              // confirmed, archiveEntry stays null.
                                                              archiveEntry = ArchiveProvider.ReadAllArchiveEntries()
                                                                  .OrderByDescending(x => x.TransmissionDate)
                                                                  .FirstOrDefault(x => !x.FullyConfirmed);
                                                          }
                                                      }
                                                      // Queries only when no states came with the
                                                      // background result, so that response is not
                                                      // requested a second time.
                                                      if (archiveEntry != null && institutionStates == null)
                                                      {
                                                          container.UpdateXmlInfo(archiveEntry);
                                                          // The progress callback forwards 100 / x * y to the
                                                          // wait page.
                                                          institutionStates = Transmitter.GetStatusAndResultFromDeclareSalaryOrSynchronizeContract(archiveEntry,
                                                                                                                                                  (x, y) =>
                                                                  pageWait.UpdateProgress(100 / x * y,
                                                                                          "Bitte warten Sie während die Statusabfrage durchgeführt wird..."));
                                                          // A null answer leaves the archive unchanged and
                                                          // leads to the "still being processed" page.
                                                          if (institutionStates != null)
                                                          {
                                                              ArchiveProvider.SaveNewInstitutionStates(archiveEntry, institutionStates);
                                                          }
                                                      }
                                                  });

                            }
                            if (archiveEntry != null)
                            {
                                container.UpdateXmlInfo(archiveEntry);
                                if (institutionStates != null)
                                {
                                    // The display step's action drives the loop test below: Back
                                    // leaves the loop, Exit ends it.
                                    result = WizardProcessFeedbackDisplay.DoProcess(container, archiveEntry);
                                }
                                else
                                {
                                    // Institution not ready
                                    pageMessageBoxOnly.BackEnabled = true;
                                    // Next acts as a retry: the loop runs again and, with
                                    // archiveEntry now set, queries that entry directly instead of
                                    // waiting on the background check.
                                    pageMessageBoxOnly.NextText = "Erneut Überprüfen";
                                    pageMessageBoxOnly.NextBitmapFile = "dummy";
                                    pageMessageBoxOnly.Message = "Die aktuelle Übermittlung wird noch verarbeitet, die Rückmeldungen stehen noch aus.";
                                    result = pageMessageBoxOnly.ShowWizardPage(container);
                                    if (result is BackAction)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                pageMessageBoxOnly.BackEnabled = true;
                                pageMessageBoxOnly.Message = "Es sind keine neuen Rückmeldungen verfügbar.";
                                result = pageMessageBoxOnly.ShowWizardPage(container);
                                if (result is NextAction)
                                {
                                    // In a do-while, continue jumps to the loop test; a NextAction
                                    // is not an ExitAction, so another lookup pass starts.
                                    continue;
                                }
                            }
                        }
                        catch (ElmException exc)
                        {
                            // Both pages below disable Next, so leaving them with Back ends the
                            // loop at the check further down.
                            logger.Error(exc.Message, exc);
                            container.UpdateXmlInfo(archiveEntry);
                            if (exc.Fault != null)
                            {
                                // bad request, display fault, enable back button
                                pageFault.Message = exc.Message;
                                pageFault.FaultInformation = exc.Fault;
                                pageFault.NextEnabled = false;
                                pageFault.BackEnabled = true;
                                result = pageFault.ShowWizardPage(container);
                            }
                            else
                            {
                                // other, disable next button, enable back button
                                pageMessageBoxOnly.NextEnabled = false;
                                pageMessageBoxOnly.BackEnabled = true;
                                pageMessageBoxOnly.Message = exc.Message + Environment.NewLine + exc.InnerException.Message;
                                result = pageMessageBoxOnly.ShowWizardPage(container);
                            }
                        }
                    }
                }
                // Back from any page returns to the caller; an ExitAction ends the loop through
                // its condition instead.
                if (result is BackAction)
                {
                    break;
                }
            } while (!(result is ExitAction));
            // Clears the XML info panel that the passes above kept updated.
            container.ClearXmlInfo();
        }
    }
}
