/*
 * Builds the wizard's main menu page as a navigation list of seven entries and turns the chosen
 * entry into an action object. The constructor adds one column, hooks double-click and adds the
 * entries through AddItem, each under a Name key, then preselects the XML entry.
 * NextNavigationButtonPressed switches on the selected item's Name and passes the matching action
 * to SetResult. A double-click takes the same path as the Next button. The Name strings link
 * AddItem calls to switch cases, so a rename must change both places.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.UserControls;
using Syvevia.Framework.NavigationList;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Hauptmenü: XML verarbeiten, Rückmeldungen abfragen, Archiv, Einstellungen, Hilfe,
    /// Berichtsordner und Beenden.
    /// </summary>
    class PageMain : WizardPage
    {
        private Label lblMenu;
        private NavigationList navigationList;
        private IContainer components = null;

        public PageMain()
        {
            InitializeComponent();

            // One column set to fill the available space carries each item's single text value
            // across the full list width.
            this.navigationList.Columns.Add(new NavigationListColumn() { AutosizeMode = NavigationListColumnAutosizeMode.FillAvailableSpace });
            // Routing the double-click to NextNavigationButtonPressed lets one double-click act
            // like selecting an entry and pressing Next.
            this.navigationList.OnItemDoubleClicked += new EventHandler<NavigationListEventArgs>(navigationList_OnItemDoubleClicked);

            AddItem("lvwiLoadXml", "XML-Datei verarbeiten", "xml.ico");
            AddItem("lvwiCheckFeedback", "Rückmeldungen abfragen", "feedback.ico");
            AddItem("lvwiArchive", "Archiv anzeigen", "archive.ico");
            AddItem("lvwiSettings", "Einstellungen", "settings.ico");
            AddItem("lvwiHelp", "Hilfe", "information.ico");
            AddItem("lvwiReports", "Berichtsordner öffnen", "browseFolder.ico");
            AddItem("lvwiExit", "Beenden", "stop.ico");
            // Items is indexed by the Name given in AddItem, so this key must match the first
            // AddItem call exactly.
            this.navigationList.Items["lvwiLoadXml"].Selected = true;
        }

        /// <summary>
        /// The name is the key NextNavigationButtonPressed switches on, text becomes the item's
        /// only column value, and bitmapFile names the icon to load.
        /// </summary>
        private void AddItem(string name, string text, string bitmapFile)
        {
            NavigationListItem item = new NavigationListItem();
            item.Name = name;
            item.Values = new String[] { text };
            // The icon is loaded at the list's ImageSize, which InitializeComponent sets to 32
            // before the constructor calls AddItem.
            item.Image = BitmapUtilities.LoadBitmap(bitmapFile, this.navigationList.ImageSize);
            this.navigationList.AddItem(item);
        }

        void navigationList_OnItemDoubleClicked(object sender, NavigationListEventArgs e)
        {
            NextNavigationButtonPressed();
        }

        public override void NextNavigationButtonPressed()
        {
            // With no selection the page shows a notice, puts focus back on the list and returns
            // without calling SetResult.
            if (this.navigationList.SelectedItem == null)
            {
                ShowAttentionMessage("Es wurde keine Aktion ausgewählt.");
                this.navigationList.Focus();
                return;
            }

            // Each case string matches one AddItem name. A name with no case falls to default and
            // sets no result.
            switch (this.navigationList.SelectedItem.Name)
            {
                case "lvwiLoadXml":
                    SetResult(new LoadXmlAction());
                    break;
                case "lvwiCheckFeedback":
                    SetResult(new CheckFeedbackAction());
                    break;
                case "lvwiArchive":
                    SetResult(new ShowArchiveAction());
                    break;
                case "lvwiSettings":
                    SetResult(new SettingsAdvancedAction());
                    break;
                case "lvwiHelp":
                    SetResult(new ShowHelpAction());
                    break;
                case "lvwiReports":
                    SetResult(new ShowReportsAction());
                    break;
                case "lvwiExit":
                    SetResult(new ExitAction());
                    break;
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

        private void InitializeComponent()
        {
            this.lblMenu = new Label();
            this.navigationList = new NavigationList();
            this.SuspendLayout();
            // 
            // lblMenu
            // 
            this.lblMenu.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblMenu.AutoSize = true;
            this.lblMenu.BackColor = Color.Transparent;
            this.lblMenu.ForeColor = Color.Black;
            this.lblMenu.Location = new Point(3, 0);
            this.lblMenu.Name = "lblMenu";
            this.lblMenu.Size = new Size(192, 20);
            this.lblMenu.TabIndex = 21;
            this.lblMenu.Text = "Was möchten Sie tun?";
            this.lblMenu.TextAlign = ContentAlignment.MiddleLeft;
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
            this.navigationList.HighlightSelection = true;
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
            // PageMain
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.BackEnabled = false;
            this.Controls.Add(this.navigationList);
            this.Controls.Add(this.lblMenu);
            this.Name = "PageMain";
            this.Size = new Size(616, 390);
            this.Title = "Hauptmenü";
            this.TitleBitmapFile = "ELM2.ico";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
