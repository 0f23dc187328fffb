/*
 * Logs the request and opens the external PDF help manual by handing its address to the shell,
 * which launches the program the system associates with it.
 */
using System.Windows.Forms;
using System.Reflection;
using Syvevia.Elm.Entities;
using log4net;

namespace Syvevia.Elm.Processes
{
    public static class WizardProcessHelp
    {
        #region Fields

        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        #endregion

        public static void DoProcess()
        {
            logger.Debug("Open external PDF Help Document");
            System.Diagnostics.Process.Start("http://docs.example/transmitter/manual.pdf");
        }
    }
}
