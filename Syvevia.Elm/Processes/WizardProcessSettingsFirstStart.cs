/*
 * Walks a new user through three settings pages in order: personalisation, storage folders and
 * internet connection. Each page has its own nested loop, so Back on one page returns to the page
 * before it, and ExitAction ends every loop. The settings are saved and the first-start flag
 * cleared only after the user confirms on the connection step. The action that led to the save is
 * returned to the caller; otherwise the final action is returned.
 */
using System.Diagnostics;
using Syvevia.Elm.Pages;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Properties;

namespace Syvevia.Elm.Processes
{
    public static class WizardProcessSettingsFirstStart
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1800:DoNotCastUnnecessarily")]
        public static WizardPageAction DoProcess(IWizardContainer container)
        {
            logger.Debug("Entry DoProcess");
            const string title = "Einstellungen ...";
            WizardPageAction action = null;

            // The pages are created once and reused, so values entered on a page are still there
            // when the user navigates back to it.
            using (PageSettingsFolders nextPageFolders = new PageSettingsFolders())
            {
                using (PageSettingsPersonalisation nextPagePersonalisation = new PageSettingsPersonalisation())
                {
                    using (PageSettingsInternetConnection nextPageConnection = new PageSettingsInternetConnection())
                    {
                        using (PageMessageBoxQuestion messageBoxQuestion = new PageMessageBoxQuestion())
                        {
                            do
                            {
                                nextPagePersonalisation.Title = title + " (Personalisierung)";
                                action = nextPagePersonalisation.ShowWizardPage(container);
                                // A result other than Next on the first page breaks out of all
                                // loops and is returned.
                                if (action is NextAction)
                                {
                                    do
                                    {
                                        nextPageFolders.Title = title + " (Speicherorte festlegen)";
                                        action = nextPageFolders.ShowWizardPage(container);
                                        if (action is NextAction)
                                        {
                                            do
                                            {
                                                nextPageConnection.Title = title + " (Internet Verbindung)";
                                                action = nextPageConnection.ShowWizardPage(container);
                                                if (action is PingAction)
                                                {
                                                    // After the connection test the loop shows the
                                                    // connection page again.
                                                    WizardProcessSettingsPing.DoProcess(container);
                                                }
                                                else if (action is NextAction ||
                                                         action is SettingsAdvancedAction)
                                                {
                                                    messageBoxQuestion.Message = "Möchten Sie die Einstellungen speichern?";
                                                    messageBoxQuestion.Title = title + " (Angaben speichern)"; 
                                                    // Both Next and the advanced-settings choice ask for
                                                    // confirmation first; the question page's result is
                                                    // kept separate so the original action can be
                                                    // returned.
                                                    WizardPageAction messageAction = messageBoxQuestion.ShowWizardPage(container);
                                                    if (messageAction is NextAction)
                                                    {
                                                        Settings.Default.FirstStart = false;
                                                        Settings.Default.Save();
                                                        // Returning Next or SettingsAdvancedAction lets the
                                                        // caller see whether the user asked for advanced
                                                        // settings.
                                                        return action;
                                                    }
                                                }
                                                else if (action is BackAction)
                                                {
                                                    // Back leaves the connection loop, and the folders
                                                    // loop shows the folders page again because the
                                                    // action is not ExitAction.
                                                    break;
                                                }
                                            }
                                            while (!(action is ExitAction));
                                        }
                                        else
                                        {
                                            // Any result other than Next from the folders page
                                            // returns to the personalisation loop, which shows
                                            // that page again unless the result was ExitAction.
                                            break;
                                        }
                                    }
                                    while (!(action is ExitAction));
                                }
                                else
                                {
                                    break;
                                }
                            }
                            while (!(action is ExitAction));
                        }
                    }
                }
            }

            // This point is reached only without a save, carrying ExitAction or the result that
            // left the personalisation page.
            return action;
        }
    }
}
