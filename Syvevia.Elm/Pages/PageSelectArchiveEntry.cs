/*
 * Shows a wizard page that lists archive entries in a read-only grid, newest first, and lets the
 * user pick one. The Archive setter fills and binds the grid; until it runs, the grid is empty.
 * SelectedArchive reads the bound item of the first selected row. That value controls three
 * things: whether Next (button or double-click) may proceed, and which folder the toolbar button
 * opens in Explorer. While the grid formats cells, three boolean properties are replaced with
 * shared tick or blank images.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Properties;
using Syvevia.Elm.UserControls;
using Syvevia.Elm.Utilities;
using log4net;

#endregion

namespace Syvevia.Elm.Pages
{
	internal class PageSelectArchiveEntry : WizardPage
	{
		#region Fields

		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		private SortableBindingList<ArchiveEntry> archiveEntries = null;
    private DataGridView dataGridViewArchiveEntries;
    private DataGridViewTextBoxColumn ColumnDateCreated;
    private DataGridViewTextBoxColumn ColumnCompany;
    private DataGridViewTextBoxColumn ColumnType;
    private DataGridViewTextBoxColumn ColumnMode;
    private DataGridViewImageColumn ColumnTest;
    private DataGridViewImageColumn ColumnSubstitution;
    private DataGridViewImageColumn ColumnFullyConfirmed;
    private DataGridViewTextBoxColumn ColumnDateChanged;
    private ContextMenuStrip contextMenuStripStaff;
    private ToolStripMenuItem tsmiCheckAll;
    private ToolStripMenuItem tsmiCheckNone;
    private ToolStripSeparator toolStripSeparator1;
    private ToolStripMenuItem tsmiCheckInvert;
    private ToolStrip toolStrip;
    private ToolStripLabel lblTitle;
    private ToolStripButton tcmdShow;
    private Image imageOk = null;
		private Image imageEmpty = null;
		private IContainer components = null;

		#endregion

		public PageSelectArchiveEntry ()
		{
			this.InitializeComponent ();

      // This replaces the image that InitializeComponent loaded from resources, so it must run
      // after InitializeComponent.
      this.tcmdShow.Image = BitmapUtilities.LoadBitmap ("browseFolder.ico", 32);
			this.tcmdShow.Click += this.tcmdShow_Click;

			// Both images are loaded once and handed out for every formatted cell in the three
			// image columns, so each cell does not need its own bitmap.
			this.imageOk = BitmapUtilities.LoadBitmap ("ok.ico", 16);
			this.imageEmpty = BitmapUtilities.LoadBitmap ("dummy", 16);

      this.dataGridViewArchiveEntries.MouseDoubleClick += this.dataGridViewArchiveEntries_MouseDoubleClick;
      // The grid raises CellFormatting for each cell it paints, which lets the handler below swap
      // booleans for images.
      this.dataGridViewArchiveEntries.CellFormatting += DataGridViewArchiveEntries_CellFormatting;
		}

    /// <summary>
    /// The three flag columns are image columns, so their bound boolean values are swapped for one
    /// of two images. Columns are matched by DataPropertyName, which only the Archive setter
    /// assigns; before that, no column matches. For example, a row whose TestCase is true shows
    /// imageOk in the Test column. A false or null value shows imageEmpty, because
    /// Convert.ToBoolean returns false for null.
    /// </summary>
    private void DataGridViewArchiveEntries_CellFormatting (object sender, DataGridViewCellFormattingEventArgs e)
    {
      var columnPropertyName = this.dataGridViewArchiveEntries.Columns[e.ColumnIndex].DataPropertyName;

      // These strings must stay identical to the DataPropertyName values assigned in the Archive
      // setter, or the column would try to draw a raw boolean.
      if (columnPropertyName == "FullyConfirmed" || columnPropertyName == "TestCase" || columnPropertyName == "IsSubstitution")
      {
        if (Convert.ToBoolean (e.Value))
        {
          e.Value = this.imageOk;
        }
        else
        {
          e.Value = this.imageEmpty;
        }
      }
    }

		#region Events

		/// <summary>
		/// Any double-click on the grid goes through the same check as the Next button, so without
		/// a selected row it only shows the attention message.
		/// </summary>
		private void dataGridViewArchiveEntries_MouseDoubleClick (object sender, MouseEventArgs e)
		{
			this.NextNavigationButtonPressed ();
		}

		private void tcmdShow_Click (object sender, EventArgs e)
		{
			// The configured archive folder is the fallback when no row is selected.
			var directory = Settings.Default.ArchiveFolder;

			var archive = this.SelectedArchive;

			if (archive != null)
			{
				// This narrows the target to the folder that holds the selected entry's signed XML
				// file. For example, "C:\Archiv\A\elm.xml" gives "C:\Archiv\A".
				directory = Path.GetDirectoryName (archive.ElmXmlSigned);
			}

			// A failure to start Explorer is logged and shown to the user rather than thrown out
			// of the click handler.
			try
			{
				Process.Start ("explorer.exe", directory);
			}
			catch (Exception ex)
			{
				string msg = string.Format (CultureInfo.CurrentUICulture, "Der Archiv-Ordner '{0}' kann nicht geöffnet werden." + Environment.NewLine + "{1}", directory, ex.Message);
				logger.Error (msg, ex);
				this.ShowAttentionMessage (msg);
			}
		}

		#endregion

		/// <summary>
		/// This is set-only, and a null value is ignored, so the grid keeps whatever it showed
		/// before. OrderByDescending yields a new ordering, so the grid lists entries newest first
		/// by DateCreated while the caller's array keeps its order.
		/// </summary>
		public ArchiveEntry[] Archive
		{
			set
			{
				if (value != null)
				{
					this.archiveEntries = new SortableBindingList<ArchiveEntry> (value.OrderByDescending (x => x.DateCreated));
          // This is turned off before DataSource is assigned, so binding does not add a column for
          // each public property. Only the eight designer columns appear.
          this.dataGridViewArchiveEntries.AutoGenerateColumns = false;
          this.dataGridViewArchiveEntries.DataSource = this.archiveEntries;

          // These names must match ArchiveEntry's properties. Three of them must also match the
          // names tested in the CellFormatting handler.
          this.ColumnDateCreated.DataPropertyName = "DateCreated";
          this.ColumnCompany.DataPropertyName = "Company";
          this.ColumnType.DataPropertyName = "DeclarationType";
          this.ColumnMode.DataPropertyName = "SubmissionMode";
          this.ColumnSubstitution.DataPropertyName = "IsSubstitution";
          this.ColumnTest.DataPropertyName = "TestCase";
          this.ColumnFullyConfirmed.DataPropertyName = "FullyConfirmed";
          this.ColumnDateChanged.DataPropertyName = "DateChanged";
				}
			}
		}

		/// <summary>
		/// Returns null when no row is selected. Because MultiSelect is off and selection covers
		/// full rows, index 0 is the only possible selected row.
		/// </summary>
		public ArchiveEntry SelectedArchive
		{
			get
			{
				if (this.dataGridViewArchiveEntries.SelectedRows != null && this.dataGridViewArchiveEntries.SelectedRows.Count > 0)
				{
					return this.dataGridViewArchiveEntries.SelectedRows[0].DataBoundItem as ArchiveEntry;
				}

				return null;
			}
		}

		/// <summary>
		/// Going back needs no selection, so it always succeeds.
		/// </summary>
		public override void BackNavigationButtonPressed ()
		{
			this.SetResult (new BackAction ());
		}

		/// <summary>
		/// The page only completes forward when an entry is selected. Otherwise it stays open and
		/// shows a message.
		/// </summary>
		public override void NextNavigationButtonPressed ()
		{
			if (this.SelectedArchive != null)
			{
				this.SetResult (new NextAction ());
			}
			else
			{
				this.ShowAttentionMessage ("Es muss ein Archiv ausgewählt werden.");
			}
		}

    protected override void Dispose (bool disposing)
    {
      // The components container owns the context menu, since the menu was created with that
      // container in InitializeComponent.
      if (disposing && this.components != null)
      {
        this.components.Dispose ();
      }
      base.Dispose (disposing);
    }

    /// <summary>
    /// Builds the controls and layout. The BeginInit/SuspendLayout calls at the start pair with the
    /// EndInit/ResumeLayout calls at the end, so property changes in between don't trigger repeated
    /// layout.
    /// </summary>
    private void InitializeComponent ()
    {
      this.components = new System.ComponentModel.Container ();
      DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle ();
      ComponentResourceManager resources = new ComponentResourceManager (typeof (PageSelectArchiveEntry));
      this.dataGridViewArchiveEntries = new DataGridView ();
      this.ColumnDateCreated = new DataGridViewTextBoxColumn ();
      this.ColumnCompany = new DataGridViewTextBoxColumn ();
      this.ColumnType = new DataGridViewTextBoxColumn ();
      this.ColumnMode = new DataGridViewTextBoxColumn ();
      this.ColumnTest = new DataGridViewImageColumn ();
      this.ColumnSubstitution = new DataGridViewImageColumn ();
      this.ColumnFullyConfirmed = new DataGridViewImageColumn ();
      this.ColumnDateChanged = new DataGridViewTextBoxColumn ();
      this.contextMenuStripStaff = new ContextMenuStrip (this.components);
      this.tsmiCheckAll = new ToolStripMenuItem ();
      this.tsmiCheckNone = new ToolStripMenuItem ();
      this.toolStripSeparator1 = new ToolStripSeparator ();
      this.tsmiCheckInvert = new ToolStripMenuItem ();
      this.toolStrip = new ToolStrip ();
      this.lblTitle = new ToolStripLabel ();
      this.tcmdShow = new ToolStripButton ();
      ((ISupportInitialize) (this.dataGridViewArchiveEntries)).BeginInit ();
      this.contextMenuStripStaff.SuspendLayout ();
      this.toolStrip.SuspendLayout ();
      this.SuspendLayout ();
      // 
      // dataGridViewArchiveEntries
      // 
      this.dataGridViewArchiveEntries.AllowUserToAddRows = false;
      this.dataGridViewArchiveEntries.AllowUserToDeleteRows = false;
      this.dataGridViewArchiveEntries.AllowUserToResizeRows = false;
      // Alternating rows get a pale yellow background (RGB 255, 255, 192).
      dataGridViewCellStyle1.BackColor = Color.FromArgb (((int) (((byte) (255)))), ((int) (((byte) (255)))), ((int) (((byte) (192)))));
      this.dataGridViewArchiveEntries.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridViewArchiveEntries.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dataGridViewArchiveEntries.Columns.AddRange (new DataGridViewColumn[] {
            this.ColumnDateCreated,
            this.ColumnCompany,
            this.ColumnType,
            this.ColumnMode,
            this.ColumnTest,
            this.ColumnSubstitution,
            this.ColumnFullyConfirmed,
            this.ColumnDateChanged});
      this.dataGridViewArchiveEntries.ContextMenuStrip = this.contextMenuStripStaff;
      this.dataGridViewArchiveEntries.Dock = DockStyle.Fill;
      this.dataGridViewArchiveEntries.Location = new Point (0, 39);
      // Together with FullRowSelect below, this keeps SelectedRows to at most one whole row, which
      // SelectedArchive relies on.
      this.dataGridViewArchiveEntries.MultiSelect = false;
      this.dataGridViewArchiveEntries.Name = "dataGridViewArchiveEntries";
      // Read-only, so a double-click never enters cell editing and is left to the Next handler.
      this.dataGridViewArchiveEntries.ReadOnly = true;
      this.dataGridViewArchiveEntries.RowHeadersVisible = false;
      this.dataGridViewArchiveEntries.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
      this.dataGridViewArchiveEntries.Size = new Size (636, 351);
      this.dataGridViewArchiveEntries.TabIndex = 17;
      // 
      // ColumnDateCreated
      // 
      this.ColumnDateCreated.HeaderText = "Erstellt";
      this.ColumnDateCreated.Name = "ColumnDateCreated";
      this.ColumnDateCreated.ReadOnly = true;
      this.ColumnDateCreated.Width = 120;
      // 
      // ColumnCompany
      // 
      this.ColumnCompany.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.ColumnCompany.HeaderText = "Firma";
      this.ColumnCompany.Name = "ColumnCompany";
      this.ColumnCompany.ReadOnly = true;
      // 
      // ColumnType
      // 
      this.ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
      this.ColumnType.HeaderText = "Typ";
      this.ColumnType.Name = "ColumnType";
      this.ColumnType.ReadOnly = true;
      // 
      // ColumnMode
      // 
      this.ColumnMode.HeaderText = "Modus";
      this.ColumnMode.Name = "ColumnMode";
      this.ColumnMode.ReadOnly = true;
      this.ColumnMode.Width = 60;
      // 
      // ColumnTest
      // 
      this.ColumnTest.HeaderText = "Test";
      this.ColumnTest.Name = "ColumnTest";
      this.ColumnTest.ReadOnly = true;
      this.ColumnTest.Resizable = DataGridViewTriState.True;
      // Image columns are not sortable by default. Automatic sorting lets a header click sort the
      // flag columns too, through the bound SortableBindingList.
      this.ColumnTest.SortMode = DataGridViewColumnSortMode.Automatic;
      this.ColumnTest.Width = 45;
      // 
      // ColumnSubstitution
      // 
      this.ColumnSubstitution.HeaderText = "Ersatz";
      this.ColumnSubstitution.Name = "ColumnSubstitution";
      this.ColumnSubstitution.ReadOnly = true;
      this.ColumnSubstitution.Resizable = DataGridViewTriState.True;
      this.ColumnSubstitution.SortMode = DataGridViewColumnSortMode.Automatic;
      this.ColumnSubstitution.Width = 55;
      // 
      // ColumnFullyConfirmed
      // 
      this.ColumnFullyConfirmed.HeaderText = "Fertig";
      this.ColumnFullyConfirmed.Name = "ColumnFullyConfirmed";
      this.ColumnFullyConfirmed.ReadOnly = true;
      this.ColumnFullyConfirmed.Resizable = DataGridViewTriState.True;
      this.ColumnFullyConfirmed.SortMode = DataGridViewColumnSortMode.Automatic;
      this.ColumnFullyConfirmed.Width = 50;
      // 
      // ColumnDateChanged
      // 
      this.ColumnDateChanged.HeaderText = "Geändert";
      this.ColumnDateChanged.Name = "ColumnDateChanged";
      this.ColumnDateChanged.ReadOnly = true;
      this.ColumnDateChanged.Width = 120;
      // 
      // contextMenuStripStaff
      // 
      this.contextMenuStripStaff.Items.AddRange (new ToolStripItem[] {
            this.tsmiCheckAll,
            this.tsmiCheckNone,
            this.toolStripSeparator1,
            this.tsmiCheckInvert});
      // The component name differs from the field name; code refers to the menu through the field.
      this.contextMenuStripStaff.Name = "contextMenuStrip1";
      this.contextMenuStripStaff.Size = new Size (177, 76);
      // 
      // tsmiCheckAll
      // 
      this.tsmiCheckAll.Name = "tsmiCheckAll";
      this.tsmiCheckAll.Size = new Size (176, 22);
      this.tsmiCheckAll.Text = "&Alle auswählen";
      // 
      // tsmiCheckNone
      // 
      this.tsmiCheckNone.Name = "tsmiCheckNone";
      this.tsmiCheckNone.Size = new Size (176, 22);
      this.tsmiCheckNone.Text = "&Keine auswählen";
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new Size (173, 6);
      // 
      // tsmiCheckInvert
      // 
      this.tsmiCheckInvert.Name = "tsmiCheckInvert";
      this.tsmiCheckInvert.Size = new Size (176, 22);
      this.tsmiCheckInvert.Text = "Auswahl &umkehren";
      // 
      // toolStrip
      // 
      this.toolStrip.BackColor = SystemColors.AppWorkspace;
      this.toolStrip.Font = new Font ("Segoe UI", 11.25F);
      this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
      this.toolStrip.ImageScalingSize = new Size (32, 32);
      this.toolStrip.Items.AddRange (new ToolStripItem[] {
            this.lblTitle,
            this.tcmdShow});
      this.toolStrip.Location = new Point (0, 0);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.Padding = new Padding (0);
      this.toolStrip.Size = new Size (636, 39);
      this.toolStrip.TabIndex = 19;
      this.toolStrip.Text = "toolStrip1";
      // 
      // lblTitle
      // 
      this.lblTitle.Font = new Font ("Segoe UI Semibold", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (0)));
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Padding = new Padding (5, 0, 0, 0);
      this.lblTitle.Size = new Size (58, 36);
      this.lblTitle.Text = "Archiv";
      // 
      // tcmdShow
      // 
      this.tcmdShow.Alignment = ToolStripItemAlignment.Right;
      this.tcmdShow.DisplayStyle = ToolStripItemDisplayStyle.Image;
      // This resource image is only a designer default; the constructor overwrites it.
      this.tcmdShow.Image = ((Image) (resources.GetObject ("tcmdShow.Image")));
      this.tcmdShow.ImageTransparentColor = Color.Magenta;
      this.tcmdShow.Name = "tcmdShow";
      this.tcmdShow.Size = new Size (36, 36);
      this.tcmdShow.Text = "Im Explorer anzeigen";
      // 
      // PageSelectArchiveEntry
      // 
      this.AutoScaleDimensions = new SizeF (8F, 20F);
      this.AutoScaleMode = AutoScaleMode.Font;
      // The grid is added before the toolbar, so the toolbar docks first along the top and the
      // grid fills the rest. Reversing the order would let the grid cover the toolbar.
      this.Controls.Add (this.dataGridViewArchiveEntries);
      this.Controls.Add (this.toolStrip);
      this.Name = "PageSelectArchiveEntry";
      this.Size = new Size (636, 390);
      this.Title = "Archiv auswählen";
      this.TitleBitmapFile = "archive.ico";
      ((ISupportInitialize) (this.dataGridViewArchiveEntries)).EndInit ();
      this.contextMenuStripStaff.ResumeLayout (false);
      this.toolStrip.ResumeLayout (false);
      this.toolStrip.PerformLayout ();
      this.ResumeLayout (false);
      this.PerformLayout ();
    }
  }
}
