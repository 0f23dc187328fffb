/*
 * Offers the actions available for one archive entry as rows in a single-column navigation list,
 * and hands the chosen action to the wizard through SetResult. Assigning ArchiveEntry fills the
 * list: an online submission gets either a status row (when fully confirmed) or a feedback-query
 * row plus a mark-finished row, and any entry with possible reports also gets a report row. Next,
 * or a double-click on a row, maps the selected row's Name to an action object, while Back yields
 * a BackAction.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.UserControls;
using Syvevia.Framework.NavigationList;

namespace Syvevia.Elm.Pages
{
    class PageSelectArchiveAction : WizardPage
    {
        /// <summary>
        /// Write-only state: it is read only by ShowSelections to decide which rows to build.
        /// </summary>
        private ArchiveEntry archiveEntry;
        private Label lblXmlFile;
        private NavigationList navigationList;
        private IContainer components = null;

        public PageSelectArchiveAction()
        {
            InitializeComponent();

            // add a column to the list
            this.navigationList.Columns.Add(new NavigationListColumn() { AutosizeMode = NavigationListColumnAutosizeMode.ColumnHeader });

            // add a doubleclick event handler
            this.navigationList.OnItemDoubleClicked += new EventHandler<NavigationListEventArgs>(navigationList_OnItemDoubleClicked);
        }

        /// <summary>
        /// Runs exactly the Next-button logic, including the warning when no row is selected.
        /// </summary>
        void navigationList_OnItemDoubleClicked(object sender, NavigationListEventArgs e)
        {
            NextNavigationButtonPressed();
        }

        public ArchiveEntry ArchiveEntry
        {
            set
            {
                archiveEntry = value;
                // ShowSelections only appends rows and never clears the list, so each assignment
                // adds its rows after any already present.
                ShowSelections();
            }
        }

        private void ShowSelections()
        {
            // A null entry adds no rows, so Next then always hits the no-selection warning.
            if (archiveEntry != null)
            {
                if (archiveEntry.SubmissionMode == SubmissionMode.Online)
                {
                    // For example, an online, fully confirmed entry yields one preselected row,
                    // while an online, unconfirmed entry yields two rows with only the first
                    // preselected.
                    if (archiveEntry.FullyConfirmed)
                    {
                        // produce "Display feedback status" choice
                        NavigationListItem item = new NavigationListItem();
                        // The Name is the key NextNavigationButtonPressed switches on, so renaming
                        // a row here means changing the matching case label.
                        item.Name = "lvwiDisplayFeedbackStatus";
                        item.Values = new String[] { "Übermittlungsstatus anzeigen" };
                        item.Image = BitmapUtilities.LoadBitmap("xml.ico", this.navigationList.ImageSize);
                        item.Selected = true;
                        this.navigationList.AddItem(item);
                    }
                    else
                    {
                        // produce "Check Feedback" list item
                        NavigationListItem item1 = new NavigationListItem();
                        item1.Name = "lvwiCheckFeedback";
                        item1.Values = new String[] { "Übermittlungsabfrage starten" };
                        item1.Image = BitmapUtilities.LoadBitmap("xml.ico", this.navigationList.ImageSize);
                        item1.Selected = true;

                        // produce "Feedback finished" list item
                        NavigationListItem item2 = new NavigationListItem();
                        item2.Name = "lvwiSuppressFeedback";
                        item2.Values = new String[] { "Übermittlung als abgeschlossen markieren" };
                        item2.Image = BitmapUtilities.LoadBitmap("ok.ico", this.navigationList.ImageSize);
                        item2.Selected = false;

                        // add items to list
                        this.navigationList.AddItem(item1);
                        this.navigationList.AddItem(item2);
                    }
                }

                
                // This check is independent of submission mode, so a non-online entry with reports
                // shows only this row, and it is not preselected.
                if (archiveEntry.ElmXml.PossibleReports.Count > 0)
                {
                    // Enable "Create report" list item
                    NavigationListItem item3 = new NavigationListItem();
                    item3.Name = "lvwiReport";
                    item3.Values = new String[] { "Bericht erstellen" };
                    item3.Image = BitmapUtilities.LoadBitmap("report.ico", this.navigationList.ImageSize);
                    item3.Selected = false;
                    this.navigationList.AddItem(item3);
                }
            }
        }
            

        public override void BackNavigationButtonPressed()
        {
            SetResult(new BackAction());
        }

        public override void NextNavigationButtonPressed()
        {
            // With no selection, no result is set and focus returns to the list, so the page stays
            // open.
            if (this.navigationList.SelectedItem == null)
            {
                ShowAttentionMessage("Es wurde keine Aktion ausgewählt.");
                this.navigationList.Focus();
                return;
            }

            switch (this.navigationList.SelectedItem.Name)
            {
                case "lvwiCheckFeedback":
                    SetResult(new CheckFeedbackAction());
                    break;
                case "lvwiDisplayFeedbackStatus":
                    SetResult(new DisplayFeedbackStatusAction());
                    break;
                case "lvwiSuppressFeedback":
                    SetResult(new SuppressFeedbackAction());
                    break;
                case "lvwiReport":
                    SetResult(new GenerateReportsAction());
                    break;
                // An unrecognized row name sets no result and shows no message, leaving the page
                // where it is.
                default:
                    break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label sits at the top and the list starts 25 pixels below, anchored on all sides so
        /// it resizes with the page. ImageSize 32 also sets the size of the icons loaded in
        /// ShowSelections.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblXmlFile = new Label();
            this.navigationList = new NavigationList();
            this.SuspendLayout();
            // 
            // lblXmlFile
            // 
            this.lblXmlFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblXmlFile.AutoSize = true;
            this.lblXmlFile.BackColor = Color.Transparent;
            this.lblXmlFile.ForeColor = Color.Black;
            this.lblXmlFile.ImageAlign = ContentAlignment.MiddleRight;
            this.lblXmlFile.Location = new Point(3, 0);
            this.lblXmlFile.Name = "lblXmlFile";
            this.lblXmlFile.Size = new Size(192, 20);
            this.lblXmlFile.TabIndex = 21;
            this.lblXmlFile.Text = "Aktion für Archiv auswählen";
            this.lblXmlFile.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // navigationList
            // 
            this.navigationList.AllowWordWrap = false;
            this.navigationList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.navigationList.AutoScroll = true;
            this.navigationList.BackColor = SystemColors.Window;
            this.navigationList.BorderStyle = BorderStyle.FixedSingle;
            this.navigationList.CheckboxSize = 32;
            this.navigationList.GroupBackcolor = SystemColors.Info;
            this.navigationList.GroupForecolor = SystemColors.InfoText;
            this.navigationList.HeaderBackcolor = SystemColors.ControlDark;
            this.navigationList.HeaderForecolor = SystemColors.ControlText;
            this.navigationList.ImageCheckboxChecked = null;
            this.navigationList.ImageCheckboxUnchecked = null;
            this.navigationList.ImageSize = 32;
            this.navigationList.ItemPadding = new Padding(3, 5, 3, 5);
            this.navigationList.ItemRolloverColor = SystemColors.Highlight;
            this.navigationList.ItemRolloverForecolor = SystemColors.HighlightText;
            this.navigationList.ItemSelectedColor = SystemColors.ActiveCaption;
            this.navigationList.ItemSelectedForecolor = SystemColors.ActiveCaptionText;
            this.navigationList.Location = new Point(3, 25);
            this.navigationList.Margin = new Padding(4, 5, 4, 5);
            this.navigationList.Multiselect = false;
            this.navigationList.Name = "navigationList";
            this.navigationList.ShowCheckboxes = false;
            this.navigationList.ShowGroups = false;
            this.navigationList.ShowHeader = false;
            this.navigationList.Size = new Size(609, 360);
            this.navigationList.TabIndex = 52;
            // 
            // PageSelectArchiveAction
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.navigationList);
            this.Controls.Add(this.lblXmlFile);
            this.Name = "PageSelectArchiveAction";
            this.Size = new Size(616, 390);
            this.Title = "Archiv bearbeiten";
            this.TitleBitmapFile = "archive.ico";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
