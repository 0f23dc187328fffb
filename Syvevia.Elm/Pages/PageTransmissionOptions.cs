/*
 * Shows a wizard page of checkable transmission options in two groups: delivery mode and extra
 * options. A change handler keeps "online" and "offline" mutually exclusive by setting the other
 * item to the opposite state. It guards against its own nested events with a flag. The
 * replacement-message item exists only when the document contains no tax at source. Next reads the
 * same flag before looking that item up, then packs the check states into a SendXmlAction.
 */
#region

using System;
using System.Drawing;
using System.Reflection;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.UserControls;
using Syvevia.Framework.NavigationList;
using log4net;

#endregion

namespace Syvevia.Elm.Pages
{
	internal class PageTransmissionOptions : WizardPage
	{
		#region Members

		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private Syvevia.Framework.NavigationList.NavigationList navigationList;

    private bool disableEvent = false;
		private TransmissionDocument transmissionDocument = null;
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructors

		/// <summary>
		/// The document is kept for Next, which reads ContainsTaxAtSource from it again.
		/// </summary>
		public PageTransmissionOptions (TransmissionDocument transmissionDocument)
		{
			InitializeComponent ();

			if (transmissionDocument == null)
			{
				throw new ArgumentNullException ("transmissionDocument");
			}

			this.transmissionDocument = transmissionDocument;

      // There is a single column that always fits the width, so each item's one value string fills
      // the row.
      this.navigationList.Columns.Add(new NavigationListColumn() {
        AutosizeMode = NavigationListColumnAutosizeMode.AlwaysFit
      });

			// InitializeComponent sets checkboxes and groups to off. Both are switched on here,
			// after the designer values, so these settings win.
			this.navigationList.ShowCheckboxes = true;
			// Checkbox images are loaded at CheckboxSize (32 from the designer), so this must
			// follow InitializeComponent.
			this.navigationList.ImageCheckboxChecked = BitmapUtilities.LoadBitmap ("checkbox_checked.ico", this.navigationList.CheckboxSize);
			this.navigationList.ImageCheckboxUnchecked = BitmapUtilities.LoadBitmap ("checkbox_unchecked.ico", this.navigationList.CheckboxSize);

			this.navigationList.ShowGroups = true;
			
			var group1 = new NavigationListGroup ();
			var group2 = new NavigationListGroup ();

			group1.Title = "Übermittlungsart";
			group2.Title = "Optionen";

			var item1 = new NavigationListItem ();
			item1.Name = "lvwiSendOnline";
			item1.Values = new string[] { "Online senden (Standard)" };
			item1.Image = BitmapUtilities.LoadBitmap ("send.ico", this.navigationList.ImageSize);
			// Online starts checked and offline unchecked, matching the opposite-state rule the
			// handler maintains afterwards.
			item1.Checked = true;

			var item2 = new NavigationListItem ();
			item2.Name = "lvwiSendOffline";
			item2.Values = new string[] { "Offline (Speichern)" };
			item2.Image = BitmapUtilities.LoadBitmap ("save.ico", this.navigationList.ImageSize);

			var item3 = new NavigationListItem ();
			item3.Name = "lvwiSendAsTest";
			item3.Values = new string[] { "Als Test senden" };
			item3.Image = BitmapUtilities.LoadBitmap ("test.ico", this.navigationList.ImageSize);

			var item4 = new NavigationListItem ();
			item4.Name = "lvwiReplacementMessage";
			item4.Values = new string[] { "Als Ersatzmeldung senden" };
			item4.Image = BitmapUtilities.LoadBitmap ("replace.ico", this.navigationList.ImageSize);
			
			group1.AddItem (item1);
			group1.AddItem (item2);

			group2.AddItem (item3);
			
			// The replacement item is added only when the document has no tax at source.
			// NextNavigationButtonPressed tests the same flag first, so its lookup of this item is
			// skipped when the item is absent.
			if (!transmissionDocument.ContainsTaxAtSource)
			{
				group2.AddItem (item4);
			}

			this.navigationList.AddGroup (group1);
			this.navigationList.AddGroup (group2);

			// The handler is attached last, so setting item1.Checked during setup does not run it.
			this.navigationList.OnItemCheckedChanged += this.navigationList_OnItemCheckedChanged;
		}

		#endregion

		#region Events

		/// <summary>
		/// Setting the partner item's Checked can raise this event again. disableEvent makes that
		/// nested call do nothing, which stops the two items from toggling each other back and
		/// forth.
		/// </summary>
		private void navigationList_OnItemCheckedChanged (object sender, NavigationListEventArgs e)
		{
			if (!this.disableEvent)
			{
				this.disableEvent = true;
				try
				{
					if (e.Item.Name.Equals ("lvwiSendOnline", StringComparison.OrdinalIgnoreCase))
					{
						// For example, unchecking online sets offline to true, and the nested
						// event for offline is ignored.
						this.navigationList.Items["lvwiSendOffline"].Checked = !e.Item.Checked;
					}
					else if (e.Item.Name.Equals ("lvwiSendOffline", StringComparison.OrdinalIgnoreCase))
					{
						this.navigationList.Items["lvwiSendOnline"].Checked = !e.Item.Checked;
					}
				}
				catch (NullReferenceException)
				{ }

				this.disableEvent = false;
			}
		}

		#endregion

		#region WizardPage

		/// <summary>
		/// Delegates back navigation unchanged to the base page.
		/// </summary>
		public override void BackNavigationButtonPressed ()
		{
			base.BackNavigationButtonPressed ();
		}

		/// <summary>
		/// Online is not passed on; it is implied by SendOffline being false, because the handler
		/// keeps the two opposite.
		/// </summary>
		public override void NextNavigationButtonPressed ()
		{
			var action = new SendXmlAction
			{
				SendOffline = this.navigationList.Items["lvwiSendOffline"].Checked,
				SendAsReplacemessage = !this.transmissionDocument.ContainsTaxAtSource && this.navigationList.Items["lvwiReplacementMessage"].Checked,
				SendAsTest = this.navigationList.Items["lvwiSendAsTest"].Checked
			};

			this.SetResult (action);
		}

		#endregion

    protected override void Dispose (bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose ();
      }
      base.Dispose (disposing);
    }

    private void InitializeComponent ()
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
      // This size also sets the size of the checkbox images loaded in the constructor.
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
      this.navigationList.Location = new System.Drawing.Point(0, 0);
      this.navigationList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
      this.navigationList.Multiselect = false;
      this.navigationList.Name = "navigationList";
      this.navigationList.ShowCheckboxes = false;
      this.navigationList.ShowGroups = false;
      this.navigationList.ShowHeader = false;
      this.navigationList.Size = new System.Drawing.Size(480, 390);
      this.navigationList.TabIndex = 0;
      // 
      // PageTransmissionOptions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.navigationList);
      this.Name = "PageTransmissionOptions";
      this.Size = new System.Drawing.Size(480, 390);
      this.Title = "Einstellungen ...";
      this.TitleBitmapFile = "send.ico";
      this.ResumeLayout(false);

    }
  }
}
