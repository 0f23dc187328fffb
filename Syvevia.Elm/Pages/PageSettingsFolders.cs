/*
 * Lets the user set an archive folder and a report folder by typing or through a folder dialog,
 * and stores both in Properties.Settings.Default once they are usable. Load copies the stored
 * paths into the text boxes. Pressing Next checks each path and creates a missing directory. The
 * paths are saved and the wizard moves on only when both checks succeed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using log4net;
using System.Reflection;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    partial class PageSettingsFolders : WizardPage
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        
        public PageSettingsFolders()
        {
            InitializeComponent();
            // The designer binds the text boxes to its own new Settings instance rather than
            // Properties.Settings.Default, so Load fills them from the default settings
            // explicitly.
            Load += PageSettingsFolders_Load;

            cmdBrowseArchive.Click += new EventHandler(cmdBrowseArchive_Click);
            cmdBrowseReport.Click += new EventHandler(cmdBrowseReport_Click);
        }

        #region Navigation

        public override void BackNavigationButtonPressed()
        {
            base.BackNavigationButtonPressed();
        }

        public override void NextNavigationButtonPressed()
        {
            bool canContinue = CreateDirectoryIfWanted(tbArchiveFolder.Text);
            // The && short-circuits. If the archive path fails, the report path is neither checked
            // nor created.
            canContinue = canContinue && CreateDirectoryIfWanted(tbReportFolder.Text);

            if (canContinue)
            {
                // Nothing is written unless both directories exist, so a rejected page leaves the
                // stored paths unchanged.
                Properties.Settings.Default.ArchiveFolder = tbArchiveFolder.Text;
                Properties.Settings.Default.ReportFolder = tbReportFolder.Text;

                base.NextNavigationButtonPressed();
            }
        }

        private void PageSettingsFolders_Load(object sender, EventArgs e)
        {
            tbArchiveFolder.Text = Properties.Settings.Default.ArchiveFolder;
            tbReportFolder.Text = Properties.Settings.Default.ReportFolder;
        }

        #endregion

        void cmdBrowseReport_Click(object sender, EventArgs e)
        {
            string selectedFolder = FileSystemUtilities.ShowFolderDialog("Wählen Sie den Report-Ordner aus:", tbReportFolder.Text);
            // A blank result, as from a cancelled dialog, keeps the current path.
            if (!string.IsNullOrWhiteSpace(selectedFolder)) {
                tbReportFolder.Text = selectedFolder;
            }
        }

        void cmdBrowseArchive_Click(object sender, EventArgs e)
        {
            string selectedFolder = FileSystemUtilities.ShowFolderDialog("Wählen Sie den Archiv-Ordner aus:", tbArchiveFolder.Text);
            if (!string.IsNullOrWhiteSpace(selectedFolder)) {
                tbArchiveFolder.Text = selectedFolder;
            }
        }

        /// <summary>
        /// Returns true when the directory already exists or has just been created. It returns
        /// false for an empty path or for an ElmException during creation, and other exceptions are
        /// not caught. The success message appears once for each created directory, for example
        /// twice when both folders are new.
        /// </summary>
        private bool CreateDirectoryIfWanted(string directory)
        {
            try
            {
                if (string.IsNullOrEmpty(directory))
                {
                    ShowAttentionMessage("Bitte geben Sie einen Speicherort für das Archiv- und das Report-Verzeichnis an.");
                    return false;
                }

                if (!Directory.Exists(directory))
                {
                    FileSystemUtilities.CreateDirectoryIfNeeded(directory);
                    ShowInformationMessage("Das Archiv- und Report-Verzeichnis wurde erfolgreich erstellt.");
                }
                return true;
            }
            catch (ElmException ex)
            {
                logger.Error("Error creating directory", ex);
                ShowAttentionMessage(string.Format(CultureInfo.InvariantCulture,
                    "Fehler beim erstellen des Ordners: " + Environment.NewLine + "{0}",
                    directory));
            }

            return false;
        }
    }
}
