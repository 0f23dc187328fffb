/*
 * Supplies default folder paths and fixed values. The folder paths are rebuilt and logged at debug
 * level on every read, with the archive and report folders placed under a per-product folder in
 * the user's documents folder.
 */
using System;
using System.Globalization;
using System.IO;
using log4net;

namespace Syvevia.Elm.BusinessLogic {
	public static class DefaultSettingsProvider {
		private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		#region Properties

		public static string MyDocuments {
			get {
				// Personal is the user's documents folder, and the application's product name is
				// the subfolder; the path is only combined here, not created.
				string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
					System.Windows.Forms.Application.ProductName);
				logger.DebugFormat(CultureInfo.InvariantCulture, "ApplicationData = \"{0}\"", folder);
				return folder;
			}
		}

		public static string ArchiveFolder {
			get {
				string archivFolder = Path.Combine(MyDocuments, "Archiv");
				logger.DebugFormat(CultureInfo.InvariantCulture, "ArchiveFolder = \"{0}\"", archivFolder);
				return archivFolder;
			}
		}

		public static string ReportFolder {
			get {
				string reportFolder = Path.Combine(MyDocuments, "Report");
				logger.DebugFormat(CultureInfo.InvariantCulture, "ReportFolder = \"{0}\"", reportFolder);
				return reportFolder;
			}
		}

		public static decimal BrirelioFirstOperand {
			get {
				return 999000000000.00m;
			}
		}

		public static decimal BrirelioSecondOperand {
			get {
				return 10.50m;
			}
		}

		/// <summary>
		/// A fixed set of upper-case accented letters, returned as a literal.
		/// </summary>
		public static string UmlautString {
			get {
				return "ÄËÖÜÁÉÓÚÀÈÒÙÂÊÔÛ";
			}
		}

		#endregion
	}
}
