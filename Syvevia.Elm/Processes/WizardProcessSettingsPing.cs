/*
 * Runs a connection check inside a wizard: a wait page stays up while Transmitter.Ping runs, and
 * then a next-only message box shows the ping result's message. If an ElmException is thrown, the
 * message box shows a failure text instead. Both pages are disposed when the method returns.
 */
using Syvevia.Elm.Entities;
using Syvevia.Elm.Pages;
using log4net;
using System;
using System.Reflection;

namespace Syvevia.Elm.Processes
{
    internal class WizardProcessSettingsPing
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static void DoProcess(IWizardContainer container)
        {
            logger.Debug("Entry DoProcess");
            using (PageWait pageWait = new PageWait())
            {
                using (PageMessageBoxNextOnly pageMessageBox = new PageMessageBoxNextOnly())
                {
                    Syvevia.Elm.Entities.PingResult pingResult = null;
                    try
                    {
                        pageWait.Title = "Verbindungsprüfung...";
                        // pingResult is assigned inside this delegate and read after ShowWait
                        // returns, so the next lines expect the delegate to have run by then.
                        pageWait.ShowWait(container, delegate
                        {
                            pageWait.UpdateProgress(-1, "Ping absetzen...");
                            pingResult = Syvevia.Elm.BusinessLogic.Transmitter.Ping();
                        });
                        pageMessageBox.Title = "Verbindungsprüfung erfolgreich!";
                        pageMessageBox.Message = pingResult.Message;
                        pageMessageBox.ShowWizardPage(container);
                    }
                    catch (ElmException ex)
                    {
                        logger.Error("Der Verbindungsversuch ist fehlgeschlagen.", ex);
                        // The inner exception's message is appended to the failure text; the title
                        // is not set on this path.
                        pageMessageBox.Message = "Der Verbindungsversuch ist fehlgeschlagen." + Environment.NewLine + ex.InnerException.Message;
                        pageMessageBox.ShowWizardPage(container);
                    }
                }
            }
        }
    }
}
