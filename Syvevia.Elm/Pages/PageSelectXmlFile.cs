/*
 * Lets the user pick an XML file through a browse dialog or drag-and-drop, then choose a follow-up
 * action from a navigation list. Picking a file only stores the path in the read-only text box and
 * reports a LoadXmlAction. The TransmissionHandler setter rebuilds the list of offered actions
 * from the document's validity, result flag, salary standard version and report count, and enables
 * Next only when something is offered. Next checks the file, the document and the selection in
 * that order, then maps the chosen item's key to a result action.
 */
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Framework.NavigationList;
using System;
using System.Linq;
using System.Windows.Forms;
using Syvevia.Elm.UserControls;
using Brirelio.Elm;
using System.Security;
using log4net;
using System.Diagnostics;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Page to select a xml files to convert (amount data update)
    /// Bitmap:                         xml.ico
    /// Title:                          XML verarbeiten
    /// NextEnabled (initial):          false
    /// </summary>
    internal partial class PageSelectXmlFile : WizardPage
    {
        /// <summary>
        /// These keys are stored as the items' Name values and are what NextNavigationButtonPressed
        /// switches on, so each must stay unique; the key named for the XML prettier belongs to the
        /// DIAS item and maps to XmlPrettierAction.
        /// </summary>
        private const string ReportListItemKey = "lvwiReport";
        private const string XmlPrettierListItemKey = "lvwiXmlPrettier";
        private const string XmlListItemKey = "lvwiXml";

        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);



        #region Fields

        /// <summary>
        /// Each item is built once in the constructor and then added or removed by SetListItem;
        /// none is in the list until TransmissionHandler is assigned.
        /// </summary>
        private NavigationListItem reportItem = null;
        private NavigationListItem xmlProcessItem = null;
        private NavigationListItem diasItem = null;

        /// <summary>
        /// Starts as an empty document, so Next has an object to ask IsValid of before any file has
        /// been loaded.
        /// </summary>
        private TransmissionDocument transmissionHandler = null;
        #endregion
        public PageSelectXmlFile()
        {
            InitializeComponent();


            transmissionHandler = new TransmissionDocument();

            // Replaces the image that InitializeComponent loaded from the resources.
            this.tcmdBrowse.Image = BitmapUtilities.LoadBitmap("browseFolder.ico", 32);
            this.tcmdBrowse.Click += new System.EventHandler(this.tcmdBrowse_Click);

            navigationList.OnItemDoubleClicked += navigationList_OnItemDoubleClicked;


            // Each item carries a single value, so one column that fills the width is enough.
            this.navigationList.Columns.Add(new Syvevia.Framework.NavigationList.NavigationListColumn
            {
                AutosizeMode = Syvevia.Framework.NavigationList.NavigationListColumnAutosizeMode.FillAvailableSpace
            });

            // Extended Report
            this.reportItem = new Syvevia.Framework.NavigationList.NavigationListItem();
            this.reportItem.Name = PageSelectXmlFile.ReportListItemKey;
            this.reportItem.Values = new string[] { "Bericht erstellen" };
            this.reportItem.Image = BitmapUtilities.LoadBitmap("report.ico", this.navigationList.ImageSize);

            // Process XML
            this.xmlProcessItem = new Syvevia.Framework.NavigationList.NavigationListItem();
            this.xmlProcessItem.Name = PageSelectXmlFile.XmlListItemKey;
            this.xmlProcessItem.Values = new string[] { "Übermittlung starten" };
            this.xmlProcessItem.Image = BitmapUtilities.LoadBitmap("xml.ico", this.navigationList.ImageSize);
            // Marked as selected at creation, so it is the preselected choice when it is shown.
            this.xmlProcessItem.Selected = true;

            // To DIAS
            this.diasItem = new Syvevia.Framework.NavigationList.NavigationListItem();
            this.diasItem.Name = PageSelectXmlFile.XmlPrettierListItemKey;
            this.diasItem.Values = new string[] { "In DIAS Verarbeiten" };
            this.diasItem.Image = BitmapUtilities.LoadBitmap("Dias.ico", this.navigationList.ImageSize);
        }


        /// <summary>
        /// Adding and removing are guarded by Contains, so the same item is never added twice and a
        /// missing item is never removed; this lets the TransmissionHandler setter hide everything
        /// and re-add freely.
        /// </summary>
        private void SetListItem(NavigationListItem item, bool visible)
        {
            if (visible)
            {
                // show 
                if (!this.navigationList.Items.Contains(item))
                {
                    this.navigationList.AddItem(item);
                }
            }
            else
            {
                // hide
                if (this.navigationList.Items.Contains(item))
                {
                    this.navigationList.RemoveItem(item);
                }
            }
        }
       
       
        // events
        private void navigationList_OnItemDoubleClicked(object sender, NavigationListEventArgs e)
        {
            // A double-click behaves exactly like Next, including all its checks.
            NextNavigationButtonPressed();
        }
        /// <summary>
        /// Event occurs when the file select button is pressed.
        /// </summary>
        private void tcmdBrowse_Click(object sender, EventArgs e)
        {
            // An empty or whitespace name leaves the current file and list unchanged.
            string filename = FileSystemUtilities.ShowFileDialog("XML-Datei wählen", "XML-Datei (*.xml)|*.xml");
            if (!String.IsNullOrWhiteSpace(filename))
            {
                LoadXmlFile(filename);
            }
        }

        /// <summary>
        /// The designer wires this to both the text box and the page itself; of several dropped
        /// files, only the first is loaded.
        /// </summary>
        private void tbXmlFile_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (files.Length > 0)
                {
                    LoadXmlFile(files[0]);
                }
            }
        }

        private void tbXmlFile_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // Without setting Effect, it stays None and the drop is refused, so DragDrop would
                // never fire; drags that carry no files keep that refusal.
                e.Effect = DragDropEffects.Link;
            }
        }
        public override void BackNavigationButtonPressed()
        {
            SetResult(new BackAction());
        }

        public override void NextNavigationButtonPressed()
        {
            // The checks run in order: path, document validity, then selection; the first two
            // failures reopen the browse dialog.
            if (String.IsNullOrWhiteSpace(this.tbXmlFile.Text))
            {
                ShowAttentionMessage("Keine Datei ausgewählt!");
                tcmdBrowse_Click(tcmdBrowse, EventArgs.Empty);
            }
            else if (transmissionHandler != null && !transmissionHandler.IsValid)
            {
                ShowAttentionMessage("Ausgewählte Datei ist ungültig!");
                tcmdBrowse_Click(tcmdBrowse, EventArgs.Empty);
            }
            else if (this.navigationList.SelectedItem == null)
            {
                ShowAttentionMessage("Sie haben keine Funktion gewählt!");
                this.navigationList.Focus();
            }
            else
            {
                // A name matching none of the keys sets no result, so the page stays open.
                switch (this.navigationList.SelectedItem.Name)
                {
                    case PageSelectXmlFile.XmlListItemKey:
                        SetResult(new ProcessXmlAction());
                        break;
                    case PageSelectXmlFile.ReportListItemKey:
                        SetResult(new GenerateReportsAction());
                        break;
                    case PageSelectXmlFile.XmlPrettierListItemKey:
                        SetResult(new XmlPrettierAction());
                        break;
                    default:
                        break;
                }
            }
        }

        private void LoadXmlFile(string file)
        {
            // The file is not read here; the page only records the path and reports LoadXmlAction.
            this.XmlFileName = file;
            SetResult(new LoadXmlAction());
        }

        public string XmlFileName
        {
            // Trimmed, so a whitespace-only path counts as no file in NextNavigationButtonPressed.
            get { return this.tbXmlFile.Text.Trim(); }
            set { this.tbXmlFile.Text = value; }
        }

        public TransmissionDocument TransmissionHandler
        {
            get { return transmissionHandler; }
            set
            {
                transmissionHandler = value;

                // All three items are hidden first so the list reflects only the new document.
                SetListItem(this.reportItem, false);
                SetListItem(this.xmlProcessItem, false);
                SetListItem(this.diasItem, false);


                // must be valid
                if (transmissionHandler.IsValid)
                {
                    // A document that contains a result offers only DIAS processing; without a
                    // result, transmission is offered only when SalaryStandardVersion is exactly
                    // "4", so "3" offers no process item.
                    if (transmissionHandler.ContainsResult)
                    {
                        // to dias
                        SetListItem(this.diasItem, true);
                    }
                    else
                    {
                        // still transmission
                        if (transmissionHandler.SalaryStandardVersion == "4")
                        {
                            SetListItem(this.xmlProcessItem, true);
                        }
                    }

                    // The report item depends only on the report count, whether or not the
                    // document has a result.
                    if (transmissionHandler.PossibleReports.Count > 0)
                    {
                        SetListItem(this.reportItem, true);
                    }
                }

                // An invalid document, or a valid one that qualifies for no item, leaves the list
                // empty and Next disabled.
                if (this.navigationList.Items.Count > 0)
                {
                    this.NextEnabled = true;
                }
                else
                {
                    this.NextEnabled = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
