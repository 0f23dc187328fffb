using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using log4net;
using log4net.Config;
using Syvevia.Elm.Processes;

namespace Syvevia.Elm
{
    /// <summary>
    /// Starts the program: logging from the application configuration, then the main window, in
    /// which the main process runs once the window is shown. The window closes when the main
    /// process returns.
    /// </summary>
    internal static class Program
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Arguments: an XML file to process at once, as "file.xml" or "/xml=file.xml".
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            XmlConfigurator.Configure();
            logger.Info("Start");
            Application.EnableVisualStyles();

            using (MainForm window = new MainForm())
            {
                ThreadExceptionEventHandler onError = (sender, e) => ShowError(window, e.Exception);
                Application.ThreadException += onError;
                window.Shown += delegate
                {
                    window.CheckFeedbackInBackground();
                    RunWizard(window, args);
                };
                Application.Run(window);
                Application.ThreadException -= onError;
            }
            logger.Info("End");
        }

        /// <summary>
        /// Runs the main process; an error that ends it is shown and the main process starts
        /// again, unless it ended before any page was shown or the user closed the window.
        /// </summary>
        private static void RunWizard(MainForm window, string[] args)
        {
            string[] arguments = args;
            while (true)
            {
                int pagesShown = window.PagesShown;
                try
                {
                    WizardProcessMain.DoProcess(window, arguments);
                    break;
                }
                catch (Exception ex)
                {
                    ShowError(window, ex);
                    if (window.PageClosed || window.PagesShown == pagesShown)
                    {
                        break;
                    }
                    // The file of the command line is not loaded again.
                    arguments = new string[0];
                    window.ClearXmlInfo();
                }
            }
            window.CloseWizard();
        }

        private static void ShowError(MainForm window, Exception ex)
        {
            logger.Error("Unerwarteter Fehler", ex);
            window.ShowAttentionMessage("Es ist ein unerwarteter Fehler aufgetreten:" + Environment.NewLine + ex.Message);
        }
    }
}
