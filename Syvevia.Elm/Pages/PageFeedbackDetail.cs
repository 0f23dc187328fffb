/*
 * Shows the outcome of one processed report for a single institution by rebuilding the whole page
 * each time an InstitutionState is assigned. The setter first resets the Next button, the error
 * labels, the confirmation panel, the list and the level panel. It then maps the distributor
 * status, its response code and the institution status to node and quality-level states, and
 * chooses what the Next button does. A fault, when present, then overrides those states and fills
 * the error labels. Fault notifications and then general notifications become rows in a
 * four-column list, each with a severity icon taken from images that the constructor loads and
 * Dispose releases.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;

using Syvevia.Elm.Entities;
using Syvevia.Framework.NavigationList;

using log4net;

using Syvevia.Elm.BusinessLogic;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Stellt den Bestätigungsdialog für die Freigabe nach der Verarbeitung einer ELM2.0 Meldung über SEDEX dar.
    /// </summary>
    internal class PageFeedbackDetail : Syvevia.Elm.UserControls.WizardPage
    {
        #region fields
        /// <summary>
        /// Logger keyed to the declaring type of this class, shared by all instances.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Hidden on every InstitutionState assignment and shown again only by
        /// ShowConfirmationPanel, which also copies the completion link, expiry, key and password
        /// into it.
        /// </summary>
        private Syvevia.Elm.UserControls.ConfirmationPanel confirmationPanel;
        private System.Windows.Forms.Panel pnlInfo;
        private Syvevia.Elm.UserControls.LevelInfoPanel levelInfoPanel;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblStatusDescription;
        /// <summary>
        /// Container for the three heading/text label pairs, shown only while the assigned state
        /// carries a fault; each pair inside it is revealed separately, only when its fault text is
        /// non-empty.
        /// </summary>
        private System.Windows.Forms.Panel pnlError;
        private System.Windows.Forms.Label lblLocation;
        private System.Windows.Forms.Label lblLocationDescription;
        private System.Windows.Forms.Label lblCode;
        private System.Windows.Forms.Label lblCodeDescription;
        private System.Windows.Forms.Label lblExtendedInfo;
        private System.Windows.Forms.Label lblExtendedInfoDescription;
        /// <summary>
        /// Gets one row per notification; the constructor replaces its columns, so the designer
        /// settings only govern its appearance.
        /// </summary>
        private Syvevia.Framework.NavigationList.NavigationList navigationList;
        /// <summary>
        /// Designer component container; Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion fields

        #region constructors

        #region PageFeedbackDetail

        /// <summary>
        /// Erstellt eine neue Instanz der Klasse PageFeedbackDetail.
        /// </summary>
        public PageFeedbackDetail()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // These override the designer's settings. They only hold if set after
            // InitializeComponent.
            this.navigationList.ShowHeader = true;
            this.navigationList.AllowWordWrap = true;

            // The icons are loaded at the list's ImageSize, so this has to run after
            // InitializeComponent. The keys must match the Severity names looked up in the
            // InstitutionState setter.
            this.dictStateImages.Add("Error", BitmapUtilities.LoadBitmap("delete.ico", navigationList.ImageSize));
            this.dictStateImages.Add("Warning", BitmapUtilities.LoadBitmap("attention.ico", navigationList.ImageSize));
            this.dictStateImages.Add("Info", BitmapUtilities.LoadBitmap("information.ico", navigationList.ImageSize));

            // The four columns added here define the order the value arrays in the
            // InstitutionState setter must follow.
            this.navigationList.Columns.Clear();

            // The node and level columns size themselves by character count, so short values keep
            // these columns narrow.
            this.navigationList.Columns.Add(new NavigationListColumn()
            {
                Header = "Knoten",
                AutosizeMode = NavigationListColumnAutosizeMode.NumberOfCharacters
            });

            this.navigationList.Columns.Add(new NavigationListColumn()
            {
                Header = "Stufe",
                AutosizeMode = NavigationListColumnAutosizeMode.NumberOfCharacters
            });

            // The code column has a fixed width for four-digit codes. The message column fills the
            // remaining space.
            this.navigationList.Columns.Add(new NavigationListColumn()
            {
                Header = "Code",
                AutosizeMode = NavigationListColumnAutosizeMode.Fixed,
                Width = 60
            });

            // Fill gives the message column whatever width the first three columns leave, so long
            // descriptions get the most room.
            this.navigationList.Columns.Add(new NavigationListColumn()
            {
                Header = "Meldung",
                AutosizeMode = NavigationListColumnAutosizeMode.Fill
            });
        }

        #endregion PageFeedbackDetail

        #endregion constructors

        #region protected member methods

        #region BackNavigationButtonPressed

        /// <summary>
        /// Adds no behaviour of its own; Back navigation is handled entirely by the base wizard
        /// page.
        /// </summary>
        public override void BackNavigationButtonPressed()
        {
            base.BackNavigationButtonPressed();
        }

        #endregion BackNavigationButtonPressed

        #region NextNavigationButtonPressed

        /// <summary>
        /// Adds no behaviour of its own; Next navigation is handled entirely by the base wizard
        /// page.
        /// </summary>
        public override void NextNavigationButtonPressed()
        {
            base.NextNavigationButtonPressed();
        }

        #endregion NextNavigationButtonPressed

        #endregion protected member methods

        #region public member methods
        /// <summary>
        /// Last assigned state; the setter and ShowConfirmationPanel both read this field rather
        /// than a parameter.
        /// </summary>
        private Entities.InstitutionState institutionState = null;
        /// <summary>
        /// Maps a severity name to its icon. It is filled once in the constructor and only read
        /// afterwards, so every list row with the same severity shares one Image instance, which
        /// Dispose releases.
        /// </summary>
        private Dictionary<string, Image> dictStateImages = new Dictionary<string, Image>();

        /// <summary>
        /// Gets or sets the institution state.
        /// </summary>
        /// <value>The institution state.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public Entities.InstitutionState InstitutionState
        {
            // Value must not be null, since it is dereferenced right away. Each assignment
            // rebuilds the whole page, so every control this page can show or hide is reset first
            // and nothing from the previous institution is left behind.
            set
            {
                // Stored first, because ShowConfirmationPanel, called later in this setter, reads
                // the field and would otherwise see the previous institution.
                institutionState = value;

                #region Button
                // The Next button starts out disabled and blank. Only the institution states
                // handled below turn it back on.
                this.NextBitmapFile = "";
                this.NextText = "";
                this.NextEnabled = false;
                #endregion Button

                // Every optional error label and the confirmation panel start hidden; the branches
                // below reveal only those the new state needs.
                this.pnlError.Visible = false;
                this.lblExtendedInfoDescription.Visible = false;
                this.lblExtendedInfo.Visible = false;
                this.lblLocationDescription.Visible = false;
                this.lblLocation.Visible = false;
                this.lblCodeDescription.Visible = false;
                this.lblCode.Visible = false;
                this.confirmationPanel.Visible = false;

                // Rows and institution text from the previous assignment are dropped here, so the
                // foreach loops below start from an empty list.
                this.navigationList.ClearItems();
                this.levelInfoPanel.ClearInstitution();
                // All three quality levels start at None; only the Success-type institution
                // branches or a fault's QualityLevel change them.
                this.levelInfoPanel.QualityLevel1State = DisplayState.None;
                this.levelInfoPanel.QualityLevel2State = DisplayState.None;
                this.levelInfoPanel.QualityLevel3State = DisplayState.None;
                // The first node starts as Success. It changes only when a fault names the
                // transmission level as its source.
                this.levelInfoPanel.Node1State = DisplayState.Success;
                this.levelInfoPanel.Node2State = DisplayState.None;
                this.levelInfoPanel.Node3State = DisplayState.None;

                // Without an addressee the institution text stays empty, as left by
                // ClearInstitution above.
                if ( institutionState.Addessee != null )
                {
                    this.levelInfoPanel.Institution = institutionState.Addessee.ToInstitutionDescription();
                }

                // Default status text; a fault with non-empty end-user information replaces it
                // further down.
                this.lblStatus.Text = this.institutionState.StatusMessage;

                // Only a successful distributor result goes on to look at the institution status.
                // Reject, processing and error leave the third node and the quality levels at
                // None.
                switch ( institutionState.DistributorStatus )
                {
                    // Each distributor result sets only the second node. For example, NotAvailable
                    // shows node 2 as Stop, node 3 and the quality levels stay None, and Next
                    // stays disabled.
                    case ItemChoiceType2.NotAvailable:
                        levelInfoPanel.Node2State = DisplayState.Stop;
                        break;
                    // Example: RequestPending shows node 2 as Processing, leaves node 3 at None
                    // and keeps Next disabled.
                    case ItemChoiceType2.RequestPending:
                        levelInfoPanel.Node2State = DisplayState.Processing;
                        break;
                    case ItemChoiceType2.ErrorResponse:
                        levelInfoPanel.Node2State = DisplayState.Error;
                        break;
                    case ItemChoiceType2.SuccessResponse:
                        // Response codes other than these two leave the second node at None.
                        switch ( institutionState.DistributorSuccessResponseCode )
                        {
                            case ResponseCodeType.ok:
                                levelInfoPanel.Node2State = DisplayState.Success;
                                break;
                            case ResponseCodeType.warning:
                                levelInfoPanel.Node2State = DisplayState.Attention;
                                break;
                        }

                        // Evaluated whatever the response code was, so a warning response still
                        // fills node 3 and the quality levels, while node 2 shows Attention.
                        switch ( institutionState.InstitutionStatus )
                        {
                            // All three quality levels count as passed here, and node 3 shows only
                            // Information, not Success.
                            case InstitutionStatusValue.NotSupported:
                                levelInfoPanel.Node3State = DisplayState.Information;
                                levelInfoPanel.QualityLevel1State = DisplayState.Success;
                                levelInfoPanel.QualityLevel2State = DisplayState.Success;
                                levelInfoPanel.QualityLevel3State = DisplayState.Success;
                                this.ShowConfirmationPanel();
                                #region Button
                                // Manual confirmation is offered only when completion data exists.
                                // It is disabled once ManualCompletion is already set.
                                if ( institutionState.CompletionAndResult != null )
                                {
                                    this.NextBitmapFile = "ok.ico";
                                    this.NextText = "Manuell\nBestätigt";
                                    this.NextEnabled = !institutionState.ManualCompletion;
                                }
                                #endregion Button
                                break;
                            // Quality levels stay None here; Next is turned into the status query.
                            case InstitutionStatusValue.Processing:
                                levelInfoPanel.Node3State = DisplayState.Processing;
                                this.ShowStatusButton();
                                break;
                            // This state shows both the confirmation link and the status query.
                            // ShowStatusButton runs last, so Next becomes the status query.
                            case InstitutionStatusValue.CompletionReleaseIsMissing:
                                levelInfoPanel.Node3State = DisplayState.Information;
                                levelInfoPanel.QualityLevel1State = DisplayState.Success;
                                levelInfoPanel.QualityLevel2State = DisplayState.Success;
                                levelInfoPanel.QualityLevel3State = DisplayState.Success;
                                this.ShowConfirmationPanel();
                                this.ShowStatusButton();
                                break;
                            // Quality levels stay None and Next stays disabled; only a fault's
                            // QualityLevel below can change the quality levels.
                            case InstitutionStatusValue.Error:
                                levelInfoPanel.Node3State = DisplayState.Error;
                                break;
                            // The only branch that marks node 3 as Success; together with DIAS
                            // processing it is also the only branch that offers the DIAS button.
                            case InstitutionStatusValue.Success:
                                levelInfoPanel.Node3State = DisplayState.Success;
                                levelInfoPanel.QualityLevel1State = DisplayState.Success;
                                levelInfoPanel.QualityLevel2State = DisplayState.Success;
                                levelInfoPanel.QualityLevel3State = DisplayState.Success;
                                // Without DIAS processing, Next stays disabled from the reset
                                // above.
                                if ( institutionState.ProcessInDIAS )
                                {
                                    #region Button
                                    this.NextBitmapFile = "Dias.ico";
                                    this.NextText = "DIAS";
                                    this.NextEnabled = true;
                                    #endregion Button
                                }

                                break;
                        }

                        break;
                }

                // This block runs after the status switch, so the fault's level and quality level
                // override the node and quality states set there.
                if ( institutionState.Fault != null )
                {
                    // The panel becomes visible even when all four fault texts are empty; it then
                    // contains no visible labels.
                    this.pnlError.Visible = true;
                    
                    if ( !String.IsNullOrEmpty(institutionState.Fault.ErrorEndUserInformation) )
                    {
                        // An empty end-user text keeps the StatusMessage already shown.
                        this.lblStatus.Text = institutionState.Fault.ErrorEndUserInformation ;
                    }
                    // Each block below shows its heading label together with its text label; the
                    // heading keeps the text set in InitializeComponent and only the text label is
                    // overwritten.
                    if ( !String.IsNullOrEmpty( institutionState.Fault.ErrorDetailInformation) )
                    {
                        this.lblExtendedInfoDescription.Visible = true;
                        this.lblExtendedInfo.Visible = true;
                        this.lblExtendedInfo.Text = institutionState.Fault.ErrorDetailInformation;
                    }
                    if ( !String.IsNullOrEmpty(institutionState.Fault.CodeDescription))
                    {
                        this.lblCodeDescription.Visible = true;
                        this.lblCode.Visible = true;
                        this.lblCode.Text = institutionState.Fault.CodeDescription ;
                    }
                    if ( !String.IsNullOrEmpty(institutionState.Fault.QualityLevelDescription))
                    {
                        this.lblLocationDescription.Visible = true;
                        this.lblLocation.Visible = true;
                        this.lblLocation.Text = institutionState.Fault.QualityLevelDescription ;
                    }

                    // With Dock.Top, the control at the front of the z-order is docked last and
                    // sits lowest. This call order stacks the pairs top to bottom as extended
                    // info, location, code, each heading above its text.
                    this.lblExtendedInfoDescription.BringToFront();
                    this.lblExtendedInfo.BringToFront();
                    this.lblLocationDescription.BringToFront();
                    this.lblLocation.BringToFront();
                    this.lblCodeDescription.BringToFront();
                    this.lblCode.BringToFront();

                    // A level not listed here leaves the node states as the status switch set
                    // them. Example: a Distributor fault after a SuccessResponse with code ok
                    // turns node 2 from Success to Error.
                    switch ( institutionState.Fault.Level)
                    {
                        case Level.Transmission:
                            levelInfoPanel.Node1State = DisplayState.Error;
                            break;
                        case Level.Distributor:
                            levelInfoPanel.Node2State = DisplayState.Error;
                            break;
                        case Level.Institution:
                            levelInfoPanel.Node3State = DisplayState.Error;
                            break;
                    }

                    // A failed quality level marks the levels before it as passed and clears the
                    // ones after it.
                    switch ( institutionState.Fault.QualityLevel )
                    {
                        case QualityLevelType.Level_1:
                            levelInfoPanel.QualityLevel1State = DisplayState.Error;
                            levelInfoPanel.QualityLevel2State = DisplayState.None;
                            levelInfoPanel.QualityLevel3State = DisplayState.None;
                            break;
                        case QualityLevelType.Level_2:
                            levelInfoPanel.QualityLevel1State = DisplayState.Success;
                            levelInfoPanel.QualityLevel2State = DisplayState.Error;
                            levelInfoPanel.QualityLevel3State = DisplayState.None;
                            break;
                        case QualityLevelType.Level_3:
                            levelInfoPanel.QualityLevel1State = DisplayState.Success;
                            levelInfoPanel.QualityLevel2State = DisplayState.Success;
                            levelInfoPanel.QualityLevel3State = DisplayState.Error;
                            break;
                        // Unknown clears all three quality levels, overriding any Success set by
                        // the status switch; a value not listed here leaves them as that switch
                        // set them.
                        case QualityLevelType.Unknown:
                            levelInfoPanel.QualityLevel1State = DisplayState.None;
                            levelInfoPanel.QualityLevel2State = DisplayState.None;
                            levelInfoPanel.QualityLevel3State = DisplayState.None;
                            break;
                    }

                    // Fault notifications are listed before the general notifications.
                    // Fault.Notifications must not be null when a fault is present.
                    foreach (NotificationInformation ni in institutionState.Fault.Notifications ) 
                    {
                        // The string form of Severity must equal one of the keys added in the
                        // constructor ("Error", "Warning", "Info"). Otherwise the indexer throws
                        // KeyNotFoundException.
                        Image imgState = dictStateImages[Convert.ToString(ni.Severity, CultureInfo.InvariantCulture)];

                        // A new item per notification, so rows never share value arrays.
                        NavigationListItem li = new NavigationListItem();
                        li.Image = imgState;
                        // Values follow the column order set in the constructor: node, level,
                        // code, message. A code of 42 is shown as "0042".
                        li.Values = new string[] { 
                        Convert.ToString(ni.Level, CultureInfo.CurrentCulture), 
                        ni.QualityLevelDescription, 
                        ni.Code.ToString("0000", CultureInfo.CurrentCulture), 
                        ni.Description };
                        navigationList.AddItem(li);
                    }

                }
                // Notifications must not be null. An empty list simply adds no rows.
                foreach (NotificationInformation ni in institutionState.Notifications)
                {
                    // Same severity lookup as for fault rows; a severity name outside the three
                    // keys throws here as well.
                    Image imgState = dictStateImages[Convert.ToString(ni.Severity, CultureInfo.InvariantCulture)];

                    NavigationListItem li = new NavigationListItem();
                    li.Image = imgState;
                    // Same column order as the fault rows. Code 7 becomes "0007"; a code with more
                    // than four digits, such as 12345, is printed in full.
                    li.Values = new string[] { 
                        Convert.ToString(ni.Level, CultureInfo.InvariantCulture), 
                        ni.QualityLevelDescription, 
                        ni.Code.ToString("0000", CultureInfo.CurrentCulture), 
                        ni.Description
                    };

                    navigationList.AddItem(li);
                }
            }
        }

        #endregion public member methods

        #region private member methods

        #region ShowConfirmationPanel
        /// <summary>
        /// Does nothing without completion data. When that data exists, Completion and Credentials
        /// must both be non-null.
        /// </summary>
        private void ShowConfirmationPanel()
		{
            // Checked here, so both branches that call this method can do so without testing for
            // completion data themselves.
            if ( institutionState.CompletionAndResult != null )
            {
                this.confirmationPanel.Visible = true;
                // Link, expiry, key and password all come from the same completion data, so the
                // panel always shows one consistent set.
                this.confirmationPanel.ConfirmationLink = institutionState.CompletionAndResult.Completion.Url;
                this.confirmationPanel.EndTime = institutionState.CompletionAndResult.Completion.ExpiryDate;
                this.confirmationPanel.Key = institutionState.CompletionAndResult.Credentials.Key;
                this.confirmationPanel.Password = institutionState.CompletionAndResult.Credentials.Password;
            }
		}
        #endregion ShowConfirmationPanel

        #region ShowStatusButton
        /// <summary>
        /// Sets the Next button to query the status again. It overwrites any Next setup made
        /// earlier in the same assignment.
        /// </summary>
        private void ShowStatusButton()
		{
            #region Button
            // Same icon, text and enabled state whichever branch calls this, so Next always means
            // the status query after it runs.
            this.NextBitmapFile = "feedback.ico";
            this.NextText = "Status\nabfragen";
            this.NextEnabled = true;
            #endregion Button
		}
        #endregion ShowStatusButton 

        #endregion private member methods

        #region Component Designer generated code

        #region Dispose
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // The designer container starts as null, so this check guards the call.
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            // Base disposal runs before the images are released, so the child controls, including
            // the list whose rows use these images, are disposed first.
            base.Dispose( disposing );
            // Images are released only on explicit disposal, not from a finalizer, matching the
            // standard Dispose(bool) pattern.
            if ( disposing )
            {
                // The state images are loaded by this page and held by no one else.
                foreach ( Image image in this.dictStateImages.Values )
                {
                    image.Dispose();
                }
            }
        }
        #endregion Dispose

        #region InitializeComponent
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.confirmationPanel = new Syvevia.Elm.UserControls.ConfirmationPanel();
            this.pnlInfo = new System.Windows.Forms.Panel();
            this.levelInfoPanel = new Syvevia.Elm.UserControls.LevelInfoPanel();
            this.pnlError = new System.Windows.Forms.Panel();
            this.lblExtendedInfo = new System.Windows.Forms.Label();
            this.lblExtendedInfoDescription = new System.Windows.Forms.Label();
            this.lblLocation = new System.Windows.Forms.Label();
            this.lblLocationDescription = new System.Windows.Forms.Label();
            this.lblCode = new System.Windows.Forms.Label();
            this.lblCodeDescription = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblStatusDescription = new System.Windows.Forms.Label();
            this.navigationList = new Syvevia.Framework.NavigationList.NavigationList();
            this.pnlInfo.SuspendLayout();
            this.pnlError.SuspendLayout();
            this.SuspendLayout();
            // 
            // confirmationPanel
            // 
            this.confirmationPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.confirmationPanel.ConfirmationLink = "Confirmation-Link";
            this.confirmationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.confirmationPanel.EndTime = new System.DateTime(2014, 7, 3, 10, 51, 13, 413);
            this.confirmationPanel.Key = "";
            this.confirmationPanel.Location = new System.Drawing.Point(0, 160);
            this.confirmationPanel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.confirmationPanel.Name = "confirmationPanel";
            this.confirmationPanel.Password = "";
            this.confirmationPanel.Size = new System.Drawing.Size(672, 164);
            this.confirmationPanel.TabIndex = 57;
            // 
            // pnlInfo
            // 
            this.pnlInfo.AutoSize = true;
            this.pnlInfo.Controls.Add(this.levelInfoPanel);
            this.pnlInfo.Controls.Add(this.pnlError);
            this.pnlInfo.Controls.Add(this.lblStatus);
            this.pnlInfo.Controls.Add(this.lblStatusDescription);
            this.pnlInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlInfo.Location = new System.Drawing.Point(0, 0);
            this.pnlInfo.Name = "pnlInfo";
            this.pnlInfo.Size = new System.Drawing.Size(672, 160);
            this.pnlInfo.TabIndex = 58;
            // 
            // levelInfoPanel
            // 
            this.levelInfoPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.levelInfoPanel.Institution = "Institution";
            this.levelInfoPanel.Location = new System.Drawing.Point(374, 0);
            this.levelInfoPanel.Name = "levelInfoPanel";
            this.levelInfoPanel.Node1State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.Node2State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.Node3State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.QualityLevel1State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.QualityLevel2State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.QualityLevel3State = Syvevia.Elm.Entities.DisplayState.None;
            this.levelInfoPanel.ShowInstitution = true;
            this.levelInfoPanel.Size = new System.Drawing.Size(298, 79);
            this.levelInfoPanel.TabIndex = 59;
            // 
            // pnlError
            // 
            this.pnlError.AutoSize = true;
            this.pnlError.Controls.Add(this.lblExtendedInfo);
            this.pnlError.Controls.Add(this.lblExtendedInfoDescription);
            this.pnlError.Controls.Add(this.lblLocation);
            this.pnlError.Controls.Add(this.lblLocationDescription);
            this.pnlError.Controls.Add(this.lblCode);
            this.pnlError.Controls.Add(this.lblCodeDescription);
            this.pnlError.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlError.Location = new System.Drawing.Point(0, 40);
            this.pnlError.Name = "pnlError";
            this.pnlError.Size = new System.Drawing.Size(672, 120);
            this.pnlError.TabIndex = 60;
            // 
            // lblExtendedInfo
            // 
            this.lblExtendedInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblExtendedInfo.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblExtendedInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExtendedInfo.Location = new System.Drawing.Point(0, 100);
            this.lblExtendedInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lblExtendedInfo.Name = "lblExtendedInfo";
            this.lblExtendedInfo.Size = new System.Drawing.Size(672, 20);
            this.lblExtendedInfo.TabIndex = 62;
            this.lblExtendedInfo.Text = "Weitere Informationen";
            this.lblExtendedInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblExtendedInfoDescription
            // 
            this.lblExtendedInfoDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblExtendedInfoDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblExtendedInfoDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExtendedInfoDescription.Location = new System.Drawing.Point(0, 80);
            this.lblExtendedInfoDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblExtendedInfoDescription.Name = "lblExtendedInfoDescription";
            this.lblExtendedInfoDescription.Size = new System.Drawing.Size(672, 20);
            this.lblExtendedInfoDescription.TabIndex = 61;
            this.lblExtendedInfoDescription.Text = "Weitere Informationen";
            this.lblExtendedInfoDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocation
            // 
            this.lblLocation.BackColor = System.Drawing.Color.Transparent;
            this.lblLocation.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLocation.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLocation.Location = new System.Drawing.Point(0, 60);
            this.lblLocation.Margin = new System.Windows.Forms.Padding(0);
            this.lblLocation.Name = "lblLocation";
            this.lblLocation.Size = new System.Drawing.Size(672, 20);
            this.lblLocation.TabIndex = 60;
            this.lblLocation.Text = "Ort";
            this.lblLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLocationDescription
            // 
            this.lblLocationDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblLocationDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblLocationDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLocationDescription.Location = new System.Drawing.Point(0, 40);
            this.lblLocationDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblLocationDescription.Name = "lblLocationDescription";
            this.lblLocationDescription.Size = new System.Drawing.Size(672, 20);
            this.lblLocationDescription.TabIndex = 59;
            this.lblLocationDescription.Text = "Ort";
            this.lblLocationDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCode
            // 
            this.lblCode.BackColor = System.Drawing.Color.Transparent;
            this.lblCode.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCode.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCode.Location = new System.Drawing.Point(0, 20);
            this.lblCode.Margin = new System.Windows.Forms.Padding(0);
            this.lblCode.Name = "lblCode";
            this.lblCode.Size = new System.Drawing.Size(672, 20);
            this.lblCode.TabIndex = 58;
            this.lblCode.Text = "Fehlercode";
            this.lblCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCodeDescription
            // 
            this.lblCodeDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblCodeDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblCodeDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCodeDescription.Location = new System.Drawing.Point(0, 0);
            this.lblCodeDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblCodeDescription.Name = "lblCodeDescription";
            this.lblCodeDescription.Size = new System.Drawing.Size(672, 20);
            this.lblCodeDescription.TabIndex = 57;
            this.lblCodeDescription.Text = "Fehlercode";
            this.lblCodeDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatus
            // 
            this.lblStatus.BackColor = System.Drawing.Color.Transparent;
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblStatus.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(0, 20);
            this.lblStatus.Margin = new System.Windows.Forms.Padding(0);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(672, 20);
            this.lblStatus.TabIndex = 58;
            this.lblStatus.Text = "Status";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStatusDescription
            // 
            this.lblStatusDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblStatusDescription.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblStatusDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatusDescription.Location = new System.Drawing.Point(0, 0);
            this.lblStatusDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblStatusDescription.Name = "lblStatusDescription";
            this.lblStatusDescription.Size = new System.Drawing.Size(672, 20);
            this.lblStatusDescription.TabIndex = 57;
            this.lblStatusDescription.Text = "Status";
            this.lblStatusDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.navigationList.HighlightSelection = false;
            this.navigationList.ImageCheckboxChecked = null;
            this.navigationList.ImageCheckboxUnchecked = null;
            this.navigationList.ImageSize = 32;
            this.navigationList.ItemPadding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.navigationList.ItemRolloverColor = System.Drawing.SystemColors.Highlight;
            this.navigationList.ItemRolloverForecolor = System.Drawing.SystemColors.HighlightText;
            this.navigationList.ItemSelectedColor = System.Drawing.SystemColors.ActiveCaption;
            this.navigationList.ItemSelectedForecolor = System.Drawing.SystemColors.ActiveCaptionText;
            this.navigationList.Location = new System.Drawing.Point(0, 324);
            this.navigationList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.navigationList.Multiselect = false;
            this.navigationList.Name = "navigationList";
            this.navigationList.ShowCheckboxes = false;
            this.navigationList.ShowGroups = false;
            this.navigationList.ShowHeader = false;
            this.navigationList.Size = new System.Drawing.Size(672, 94);
            this.navigationList.TabIndex = 59;
            // 
            // PageFeedbackDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.navigationList);
            this.Controls.Add(this.confirmationPanel);
            this.Controls.Add(this.pnlInfo);
            this.Name = "PageFeedbackDetail";
            this.NextEnabled = false;
            this.Size = new System.Drawing.Size(672, 418);
            this.TitleBitmapFile = "send.ico";
            this.pnlInfo.ResumeLayout(false);
            this.pnlInfo.PerformLayout();
            this.pnlError.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion InitializeComponent

        #endregion Component Designer generated code
    }
}
