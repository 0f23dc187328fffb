/*
 * Shows the advanced interoperability settings page in a loop. On each Next, the page's
 * InteroperabilityParameter goes to Transmitter.CheckInteroperability behind a wait page. The
 * result message is then shown and the settings page returns. An ElmException is logged and shown
 * as a failure message carrying its inner exception's text. Any action other than Next leaves the
 * loop.
 */
#region Using

using System;
using System.Reflection;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Pages;
using log4net;

#endregion

namespace Syvevia.Elm.Processes
{
    internal class WizardProcessSettingsAdvancedBrirelio
    {
        #region Logging

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Methods

        public static void DoProcess(IWizardContainer container)
        {
            logger.Debug("Entry DoProcess");

            WizardPageAction currentWizardPageAction = null;

            // The message page and settings page live for the whole loop, so the same settings
            // page instance is shown again after each check.
            using (PageMessageBoxNextOnly pageMessage = new PageMessageBoxNextOnly())
            {
                using (PageSettingsAdvancedBrirelio pageSettingsAdvancedBrirelio = new PageSettingsAdvancedBrirelio())
                {
                    do
                    {
                        currentWizardPageAction = pageSettingsAdvancedBrirelio.ShowWizardPage(container);

                        if (currentWizardPageAction is NextAction)
                        {
                            try
                            {
                                InteroperabilityParameter parameter = pageSettingsAdvancedBrirelio.InteroperabilityParameter;
                                // Assigned inside the ShowWait callback, which captures it, and
                                // read after the wait page has been disposed.
                                InteroperabilityResult result = null;

                                using (PageWait pageWait = new PageWait())
                                {
                                    pageWait.Title = "Interoperabilitätsprüfung";

                                    pageWait.ShowWait(container, () =>
                                    {
                                        pageWait.UpdateProgress(-1, "Interoperabilitätsprüfung durchführen...");

                                        result = BusinessLogic.Transmitter.CheckInteroperability(parameter);
                                    });
                                }

                                pageMessage.Title = "Interoperabilitätsprüfung durchgeführt";
                                pageMessage.Message = result.Message;

                                pageMessage.ShowWizardPage(container);
                            }
                            catch (ElmException error)
                            {
                                logger.Error("Die Interoperabilitätsprüfung ist fehlgeschlagen.", error);

                                pageMessage.Message = "Die Interoperabilitätsprüfung ist fehlgeschlagen." + Environment.NewLine + error.InnerException.Message;

                                pageMessage.ShowWizardPage(container);
                            }
                        }
                        else
                        {
                            // Leaving the settings page with anything other than NextAction ends
                            // the process.
                            break;
                        }

                    } while (!(currentWizardPageAction is ExitAction));
                }
            }
        }

        #endregion
    }
}
