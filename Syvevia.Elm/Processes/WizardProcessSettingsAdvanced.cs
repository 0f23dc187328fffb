/*
 * Runs the advanced settings menu as a loop: each pass shows a new chooser page and dispatches its
 * action to the first-start, Brirelio or ping processes, to an endpoint editing loop, or to a
 * reset confirmation. Settings.Default is the shared state: the endpoint page edits it in memory,
 * and only a confirmed answer calls Save, while leaving unconfirmed calls Reload. Next from the
 * chooser returns to the caller at once, Exit or any unhandled action ends the loop, and a
 * confirmed reset restarts the application.
 */
using System;
using System.Globalization;
using System.Diagnostics;
using Syvevia.Elm.Pages;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Properties;

namespace Syvevia.Elm.Processes
{
    /// <summary>
    /// Advanced settings menu: rerun first start, change the endpoint, edit Brirelio settings, or
    /// reset everything.
    /// </summary>
    public static class WizardProcessSettingsAdvanced
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1800:DoNotCastUnnecessarily")]
        public static WizardPageAction DoProcess(IWizardContainer container)
        {
            logger.Debug("Entry DoProcess");
            WizardPageAction action = null;

            using (PageSettingsAdvancedBrirelio nextPageAdvanced = new PageSettingsAdvancedBrirelio())
            {
                // One question page serves both the endpoint and the reset confirmations; Title
                // and Message are set before each showing, so text from one question never shows
                // in the other.
                using (PageMessageBoxQuestion messageBoxQuestion = new PageMessageBoxQuestion())
                {
                    // The loop also ends when Exit comes back from the endpoint loop or the reset
                    // question, because action is reassigned there before this condition is
                    // checked.
                    do
                    {
                        // A new chooser is created on every pass and disposed at the end of it.
                        using (PageSettingsChooser nextPageSettings = new PageSettingsChooser())
                        {
                            action = nextPageSettings.ShowWizardPage(container);
                            if (action is SettingsFirstStartAction)
                            {
                                // The action returned by the first-start wizard is ignored; the
                                // menu is shown again.
                                WizardProcessSettingsFirstStart.DoProcess(container);
                            }
                            else if (action is EndpointAction)
                            {
                                using (PageSettingsEndpoint nextPageEndpoint = new PageSettingsEndpoint())
                                {
                                    // The endpoint page stays open across passes, so after a ping
                                    // or a declined question it is shown again with the in-memory
                                    // edits still in place.
                                    do
                                    {
                                        nextPageEndpoint.Title = "Endpunkt ändern";

                                        action = nextPageEndpoint.ShowWizardPage(container);
                                        if (action is PingAction)
                                        {
                                            // No Reload here, so the edited endpoint is kept while
                                            // the page comes back.
                                            WizardProcessSettingsPing.DoProcess(container);
                                        }
                                        else if (action is NextAction)
                                        {
                                            // EndpointType is read from the settings the endpoint
                                            // page has just changed, but not yet saved.
                                            messageBoxQuestion.Title = "Endpunkt ändern";
                                            messageBoxQuestion.Message = string.Format(CultureInfo.CurrentCulture,
                                                                                       "Möchten Sie den Endpunkt wirklich auf {0} ändern?",
                                                                                       Settings.Default.EndpointType);
                                            action = messageBoxQuestion.ShowWizardPage(container);
                                            // The break leaves action as NextAction, so the outer
                                            // loop continues and the chooser is shown again.
                                            if (action is NextAction)
                                            {
                                                Settings.Default.Save();
                                                break;
                                            }
                                            else if (action is ExitAction)
                                            {
                                                // Leaving on the question drops the unconfirmed
                                                // endpoint change as well.
                                                Settings.Default.Reload();
                                            }
                                        }
                                        else
                                        {
                                            // Any other action drops unsaved endpoint changes by
                                            // reloading the stored settings.
                                            Settings.Default.Reload();
                                            // If the page returned Exit, this break and the outer
                                            // loop condition together end the whole menu.
                                            break;
                                        }
                                    }
                                    while (!(action is ExitAction));
                                }
                            }
                            else if (action is AdvancedBrirelioAction)
                            {
                                // As with first start, the returned action is ignored and the
                                // chooser comes back.
                                WizardProcessSettingsAdvancedBrirelio.DoProcess(container);
                            }
                            else if (action is ResetAction)
                            {
                                messageBoxQuestion.Title = "Alle Einstellungen zurücksetzen";
                                messageBoxQuestion.Message = "Möchten Sie wirklich alle Einstellungen zurücksetzen?" +
                                                             Environment.NewLine + "Diese Aktion kann nicht Rückgängig gemacht werden!";
                                // An answer other than Next reaches the loop condition unchanged:
                                // Exit ends the menu, and any other answer shows the chooser again
                                // with the settings untouched.
                                action = messageBoxQuestion.ShowWizardPage(container);

                                if (action is NextAction)
                                {
                                    // Reset alone only changes the values in memory; Save writes
                                    // the defaults, then the application starts a new copy of
                                    // itself and closes this one so everything starts from default
                                    // settings.
                                    Settings.Default.Reset();
                                    Settings.Default.Save();
                                    // The new copy is started from the entry assembly's file path
                                    // before this one exits.
                                    Process.Start(System.Reflection.Assembly.GetEntryAssembly().Location);
                                    System.Windows.Forms.Application.Exit();
                                    // ExitAction is returned so the caller also stops instead of
                                    // showing further pages.
                                    return new ExitAction();
                                }
                            }
                            else if (action is NextAction)
                            {
                                // Next from the chooser skips the loop condition and goes straight
                                // back to the caller.
                                return action;
                            }
                            else
                            {
                                // Any action not handled above, such as Back, leaves the menu and
                                // is returned below.
                                break;
                            }
                        }
                    }
                    while (!(action is ExitAction));
                }
            }

            // action is now either ExitAction or the unhandled chooser action that caused the
            // break.
            return action;
        }
    }
}
