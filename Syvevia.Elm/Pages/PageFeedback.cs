/*
 * A wizard page that shows one list row per recipient institution state, with an icon for its
 * display state and its status message, and lets the user choose a row to open through the Next
 * button. The constructor loads one icon per display state and wires up the list events. Assigning
 * InstitutionStates rebuilds the rows and stores each state in its row's Tag. Selecting a row sets
 * the Next button's text, icon and enabled flag, and SelectedInstitution reads the state back from
 * the selected row. Dispose releases the icons the page loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.UserControls;

using Syvevia.Framework.NavigationList;
using System.Reflection;
using log4net;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Liste mit allen Elementen der Rückmeldung.
    /// </summary>
    internal class PageFeedback : WizardPage
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Designer
        private Syvevia.Framework.NavigationList.NavigationList navigationList;
        #endregion

        #region Fields
        /// <summary>
        /// Holds the array last assigned through InstitutionStates; selection reads each state from
        /// its row's Tag, not from this array.
        /// </summary>
        private InstitutionState[] institutionStates = null;
        /// <summary>
        /// Icons keyed by DisplayState and filled in the constructor; the InstitutionStates setter
        /// looks them up with the indexer, so a state whose DisplayState has no entry throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<DisplayState, Image> dictStateImages = new Dictionary<DisplayState, Image>();
        #endregion

        #region Constructor
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PageFeedback"/>-Klasse.
        /// </summary>
        public PageFeedback()
        {
            // Must run first, because it creates navigationList, which every following line uses;
            // the designer's ShowHeader = false is overridden just below.
            InitializeComponent();
            this.navigationList.ShowHeader = true;
            // Columns follow the order of item.Values: the first, with no header, holds the
            // institution text, and the second fills the remaining width with the status message.
            this.navigationList.Columns.Add(new NavigationListColumn() { AutosizeMode = NavigationListColumnAutosizeMode.ByHeaderAndContent });
            this.navigationList.Columns.Add(new NavigationListColumn() { AutosizeMode = NavigationListColumnAutosizeMode.Fill, Header = "Status" });
            // ImageSize is read after InitializeComponent has set it to 32, so each icon is loaded
            // at the row image size.
            this.dictStateImages.Add(DisplayState.Error, BitmapUtilities.LoadBitmap("delete.ico", this.navigationList.ImageSize));
            this.dictStateImages.Add(DisplayState.Attention, BitmapUtilities.LoadBitmap("attention.ico", this.navigationList.ImageSize));
            this.dictStateImages.Add(DisplayState.Processing, BitmapUtilities.LoadBitmap("clock.ico", this.navigationList.ImageSize));
            this.dictStateImages.Add(DisplayState.Success, BitmapUtilities.LoadBitmap("ok.ico", this.navigationList.ImageSize));
            this.dictStateImages.Add(DisplayState.Information, BitmapUtilities.LoadBitmap("information.ico", this.navigationList.ImageSize));
            this.dictStateImages.Add(DisplayState.Stop, BitmapUtilities.LoadBitmap("stop.ico", this.navigationList.ImageSize));
            this.navigationList.OnItemDoubleClicked += new EventHandler<NavigationListEventArgs>(navigationList_OnItemDoubleClicked);
            this.navigationList.OnItemSelected += new EventHandler<NavigationListEventArgs>(navigationList_OnItemSelected);
        }
        #endregion

        #region Events
        /// <summary>
        /// Starts from disabled "Anzeigen" defaults on every selection, so selecting nothing, or a
        /// row without an InstitutionState tag, leaves Next disabled.
        /// </summary>
        private void navigationList_OnItemSelected(object sender, NavigationListEventArgs e)
        {
            this.NextText = "Anzeigen";
            this.NextBitmapFile = "view_zoom-info.ico";
            this.NextEnabled = false;
            if (e.Item != null)
            {
                InstitutionState state = e.Item.Tag as InstitutionState;
                if (state != null)
                {
                    this.NextEnabled = true;
                    // Spezialfälle Status
                    if (state.InstitutionStatus == InstitutionStatusValue.CompletionReleaseIsMissing)
                    {
                        // For this status Next stays enabled but shows neither text nor icon.
                        this.NextText = "";
                        this.NextBitmapFile = "";
                    }
                    else if (state.InstitutionStatus == InstitutionStatusValue.NotSupported)
                    {
                        // NotSupported blanks the button only when CompletionAndResult is present;
                        // otherwise it keeps "Anzeigen".
                        if (state.CompletionAndResult != null)
                        {
                            this.NextText = "";
                            this.NextBitmapFile = "";
                        }
                    }
                }
            }
            UpdateInfo();
        }
        /// <summary>
        /// A double-click acts like pressing Next, but only while a row is selected.
        /// </summary>
        private void navigationList_OnItemDoubleClicked(object sender, NavigationListEventArgs e)
        {
            if (this.navigationList.SelectedItem != null)
            {
                NextNavigationButtonPressed();
                this.NextEnabled = false;
            }
        }
        /// <summary>
        /// <see cref="WizardPage.NextNavigationButtonPressed" />.
        /// </summary>
        public override void NextNavigationButtonPressed()
        {
            // Forwards only with a selection, then disables Next until the selection handler
            // enables it again.
            if (this.navigationList.SelectedItem != null)
            {
                base.NextNavigationButtonPressed();
                this.NextEnabled = false;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Setzt Status der Empfänger-Institutionen.
        /// </summary>
        public InstitutionState[] InstitutionStates
        {
            // Write-only; value must not be null, because the foreach loop dereferences it, while
            // an empty array just leaves the list cleared.
            set
            {
                this.institutionStates = value;
                // Clearing first makes a repeated assignment replace the rows instead of appending
                // to them.
                this.navigationList.ClearItems();
                foreach (InstitutionState state in institutionStates)
                {
                    Image image = this.dictStateImages[state.DisplayState];
                    NavigationListItem item = new NavigationListItem();
                    // Uses the addressee's institution description when Addessee is set and
                    // otherwise the raw InstitutionId; for example, a state with no addressee and
                    // id "X" shows "X".
                    item.Values = new string[] { state.Addessee != null ? state.Addessee.ToInstitutionDescription() : state.InstitutionId, state.StatusMessage };
                    item.Image = image;
                    // The Tag lets the selection handler and SelectedInstitution recover the state
                    // from the row.
                    item.Tag = state;
                    this.navigationList.AddItem(item);
                }
            }
        }

        /// <summary>
        /// Institution, die ausgewählt ist.
        /// </summary>
        public InstitutionState SelectedInstitution
        {
            get
            {
                NavigationListItem item = this.navigationList.SelectedItem;
                // Returns null when nothing is selected or when the Tag is not an
                // InstitutionState.
                return (item == null) ? null : item.Tag as InstitutionState;
            }
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer components, then lets the base class dispose, and only then
            // releases the icons, which is done only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                // The state images are loaded by this page and held by no one else.
                foreach (Image image in this.dictStateImages.Values)
                {
                    image.Dispose();
                }
            }
        }
        #endregion

        #region Windows Forms Designer generated fields
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Designer
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.navigationList = new Syvevia.Framework.NavigationList.NavigationList();
            this.SuspendLayout();
            // 
            // navigationList
            // 
            this.navigationList.AllowWordWrap = false;
            this.navigationList.AutoScroll = true;
            this.navigationList.BackColor = System.Drawing.SystemColors.Window;
            this.navigationList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navigationList.CheckboxSize = 32;
            this.navigationList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.navigationList.GroupBackcolor = System.Drawing.SystemColors.Info;
            this.navigationList.GroupForecolor = System.Drawing.SystemColors.InfoText;
            this.navigationList.HeaderBackcolor = System.Drawing.SystemColors.ControlDark;
            this.navigationList.HeaderForecolor = System.Drawing.SystemColors.ControlText;
            this.navigationList.HighlightSelection = true;
            this.navigationList.ImageCheckboxChecked = null;
            this.navigationList.ImageCheckboxUnchecked = null;
            this.navigationList.ImageSize = 32;
            this.navigationList.ItemPadding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.navigationList.ItemRolloverColor = System.Drawing.SystemColors.Highlight;
            this.navigationList.ItemRolloverForecolor = System.Drawing.SystemColors.HighlightText;
            this.navigationList.ItemSelectedColor = System.Drawing.SystemColors.ActiveCaption;
            this.navigationList.ItemSelectedForecolor = System.Drawing.SystemColors.ActiveCaptionText;
            this.navigationList.Location = new System.Drawing.Point(0, 0);
            this.navigationList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.navigationList.Multiselect = false;
            this.navigationList.Name = "navigationList";
            this.navigationList.ShowCheckboxes = false;
            this.navigationList.ShowGroups = false;
            this.navigationList.ShowHeader = false;
            this.navigationList.Size = new System.Drawing.Size(480, 390);
            this.navigationList.TabIndex = 1;
            // 
            // PageFeedback
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackText = "";
            this.Controls.Add(this.navigationList);
            this.Name = "PageFeedback";
            this.NextEnabled = false;
            this.NextText = "";
            this.Size = new System.Drawing.Size(480, 390);
            this.TitleBitmapFile = "send.ico";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
