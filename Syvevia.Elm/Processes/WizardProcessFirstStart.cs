/*
 * Runs the first-start wizard. A welcome page leads, on Next, to a wait page that copies the
 * archive and report folders from DefaultSettingsProvider and tries to fill the user's name, phone
 * and mail from Active Directory. The first-start settings sub-wizard follows. If that sub-wizard
 * leaves the FirstStart setting false, a completion page appears, the advanced settings wizard may
 * follow, and the loop ends. Otherwise the welcome page returns, until an ExitAction comes back or
 * the welcome page is left by anything other than Next.
 */
#region Using

using System;
using System.Reflection;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Pages;
using log4net;

#endregion

namespace Syvevia.Elm.Processes
{
    public static class WizardProcessFirstStart
    {
        #region Logging

        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Methods

        public static void DoProcess(IWizardContainer container)
        {
            logger.Debug("Entry DoProcess");

            // Holds the last action returned by a page or sub-wizard; the loop condition tests it
            // for ExitAction.
            WizardPageAction currentWizardPageAction = null;

            do
            {
                // Both pages are created and disposed anew on every pass of the loop.
                using (PageMessageBoxNextOnly pageMessage = new PageMessageBoxNextOnly())
                {
                    using (PageWait pageWait = new PageWait())
                    {
                        pageMessage.Title = "Willkommen";
                        pageMessage.Message = "Bevor Sie beginnen können, müssen Sie ein paar Einstellungen vornehmen...";

                        // Any action other than NextAction on the welcome page ends the wizard
                        // through the break in the else branch.
                        currentWizardPageAction = pageMessage.ShowWizardPage(container);

                        if (currentWizardPageAction is NextAction)
                        {
                            pageWait.ShowWait(container, () =>
                            {
                                Properties.Settings.Default.ArchiveFolder = DefaultSettingsProvider.ArchiveFolder;

                                Properties.Settings.Default.ReportFolder = DefaultSettingsProvider.ReportFolder;

                                PersonalInfo personalInfo = null;

                                pageWait.UpdateProgress(-1, "Active Directory abfragen...");

                                // A failed lookup is only logged. The user fields then keep the
                                // values the settings already had, and the wizard goes on.
                                try
                                {
                                    personalInfo = ActiveDirectoryProvider.GetUserInformationFromActiveDirectory(
                                        Environment.UserDomainName, Environment.UserName);
                                }
                                catch (ElmException e)
                                {
                                    logger.Error("Unable to get active directory information.", e);
                                }

                                if (personalInfo != null)
                                {
                                    Properties.Settings.Default.UserName = personalInfo.Name;
                                    Properties.Settings.Default.UserPhone = personalInfo.Phone;
                                    Properties.Settings.Default.UserMail = personalInfo.Mail;
                                }
                            });

                            // This return value replaces the welcome page's action, so an
                            // ExitAction from the sub-wizard ends the do loop while FirstStart is
                            // still true.
                            currentWizardPageAction = WizardProcessSettingsFirstStart.DoProcess(container);

                            // FirstStart turning false is taken as a finished configuration. While
                            // it stays true, the welcome page is shown again.
                            if (!Properties.Settings.Default.FirstStart)
                            {
                                pageMessage.Title = "Konfiguration abgeschlossen";
                                pageMessage.Message = "Herzlichen Glückwunsch, Sie haben die Konfiguration erfolgreich abgeschlossen!";
                                pageMessage.NextText = "Start";
                                pageMessage.NextBitmapFile = "ELM2.ico";

                                pageMessage.ShowWizardPage(container);

                                // The action tested here is the sub-wizard's; the completion
                                // page's own result is not kept.
                                if (currentWizardPageAction is SettingsAdvancedAction)
                                {
                                    WizardProcessSettingsAdvanced.DoProcess(container);
                                }

                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            } while (!(currentWizardPageAction is ExitAction));
        }

        #endregion
    }
}
