/*
 * Opens the report folder from the application settings in Windows Explorer; disposing the
 * returned Process object only releases the handle and leaves the window open.
 */
using System.Diagnostics;
using System.Reflection;
using log4net;
using Syvevia.Elm.Properties;

namespace Syvevia.Elm.Processes
{
    public static class WizardProcessShowReports
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        public static void DoProcess()
        {
            logger.Debug("Open Report Folder");
            using (Process.Start("explorer.exe", Settings.Default.ReportFolder))
            {
            }
        }
    }
}
