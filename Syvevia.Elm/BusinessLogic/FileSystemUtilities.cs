/*
 * Wraps directory creation and the standard Windows Forms open-file and folder-browser dialogs,
 * logging each call at debug level. Each dialog helper creates, shows and disposes its own dialog
 * and returns the chosen path, or an empty string when the user does not confirm with OK.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using Syvevia.Elm.Entities;
using log4net;

namespace Syvevia.Elm.BusinessLogic {
	public static class FileSystemUtilities {
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Methods

		public static bool CreateDirectoryIfNeeded(string path) {
			// Never set to false: the method returns true when the directory exists or was
			// created, and throws otherwise.
			bool result = true;
			if(!Directory.Exists(path)) {
				try {
					logger.DebugFormat(@"CreateDirectory (path=""{0}"")", path);
					Directory.CreateDirectory(path);
					logger.Debug("Directory created.");
				} catch(Exception ex) {
					// Any failure from CreateDirectory surfaces wrapped in ElmException, with the
					// original kept as the inner exception.
					throw new ElmException("Can't create directory.", ex);
				}
			}
			return result;
		}

		public static string ShowFileDialog(string title, string filter) {
			string selectedFileName = string.Empty;
			logger.DebugFormat(@"ShowFileDialog (title=""{0}"", filter=""{1}"")", title, filter);

			using(OpenFileDialog openFileDialog = new OpenFileDialog()) {
				openFileDialog.Multiselect = false;
				openFileDialog.Title = title;
				openFileDialog.Filter = filter;

				// Blocks until the dialog closes; only OK fills the result, while Cancel or any
				// other result leaves it empty.
				DialogResult dlgResult = openFileDialog.ShowDialog();
				if(dlgResult==DialogResult.OK) {
					selectedFileName = openFileDialog.FileName;
					logger.DebugFormat(CultureInfo.InvariantCulture, "FileDialog-Result: {0}", selectedFileName);
				} else {
					logger.DebugFormat(CultureInfo.InvariantCulture, "'{0}' pressed -> Operation canceled", dlgResult);
					// order to cancel: do nothing
				}
			}
			return selectedFileName;
		}

		public static string ShowFolderDialog(string description, string initialFolder) {
			string selectedFolder = string.Empty;
			logger.DebugFormat(@"ShowFileDialog (description=""{0}"")", description);

			using(FolderBrowserDialog openFolderDialog = new FolderBrowserDialog()) {
				openFolderDialog.Description = description;
				// A null or blank initial folder leaves the dialog's default starting selection in
				// place.
				if(!string.IsNullOrWhiteSpace(initialFolder)) {
					openFolderDialog.SelectedPath = initialFolder;
				}
				openFolderDialog.ShowNewFolderButton = true;

				DialogResult dlgResult = openFolderDialog.ShowDialog();
				if(dlgResult==DialogResult.OK) {
					selectedFolder = openFolderDialog.SelectedPath;
					logger.DebugFormat(CultureInfo.InvariantCulture, "FolderBrowserDialog-Result: {0}", selectedFolder);
				} else {
					logger.DebugFormat(CultureInfo.InvariantCulture, "'{0}' pressed -> Operation canceled", dlgResult);
					// order to cancel: do nothing
				}
			}
			return selectedFolder;
		}
		#endregion
	}
}
