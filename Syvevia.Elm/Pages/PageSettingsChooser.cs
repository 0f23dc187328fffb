/*
 * Offers the settings actions as a single-column navigation list. The selected item becomes an
 * action result when Next is pressed or an item is double-clicked. Item names link the list
 * entries to the switch in NextNavigationButtonPressed, so every name added in the constructor
 * needs a matching case there. The first entry is preselected, so Next works without a click.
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
    /// Auswahl der Einstellungen: Ersteinrichtung, Endpunkt, Interoperabilitätsprüfung und
    /// Zurücksetzen.
    /// </summary>
    class PageSettingsChooser : WizardPage
    {
        private Label lblMenu;
        private NavigationList navigationList;
        private IContainer components = null;

        public PageSettingsChooser()
        {
            InitializeComponent();

            // The one column fills the available width and holds the single text value that each
            // item carries.
            this.navigationList.Columns.Add(new NavigationListColumn() { AutosizeMode = NavigationListColumnAutosizeMode.FillAvailableSpace });
            this.navigationList.OnItemDoubleClicked += new EventHandler<NavigationListEventArgs>(navigationList_OnItemDoubleClicked);

            // AddItem uses navigationList and its ImageSize of 32 from InitializeComponent, so
            // these calls must come after it.
            AddItem("lvwiFirstStart", "Ersteinrichtung erneut durchführen", "group_1.ico");
            AddItem("lvwiEndpoint", "Endpunkt ändern", "certificate-ok.ico");
            AddItem("lvwiAdvancedBrirelio", "Interoperabilitätsprüfung", "test.ico");
            AddItem("lvwiReset", "Alle Einstellungen zurücksetzen", "delete.ico");
            // The item is looked up by its name, which must match the name given to AddItem above.
            this.navigationList.Items["lvwiFirstStart"].Selected = true;
        }

        private void AddItem(string name, string text, string bitmapFile)
        {
            NavigationListItem item = new NavigationListItem();
            item.Name = name;
            item.Values = new String[] { text };
            // The icon is loaded at the list's image size, so it matches the row layout.
            item.Image = BitmapUtilities.LoadBitmap(bitmapFile, this.navigationList.ImageSize);
            this.navigationList.AddItem(item);
        }

        /// <summary>
        /// A double-click takes the same path as Next, including the check for a selection.
        /// </summary>
        void navigationList_OnItemDoubleClicked(object sender, NavigationListEventArgs e)
        {
            NextNavigationButtonPressed();
        }

        /// <summary>
        /// Base navigation is not called here; the page ends by passing exactly one action to
        /// SetResult. A selected name that matches no case does nothing and keeps the page open.
        /// </summary>
        public override void NextNavigationButtonPressed()
        {
            if (this.navigationList.SelectedItem == null)
            {
                ShowAttentionMessage("Es wurde keine Aktion ausgewählt.");
                this.navigationList.Focus();
                return;
            }

            switch (this.navigationList.SelectedItem.Name)
            {
                case "lvwiFirstStart":
                    SetResult(new SettingsFirstStartAction());
                    break;
                case "lvwiEndpoint":
                    SetResult(new EndpointAction());
                    break;
                case "lvwiAdvancedBrirelio":
                    SetResult(new AdvancedBrirelioAction());
                    break;
                case "lvwiReset":
                    SetResult(new ResetAction());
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
            this.lblMenu.Text = "Welche Einstellungen möchten Sie bearbeiten?";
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
            // PageSettingsChooser
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.navigationList);
            this.Controls.Add(this.lblMenu);
            this.Name = "PageSettingsChooser";
            this.Size = new Size(616, 390);
            this.Title = "Einstellungen";
            this.TitleBitmapFile = "settings.ico";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
