/*
 * Runs the wizard's start screen loop. It first decides whether the first-start process must run,
 * then takes an XML file from the command line, if given, and opens it in place of the first
 * start-screen showing. Each start-screen choice is sent to its own process, and the loop ends
 * only when the start page returns an ExitAction.
 */
using System.IO;
using Syvevia.Elm.Properties;
using Syvevia.Elm.Pages;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.BusinessLogic;

namespace Syvevia.Elm.Processes
{
    internal static class WizardProcessMain
    {
        private static readonly log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public static void DoProcess(IWizardContainer container, string[] commandLineParameters)
        {
            logger.Debug("Starting Main Process...");

            WizardPageAction action = null;

            string xmlFile = null;

            // first start, reset settings
            if (!Directory.Exists(Settings.Default.ArchiveFolder) || !Directory.Exists(Settings.Default.ReportFolder))
            {
                Settings.Default.FirstStart = true;
            }


            // The flag is set either by the stored settings or by the folder check above, so a
            // deleted archive or report folder sends the user through the first-start process
            // again.
            if (Settings.Default.FirstStart)
            {
                WizardProcessFirstStart.DoProcess(container);
            }

            xmlFile = CommandLineProvider.GetXmlFromCommandLine(commandLineParameters);


            do
            {
                using (PageMain nextPage = new PageMain())
                {
                    // The start page is skipped only while xmlFile holds a name, which can happen
                    // on the first pass alone.
                    if (string.IsNullOrEmpty(xmlFile))
                        action = nextPage.ShowWizardPage(container);
                    else
                    {
                        WizardProcessXmlPage.DoProcess(container, xmlFile);
                        // Clearing the name makes every later pass show the start page; action
                        // stays null for this pass, matches no branch below and does not end the
                        // loop.
                        xmlFile = null;
                    }

                    // Each process runs to completion and the loop then shows the start page
                    // again, ignoring what the process returned.
                    if (action is LoadXmlAction)
                        WizardProcessXmlPage.DoProcess(container, null);
                    else if (action is CheckFeedbackAction)
                        WizardProcessFeedback.DoProcess(container, null);
                    else if (action is ShowArchiveAction)
                        WizardProcessArchive.DoProcess(container);
                    else if (action is SettingsAdvancedAction)
                        WizardProcessSettingsAdvanced.DoProcess(container);
                    else if (action is ShowHelpAction)
                        WizardProcessHelp.DoProcess();
                    else if (action is ShowReportsAction)
                        WizardProcessShowReports.DoProcess();
                }
            }
            while (!(action is ExitAction));
        }
    }
}
