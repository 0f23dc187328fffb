/*
 * Shows one processing fault on a wizard page. It fills two labels with the fault's code and stage
 * descriptions, marks the reached and failing nodes and check stages in a six-state panel, and
 * lists each notification with a severity icon. The constructor must build the controls first,
 * then load the severity icons at the list's image size, then define the four columns. Each
 * FaultInformation assignment first resets all panel states and list items, so every assignment
 * replaces the previous fault entirely. The icons are shared by all rows and are released only
 * when the page is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.UserControls;

using Syvevia.Framework.NavigationList;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Zeigt Informationen zu einem im XML gefundenen Fehler.
    /// </summary>
    internal class PageFault : WizardPage
    {
        #region Designer
        /// <summary>
        /// lblCode and lblLocation get their text from the FaultInformation setter. The bold
        /// lblCodeDescription and lblLocationDescription keep their designer captions and sit above
        /// them as headings.
        /// </summary>
        private Label lblCode;
        private Label lblCodeDescription;
        private Label lblMessage;
        private Label lblLocation;
        private Label lblLocationDescription;
        /// <summary>
        /// The six states on this panel are independent of one another, so the setter must reset
        /// each one explicitly before setting the ones that apply.
        /// </summary>
        private LevelInfoPanel levelInfoPanel;
        private NavigationList navigationList;
        #endregion

        #region Fields
        /// <summary>
        /// Holds the last assigned fault, and the setter reads through this field after storing it.
        /// </summary>
        private FaultInformation faultInformation = null;
        /// <summary>
        /// The keys are severity names, not DisplayState values, because they are matched against
        /// the invariant-culture string of each notification's Severity.
        /// </summary>
        private Dictionary<string, Image> dictStateImages = new Dictionary<string, Image>();
        #endregion

        #region Constructor
        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="PageFault"/>-Klasse.
        /// </summary>
        public PageFault()
        {
            // Creates navigationList and the other controls that every following line configures;
            // before this call they are all null.
            InitializeComponent();
            // These override the designer's false values so that long messages wrap under visible
            // column headers.
            navigationList.ShowHeader = true;
            navigationList.AllowWordWrap = true;
            // The images are loaded at the list's ImageSize, which InitializeComponent sets to 32,
            // so these lines must come after it.
            this.dictStateImages.Add("Error", BitmapUtilities.LoadBitmap("delete.ico", this.navigationList.ImageSize));
            this.dictStateImages.Add("Warning", BitmapUtilities.LoadBitmap("attention.ico", this.navigationList.ImageSize));
            this.dictStateImages.Add("Info", BitmapUtilities.LoadBitmap("information.ico", this.navigationList.ImageSize));
            // All columns are cleared before the four this page fills in are added, so each item's
            // Values array lines up with them by position.
            this.navigationList.Columns.Clear();
            // The Code column has a fixed width of 60. The Meldung column uses Fill, so with
            // AllowWordWrap set above, long messages wrap there.
            this.navigationList.Columns.Add(new NavigationListColumn() { Header = "Knoten", AutosizeMode = NavigationListColumnAutosizeMode.ByHeaderAndContent });
            this.navigationList.Columns.Add(new NavigationListColumn() { Header = "Stufe", AutosizeMode = NavigationListColumnAutosizeMode.ByHeaderAndContent });
            this.navigationList.Columns.Add(new NavigationListColumn() { Header = "Code", AutosizeMode = NavigationListColumnAutosizeMode.ByContent, Width = 60 });
            this.navigationList.Columns.Add(new NavigationListColumn() { Header = "Meldung", AutosizeMode = NavigationListColumnAutosizeMode.Fill });
        }
        #endregion

        #region Events
        /// <summary>
        /// <see cref="WizardPage.BackNavigationButtonPressed" />.
        /// </summary>
        public override void BackNavigationButtonPressed()
        {
            // Forwards to the base class only; going back does not clear anything on this page.
            base.BackNavigationButtonPressed();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Setzt die Fehlermeldung.
        /// </summary>
        public string Message
        {
            // This property is write-only, and the label auto-sizes to the text.
            set
            {
                // Independent of FaultInformation, so callers may set the two properties in either
                // order.
                this.lblMessage.Text = value;
            }
        }

        /// <summary>
        /// Setzt die <see cref="FaultInformation">Fehlerinformationen</see>.
        /// </summary>
        public FaultInformation FaultInformation
        {
            // Assigning this property rebuilds all fault-dependent content on the page.
            set
            {
                // The reset happens before any field is read because each switch below only sets
                // some states. For example, if a Transmission fault follows an Institution fault,
                // Node2 and Node3 would otherwise stay at Success.
                this.faultInformation = value;
                // Clearing first makes repeated assignments replace the notification rows instead
                // of adding to them.
                this.navigationList.ClearItems();
                this.levelInfoPanel.QualityLevel1State = DisplayState.None;
                this.levelInfoPanel.QualityLevel2State = DisplayState.None;
                this.levelInfoPanel.QualityLevel3State = DisplayState.None;
                this.levelInfoPanel.Node1State = DisplayState.None;
                this.levelInfoPanel.Node2State = DisplayState.None;
                this.levelInfoPanel.Node3State = DisplayState.None;
                // A null value throws here, after the list has already been cleared.
                this.lblCode.Text = faultInformation.CodeDescription;
                // Shows the failing stage's description beneath the Ort heading.
                this.lblLocation.Text = faultInformation.QualityLevelDescription;
                // Checks pass in order, so every node before the failing level shows Success and
                // the failing one shows Error. A level outside these three cases leaves all nodes
                // at None from the reset above.
                switch (faultInformation.Level)
                {
                    case Level.Transmission:
                        this.levelInfoPanel.Node1State = DisplayState.Error;
                        break;

                    // Node3 stays None here, from the reset, because processing never reached the
                    // third node.
                    case Level.Distributor:
                        this.levelInfoPanel.Node1State = DisplayState.Success;
                        this.levelInfoPanel.Node2State = DisplayState.Error;
                        break;

                    case Level.Institution:
                        this.levelInfoPanel.Node1State = DisplayState.Success;
                        this.levelInfoPanel.Node2State = DisplayState.Success;
                        this.levelInfoPanel.Node3State = DisplayState.Error;
                        break;
                }
                // The check stages follow the same cumulative pattern: earlier stages show Success
                // and the failing stage shows Error. Any other value leaves all three stages at
                // None from the reset above.
                switch (faultInformation.QualityLevel)
                {
                    case QualityLevelType.Level_1:
                        this.levelInfoPanel.QualityLevel1State = DisplayState.Error;
                        break;

                    // QualityLevel3State stays None for Level_2, as the third stage was never run.
                    case QualityLevelType.Level_2:
                        this.levelInfoPanel.QualityLevel1State = DisplayState.Success;
                        this.levelInfoPanel.QualityLevel2State = DisplayState.Error;
                        break;

                    case QualityLevelType.Level_3:
                        this.levelInfoPanel.QualityLevel1State = DisplayState.Success;
                        this.levelInfoPanel.QualityLevel2State = DisplayState.Success;
                        this.levelInfoPanel.QualityLevel3State = DisplayState.Error;
                        break;
                }

                // Rows appear in the collection's enumeration order. An empty collection leaves
                // the list empty after the clear above.
                foreach (NotificationInformation notification in faultInformation.Notifications)
                {
                    // The invariant-culture string form of Severity must be exactly "Error",
                    // "Warning" or "Info". Any other value throws KeyNotFoundException and stops
                    // the list part-way, after earlier items were already added.
                    Image image = this.dictStateImages[Convert.ToString(notification.Severity, CultureInfo.InvariantCulture)];
                    NavigationListItem item = new NavigationListItem();
                    // Every row with the same severity gets the same Image object from the
                    // dictionary, so rows must not dispose it; the page does that in Dispose.
                    item.Image = image;
                    // The values follow the column order set in the constructor: node, stage,
                    // code, message. The code is padded to four digits, so 42 becomes "0042",
                    // while codes above 9999 keep all their digits.
                    item.Values = new string[]
                    {
                        Convert.ToString(notification.Level, CultureInfo.CurrentCulture),
                        notification.QualityLevelDescription,
                        notification.Code.ToString("0000", CultureInfo.CurrentCulture),
                        notification.Description,
                    };
                    this.navigationList.AddItem(item);
                }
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
            // InitializeComponent never assigns components, so it stays null and this branch does
            // nothing. The work is done by base disposal and the image loop.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            // The images are released after base.Dispose has disposed the child controls,
            // including the list whose rows draw them, so no live control still refers to a
            // disposed image.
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
            this.lblCode = new System.Windows.Forms.Label();
            this.lblCodeDescription = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.lblLocationDescription = new System.Windows.Forms.Label();
            this.levelInfoPanel = new Syvevia.Elm.UserControls.LevelInfoPanel();
            this.navigationList = new Syvevia.Framework.NavigationList.NavigationList();
            this.SuspendLayout();
            // 
            // lblCode
            // 
            this.lblCode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCode.BackColor = System.Drawing.Color.Transparent;
            this.lblCode.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblCode.Location = new System.Drawing.Point(4, 49);
            this.lblCode.Margin = new System.Windows.Forms.Padding(0);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(307, 20);
            this.lblCode.TabIndex = 54;
            this.lblCode.Text = "Fehlercode";
            this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCodeDescription
            // 
            this.lblCodeDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCodeDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblCodeDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblCodeDescription.Location = new System.Drawing.Point(4, 29);
            this.lblCodeDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblCodeDescription.Name = "lblCodeDescription";
            this.lblCodeDescription.Size = new System.Drawing.Size(307, 20);
            this.lblCodeDescription.TabIndex = 53;
            this.lblCodeDescription.Text = "Fehlercode";
            this.lblCodeDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblMessage.ForeColor = System.Drawing.Color.Black;
            this.lblMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblMessage.Location = new System.Drawing.Point(3, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(0, 20);
            this.lblMessage.TabIndex = 52;
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocation
            // 
            this.lblLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLocation.BackColor = System.Drawing.Color.Transparent;
            this.lblLocation.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.lblLocation.Location = new System.Drawing.Point(4, 87);
            this.lblLocation.Margin = new System.Windows.Forms.Padding(0);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(307, 20);
            this.lblLocation.TabIndex = 56;
            this.lblLocation.Text = "Ort";
            this.lblLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocationDescription
            // 
            this.lblLocationDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLocationDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblLocationDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblLocationDescription.Location = new System.Drawing.Point(4, 69);
            this.lblLocationDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblLocationDescription.Name = "lblLocationDescription";
            this.lblLocationDescription.Size = new System.Drawing.Size(307, 20);
            this.lblLocationDescription.TabIndex = 55;
            this.lblLocationDescription.Text = "Ort";
            this.lblLocationDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // levelInfoPanel
            // 
            this.levelInfoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.levelInfoPanel.Institution = "Institution";
            this.levelInfoPanel.Location = new System.Drawing.Point(315, 29);
            this.levelInfoPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.levelInfoPanel.Name = "levelInfoPanel";
            this.levelInfoPanel.Node1State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.Node2State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.Node3State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.QualityLevel1State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.QualityLevel2State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.QualityLevel3State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.ShowInstitution = true;
            this.levelInfoPanel.Size = new System.Drawing.Size(298, 79);
            this.levelInfoPanel.TabIndex = 57;
            // 
            // navigationList
            // 
            this.navigationList.AllowWordWrap = false;
            this.navigationList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.navigationList.AutoScroll = true;
            this.navigationList.BackColor = System.Drawing.SystemColors.Window;
            this.navigationList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navigationList.CheckboxSize = 32;
            this.navigationList.GroupBackcolor = System.Drawing.SystemColors.Info;
            this.navigationList.GroupForecolor = System.Drawing.SystemColors.InfoText;
            this.navigationList.HeaderBackcolor = System.Drawing.SystemColors.ControlDark;
            this.navigationList.HeaderForecolor = System.Drawing.SystemColors.ControlText;
            this.navigationList.HighlightSelection = false;
            this.navigationList.ImageCheckboxChecked = null;
            this.navigationList.ImageCheckboxUnchecked = null;
            this.navigationList.ImageSize = 32;
            this.navigationList.ItemPadding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.navigationList.ItemRolloverColor = System.Drawing.SystemColors.Highlight;
            this.navigationList.ItemRolloverForecolor = System.Drawing.SystemColors.HighlightText;
            this.navigationList.ItemSelectedColor = System.Drawing.SystemColors.ActiveCaption;
            this.navigationList.ItemSelectedForecolor = System.Drawing.SystemColors.ActiveCaptionText;
            this.navigationList.Location = new System.Drawing.Point(7, 112);
            this.navigationList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.navigationList.Multiselect = false;
            this.navigationList.Name = "navigationList";
            this.navigationList.ShowCheckboxes = false;
            this.navigationList.ShowGroups = false;
            this.navigationList.ShowHeader = false;
            this.navigationList.Size = new System.Drawing.Size(605, 273);
            this.navigationList.TabIndex = 58;
            // 
            // PageFault
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.navigationList);
            this.Controls.Add(this.levelInfoPanel);
            this.Controls.Add(this.lblLocation);
            this.Controls.Add(this.lblLocationDescription);
            this.Controls.Add(this.lblCode);
            this.Controls.Add(this.lblCodeDescription);
            this.Controls.Add(this.lblMessage);
            this.Name = "PageFault";
            this.NextBitmapFile = "";
            this.NextEnabled = false;
            this.NextText = "";
            this.Size = new System.Drawing.Size(616, 390);
            this.Title = "XML verarbeiten";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
