/*
 * Hosts the wizard pages as a stack, shows the newest one, and copies its title, navigation
 * settings and messages into fixed areas of the window. Each added page gets a running number, and
 * each message records the number in effect when it appeared; removing a page compares the two to
 * decide whether the message goes too. A background check runs on a pool thread, stores new
 * feedback in AvailableFeedback and sends its announcement to the UI thread through ShowMessage.
 * Closing is refused until CloseWizard sets closeAllowed; before that, a close request only sets
 * PageClosed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DIAS.NetworkClient;
using log4net;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Pages;
using Syvevia.Elm.Properties;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm
{
    /// <summary>
    /// The main window: hosts the current wizard page under its title and the XML information,
    /// with the messages and the navigation buttons below it. A message stays until the user
    /// navigates. Closing the window while a process runs only marks the page closed; the window
    /// closes once the process has returned.
    /// </summary>
    internal class MainForm : Form, IWizardContainer, IBackgroundStatusFeedback
    {
        /// <summary>
        /// One logger for the type, used both on the UI thread and by the worker of the background
        /// check.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private Panel panelTitle;
        private Label pbTitle;
        private Label lblTitle;
        private Label lblXmlInfo;
        private Panel panelContent;
        private Panel panelMessage;
        private Label pbMessage;
        private Label lblMessage;
        private NavigationPanel navigationPanel;

        /// <summary>
        /// Pages in the order they were added; the last one is shown.
        /// </summary>
        private readonly List<IWizardPage> pages = new List<IWizardPage>();
        /// <summary>
        /// Maps each page on the stack to the value PagesShown had when the page was added; an
        /// entry is removed together with its page.
        /// </summary>
        private readonly Dictionary<IWizardPage, int> pageShownAt = new Dictionary<IWizardPage, int>();
        /// <summary>
        /// The value of PagesShown when the last message appeared; RemoveWizardPage compares it
        /// with pageShownAt.
        /// </summary>
        private int messageShownAt;
        /// <summary>
        /// Volatile because the worker thread clears it while the UI thread reads it through
        /// IsCheckInProgress.
        /// </summary>
        private volatile bool isCheckInProgress;
        /// <summary>
        /// Set only by CloseWizard; until then FormClosing cancels every close.
        /// </summary>
        private bool closeAllowed;

        public MainForm()
        {
            InitializeComponent();
            Text = Application.ProductName;
            Icon = BitmapUtilities.LoadIconSet("ELM2.ico").GetIconBySize(32);
            navigationPanel.BackClick += navigationPanel_BackClick;
            navigationPanel.NextClick += navigationPanel_NextClick;
            FormClosing += MainForm_FormClosing;
        }

        /// <summary>
        /// Counts the pages shown so far.
        /// </summary>
        internal int PagesShown { get; private set; }

        #region IWizardContainer

        public bool DisableClosing { get; set; }

        public bool PageClosed { get; set; }

        public void AddWizardPage(IWizardPage page)
        {
            pages.Add(page);
            // The counter only grows, so a page added later always has a larger number than any
            // page added before it, even after removals.
            pageShownAt[page] = ++PagesShown;
            // Subscribed for each page and unsubscribed in RemoveWizardPage, so a removed page's
            // events no longer reach the window.
            page.UpdatePageInfo += page_UpdatePageInfo;
            page.DisplayInformationMessage += page_DisplayInformationMessage;
            page.DisplayAttentionMessage += page_DisplayAttentionMessage;
            ShowPage(page);
        }

        public void RemoveWizardPage(IWizardPage page)
        {
            pages.Remove(page);
            // A message shown before this page was lasts as long as the page; one the page
            // raised itself stays for the next page. Wait pages don't count.
            if (!(page is PageWait) && messageShownAt < pageShownAt[page])
            {
                // Example: a message shown while PagesShown is 3, then a page added as number 4 is
                // removed; 3 < 4, so the message is cleared. Had that page shown the message
                // itself at number 4, 4 < 4 fails and the message stays.
                ClearMessage();
            }
            pageShownAt.Remove(page);
            page.UpdatePageInfo -= page_UpdatePageInfo;
            page.DisplayInformationMessage -= page_DisplayInformationMessage;
            page.DisplayAttentionMessage -= page_DisplayAttentionMessage;
            // Removes the control even when the removed page isn't the one on show; with no pages
            // left, the content area stays empty.
            panelContent.Controls.Remove(page.Control);
            if (pages.Count > 0)
            {
                ShowPage(pages[pages.Count - 1]);
            }
        }

        public void ShowInformationMessage(string message)
        {
            ShowInformationMessage(null, message);
        }

        public void ShowInformationMessage(IconSet icon, string message)
        {
            ShowMessage(icon ?? BitmapUtilities.LoadIconSet("information.ico"), message, SystemColors.Info);
        }

        public void ShowAttentionMessage(string message)
        {
            ShowAttentionMessage(null, message);
        }

        public void ShowAttentionMessage(IconSet icon, string message)
        {
            ShowMessage(icon ?? BitmapUtilities.LoadIconSet("attention.ico"), message, Color.MistyRose);
        }

        public void ClearXmlInfo()
        {
            SetXmlInfo(string.Empty);
        }

        public void UpdateXmlInfo(TransmissionDocument xml)
        {
            if (xml == null)
            {
                ClearXmlInfo();
            }
            else if (!xml.IsValid)
            {
                SetXmlInfo("Ungültige Datei: " + Path.GetFileName(xml.XmlFileName));
            }
            else
            {
                // Produces two lines: the company and declaration type, then the person count and
                // version. The company text comes from an ArchiveEntry wrapped around the
                // document, so it reads the same as for archived entries.
                SetXmlInfo(string.Format(CultureInfo.CurrentCulture, "{0} - {1}{2}Personen: {3}, ELM Version {4}",
                    new ArchiveEntry { ElmXml = xml }.Company, Describe(xml.DeclarationType), Environment.NewLine,
                    xml.GetNumberOfPersons(), xml.SalaryStandardVersion));
            }
        }

        public void UpdateXmlInfo(ArchiveEntry entry)
        {
            if (entry == null)
            {
                ClearXmlInfo();
            }
            else
            {
                // Example: an online test transmission not yet confirmed gives a second line like
                // "<declaration ID> vom <short date and time>, Online, Test". ", abgeschlossen" is
                // added only when the entry is fully confirmed.
                SetXmlInfo(string.Format(CultureInfo.CurrentCulture, "{0} - {1}{2}{3} vom {4:g}, {5}{6}{7}",
                    entry.Company, Describe(entry.DeclarationType), Environment.NewLine,
                    entry.DeclarationId, entry.TransmissionDate, entry.SubmissionMode,
                    entry.TestCase ? ", Test" : "", entry.FullyConfirmed ? ", abgeschlossen" : ""));
            }
        }

        #endregion

        #region IBackgroundStatusFeedback

        public Feedback AvailableFeedback { get; set; }

        public bool IsCheckInProgress
        {
            get { return isCheckInProgress; }
        }

        /// <summary>
        /// Fetches the feedback of the newest online transmission not yet confirmed on a worker
        /// thread; new feedback is kept in AvailableFeedback and announced in the message area.
        /// </summary>
        internal void CheckFeedbackInBackground()
        {
            // Without an existing archive folder there is nothing to read, so the method returns
            // without setting the progress flag or starting a worker.
            if (string.IsNullOrEmpty(Settings.Default.ArchiveFolder) || !Directory.Exists(Settings.Default.ArchiveFolder))
            {
                return;
            }

            // Set before queueing, so IsCheckInProgress already reads true when this method
            // returns.
            isCheckInProgress = true;
            ThreadPool.QueueUserWorkItem(delegate
            {
                ArchiveEntry entry = null;
                try
                {
                    // Queries only the newest online transmission that isn't fully confirmed;
                    // older ones wait for a later check.
                    entry = ArchiveProvider.ReadAllArchiveEntries()
                        .Where(x => x.SubmissionMode == SubmissionMode.Online && !x.FullyConfirmed)
                        .OrderByDescending(x => x.TransmissionDate)
                        .FirstOrDefault();
                    if (entry != null)
                    {
                        InstitutionStates states = Transmitter.GetStatusAndResultFromDeclareSalaryOrSynchronizeContract(entry, delegate { });
                        // Feedback is stored only when this call returns true; otherwise
                        // AvailableFeedback keeps its previous value.
                        if (ArchiveProvider.CompareAndUpdateInstitutionStates(entry, states))
                        {
                            AvailableFeedback = new Feedback { ArchiveEntry = entry, Response = states };
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.Error("Die Statusabfrage im Hintergrund ist fehlgeschlagen.", ex);
                    // A fault was saved with the entry; it is shown when the user asks for the
                    // feedback.
                    if (ex is ElmException && ((ElmException)ex).Fault != null)
                    {
                        AvailableFeedback = new Feedback { ArchiveEntry = entry, Response = entry.LatestInstitutionStates };
                    }
                }
                finally
                {
                    // Cleared before the announcement, so by the time the message appears,
                    // IsCheckInProgress already reads false.
                    isCheckInProgress = false;
                }

                try
                {
                    if (AvailableFeedback != null)
                    {
                        // Runs on the worker thread; ShowMessage hands the call to the UI thread
                        // through Invoke.
                        ShowInformationMessage(BitmapUtilities.LoadIconSet("feedback.ico"),
                            "Es sind neue Rückmeldungen verfügbar. Wählen Sie 'Rückmeldungen abfragen'.");
                    }
                }
                catch (InvalidOperationException ex)
                {
                    // The window was closed meanwhile.
                    logger.Debug("Window closed before the feedback could be announced.", ex);
                }
            });
        }

        #endregion

        /// <summary>
        /// Closes the window once the wizard has ended.
        /// </summary>
        internal void CloseWizard()
        {
            // Must be set before Close, or FormClosing would cancel this close as well.
            closeAllowed = true;
            Close();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!closeAllowed)
            {
                // Every page loop returns ExitAction once PageClosed is set, and the process
                // then ends; while a wait page runs the window can't be closed.
                e.Cancel = true;
                if (!DisableClosing)
                {
                    PageClosed = true;
                }
            }
        }

        private void navigationPanel_BackClick(object sender, EventArgs e)
        {
            // Cleared before the page reacts, so a message the page shows in response to the click
            // stays visible.
            ClearMessage();
            if (pages.Count > 0)
            {
                pages[pages.Count - 1].BackNavigationButtonPressed();
            }
        }

        private void navigationPanel_NextClick(object sender, EventArgs e)
        {
            ClearMessage();
            if (pages.Count > 0)
            {
                pages[pages.Count - 1].NextNavigationButtonPressed();
            }
        }

        private void page_UpdatePageInfo(object sender, EventArgs e)
        {
            // Pages below the top one may raise this event, but only the page on show may change
            // the title and buttons.
            if (pages.Count > 0 && pages[pages.Count - 1] == sender)
            {
                ShowPageInfo((IWizardPage)sender);
            }
        }

        private void page_DisplayInformationMessage(object sender, MessageEventArgs e)
        {
            ShowInformationMessage(e.Icon, e.Message);
        }

        private void page_DisplayAttentionMessage(object sender, MessageEventArgs e)
        {
            ShowAttentionMessage(e.Icon, e.Message);
        }

        private void ShowPage(IWizardPage page)
        {
            panelContent.Controls.Clear();
            page.Control.Dock = DockStyle.Fill;
            panelContent.Controls.Add(page.Control);
            ShowPageInfo(page);
        }

        /// <summary>
        /// Title and navigation buttons follow the page's properties one to one.
        /// </summary>
        private void ShowPageInfo(IWizardPage page)
        {
            lblTitle.Text = page.Title;
            // An empty bitmap name clears the title image rather than keeping the previous page's.
            pbTitle.Image = string.IsNullOrEmpty(page.TitleBitmapFile) ? null : BitmapUtilities.LoadBitmap(page.TitleBitmapFile, 32);
            navigationPanel.Visible = !page.HideNavigation;
            navigationPanel.BackText = page.BackText;
            navigationPanel.NextText = page.NextText;
            navigationPanel.BackBitmapFile = page.BackBitmapFile;
            navigationPanel.NextBitmapFile = page.NextBitmapFile;
            navigationPanel.BackEnabled = page.BackEnabled;
            navigationPanel.NextEnabled = page.NextEnabled;
        }

        /// <summary>
        /// Shows the message until the user navigates; may be called from a worker thread.
        /// </summary>
        private void ShowMessage(IconSet icon, string message, Color color)
        {
            // The background check calls this from a worker thread; Invoke runs the body on the UI
            // thread and waits until it has finished.
            if (InvokeRequired)
            {
                Invoke(new Action(() => ShowMessage(icon, message, color)));
                return;
            }
            pbMessage.Image = icon.GetIconBySize(32).ToBitmap();
            lblMessage.Text = message;
            panelMessage.BackColor = color;
            panelMessage.Visible = true;
            // Records the page number in effect, so RemoveWizardPage can tell whether the message
            // is older than the page being removed.
            messageShownAt = PagesShown;
        }

        private void ClearMessage()
        {
            panelMessage.Visible = false;
            lblMessage.Text = string.Empty;
        }

        private void SetXmlInfo(string text)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => SetXmlInfo(text)));
                return;
            }
            lblXmlInfo.Text = text;
        }

        private static string Describe(DeclarationType type)
        {
            // Uses whatever TypeConverter applies to the declaration type; the default enum
            // converter returns the member name.
            return TypeDescriptor.GetConverter(type).ConvertToString(type);
        }

        /// <summary>
        /// Docking runs in reverse order of adding. panelTitle, added last, takes the top first,
        /// lblXmlInfo goes below it, navigationPanel takes the bottom with panelMessage above it,
        /// and panelContent fills the rest. In the title and message panels the icon label, added
        /// second, docks left before the text label fills the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            panelTitle = new Panel();
            pbTitle = new Label();
            lblTitle = new Label();
            lblXmlInfo = new Label();
            panelContent = new Panel();
            panelMessage = new Panel();
            pbMessage = new Label();
            lblMessage = new Label();
            navigationPanel = new NavigationPanel();
            panelTitle.SuspendLayout();
            panelMessage.SuspendLayout();
            SuspendLayout();
            // 
            // panelTitle
            // 
            panelTitle.BackColor = SystemColors.Window;
            panelTitle.Controls.Add(lblTitle);
            panelTitle.Controls.Add(pbTitle);
            panelTitle.Dock = DockStyle.Top;
            panelTitle.Name = "panelTitle";
            panelTitle.Size = new Size(640, 52);
            // 
            // pbTitle
            // 
            pbTitle.Dock = DockStyle.Left;
            pbTitle.Name = "pbTitle";
            pbTitle.Size = new Size(52, 52);
            // 
            // lblTitle
            // 
            lblTitle.Dock = DockStyle.Fill;
            lblTitle.Font = new Font("Segoe UI Semibold", 14F, FontStyle.Bold);
            lblTitle.Name = "lblTitle";
            lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblXmlInfo
            // 
            lblXmlInfo.BackColor = SystemColors.ControlLight;
            lblXmlInfo.Dock = DockStyle.Top;
            lblXmlInfo.Font = new Font("Segoe UI", 9F);
            lblXmlInfo.Name = "lblXmlInfo";
            lblXmlInfo.Padding = new Padding(8, 0, 0, 0);
            lblXmlInfo.Size = new Size(640, 40);
            lblXmlInfo.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // panelContent
            // 
            panelContent.Dock = DockStyle.Fill;
            panelContent.Name = "panelContent";
            panelContent.Padding = new Padding(8);
            // 
            // panelMessage
            // 
            panelMessage.Controls.Add(lblMessage);
            panelMessage.Controls.Add(pbMessage);
            panelMessage.Dock = DockStyle.Bottom;
            panelMessage.Name = "panelMessage";
            panelMessage.Size = new Size(640, 64);
            panelMessage.Visible = false;
            // 
            // pbMessage
            // 
            pbMessage.Dock = DockStyle.Left;
            pbMessage.Name = "pbMessage";
            pbMessage.Size = new Size(48, 64);
            // 
            // lblMessage
            // 
            lblMessage.Dock = DockStyle.Fill;
            lblMessage.Font = new Font("Segoe UI", 9.75F);
            lblMessage.Name = "lblMessage";
            lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // navigationPanel
            // 
            navigationPanel.Dock = DockStyle.Bottom;
            navigationPanel.Name = "navigationPanel";
            navigationPanel.Size = new Size(640, 68);
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(660, 660);
            Controls.Add(panelContent);
            Controls.Add(panelMessage);
            Controls.Add(navigationPanel);
            Controls.Add(lblXmlInfo);
            Controls.Add(panelTitle);
            MinimumSize = new Size(660, 660);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            panelTitle.ResumeLayout(false);
            panelMessage.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
