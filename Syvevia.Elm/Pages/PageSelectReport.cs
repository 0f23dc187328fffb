/*
 * Lists the transmission document's possible reports in a single-column navigation list and
 * exposes the chosen one through SelectedReport. A double-click on an item runs the same check as
 * Next, so the page only advances when a report is selected, while Back always sets a BackAction.
 * The toolbar button opens the configured report folder in Explorer; if starting Explorer fails,
 * the error is wrapped, logged and shown as a message instead of being propagated.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Properties;
using Syvevia.Elm.UserControls;
using Syvevia.Framework.NavigationList;
using log4net;

namespace Syvevia.Elm.Pages
{
	/// <summary>                     
	/// Auswahl der Berichte.
	/// </summary>
	internal partial class PageSelectReport : WizardPage
	{
		#region Felder

		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion

		#region Konstruktoren

		/// <summary/>
		public PageSelectReport(TransmissionDocument transmissionHandler)
		{
			// The constructor reads PossibleReports right away, so a missing document is rejected
			// before any control is built.
			if (transmissionHandler == null) { throw new ArgumentNullException("transmissionHandler"); }

			// The list and toolbar must exist before the column, items and handlers below are
			// attached to them.
			InitializeComponent();

			// Liste aufbauen
			navigationList.Columns.Add(new NavigationListColumn { AutosizeMode = NavigationListColumnAutosizeMode.Fill });
			foreach (Report report in transmissionHandler.PossibleReports)
			{
				NavigationListItem item = new NavigationListItem();
				// The trimmed name is the item's only displayed value and fills the single column
				// added above.
				item.Values = new String[] { report.Name.Trim() };
				item.Image = BitmapUtilities.LoadBitmap("report.ico", this.navigationList.ImageSize);
				// The Report itself is kept on the item so SelectedReport can return it without a
				// lookup.
				item.Tag = report;

				this.navigationList.AddItem(item);
			}
			// Double-click goes through NextNavigationButtonPressed, so it gets the same selection
			// check as the Next button.
			this.navigationList.OnItemDoubleClicked += new EventHandler<NavigationListEventArgs>(navigationList_OnItemDoubleClicked);

			// Berichtsordner anzeigen
			this.tcmdShow.Image = BitmapUtilities.LoadBitmap("browseFolder.ico", 32);
			this.tcmdShow.Click += new EventHandler(this.tcmdShow_Click);
		}

		#endregion

		#region Ereignisbehandlung File

		/// <summary/>
		private void tcmdShow_Click(object sender, EventArgs e)
		{
			try
			{
				// Berichtsordner im Explorer öffnen
				try {
					// The folder path is quoted so Explorer receives it as one argument even when
					// it contains spaces.
					Process.Start("explorer.exe", "\"" + Settings.Default.ReportFolder + "\"");
				}
				catch(Exception exception) {
					// Any launch error is rewrapped with the folder name, and the original is kept
					// as the inner exception for the message below.
					throw new ElmException(
						String.Format(CultureInfo.InvariantCulture, "Der Ordner '{0}' kann nicht geöffnet werden.",
							Settings.Default.ReportFolder),
						exception
					);
				}
			}
			catch (ElmException exception)
			{				
				// The user sees the wrapped message on one line and the underlying cause on the
				// next.
				string message = String.Format(CultureInfo.InvariantCulture, "{0}\n{1}",
					exception.Message, exception.InnerException.Message);

				logger.Error(message, exception);
				this.ShowAttentionMessage(message);
			}
		}

		#endregion

		#region Ereignisbehandlung navigationList

		/// <summary/>
		private void navigationList_OnItemDoubleClicked(object sender, NavigationListEventArgs e)
		{
			this.NextNavigationButtonPressed();
		}

		#endregion

		#region Eigenschaften

		/// <summary>
		/// Gibt den selektierten Bericht zurück,
		/// oder null wenn kein Bericht selektiert ist.
		/// </summary>
		public Report SelectedReport
		{
			get 
			{
				if (this.navigationList.SelectedItem != null)
				{
					// Returns null if the selected item's Tag is not a Report.
					return this.navigationList.SelectedItem.Tag as Report;
				}
				return null;
			}
		}

		#endregion

		#region Navigation

		/// <summary/>
		public override void BackNavigationButtonPressed()
		{
            this.SetResult(new BackAction());
		}

		/// <summary/>
		public override void NextNavigationButtonPressed()
		{
			// Überprüfen, ob ein Bericht selektiert worden ist
			if (this.navigationList.SelectedItem == null)
			{
				// Without a selection no result is set and the wizard stays on this page.
				this.ShowAttentionMessage("Es muss ein Bericht ausgewählt werden.");
				return;
			}

			this.SetResult(new NextAction());
		}

		#endregion
	}
}
