/*
 * Base user control for wizard pages: it stores the title, icon, caption and enabled settings for
 * the navigation area and offers a blocking ShowWizardPage that adds the page to a container and
 * waits for a result. The result arrives through SetResult, which the Back and Next handlers call
 * with BackAction or NextAction, or becomes an ExitAction once the container reports it was
 * closed. Message requests are raised as events for whoever subscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.Pages;
using DIAS.NetworkClient;

namespace Syvevia.Elm.UserControls
{
    internal partial class WizardPage : UserControl, IWizardPage
    {
        #region Binding Properties

        /// <summary>
        /// Plain stored values with no effect of their own; both enabled flags start true in the
        /// constructor.
        /// </summary>
        public string Title { get; set; }

        public string TitleBitmapFile { get; set; }

        public string BackBitmapFile { get; set; }

        public string NextBitmapFile { get; set; }

        public string BackText { get; set; }

        public string NextText { get; set; }

        public bool BackEnabled { get; set; }

        public bool NextEnabled { get; set; }

        public bool HideNavigation { get; set; }

        #endregion

        #region Events

        public event EventHandler<MessageEventArgs> DisplayInformationMessage;
        public event EventHandler<MessageEventArgs> DisplayAttentionMessage;
        public event EventHandler UpdatePageInfo;

        #endregion

        /// <summary>
        /// Null means no answer yet; ShowWizardPage keeps waiting while it is null.
        /// </summary>
        private WizardPageAction result = null;
        
        #region Default Functions
        
        public WizardPage()
        {
            BackEnabled = true;
            NextEnabled = true;            
            InitializeComponent();
            SetStyle(
                ControlStyles.UserPaint | ControlStyles.ResizeRedraw | 
                ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | 
                ControlStyles.OptimizedDoubleBuffer, true);
        }

        #region Showing and Result

        public WizardPageAction ShowWizardPage(IWizardContainer wizardContainer)
        {
            // Reset first, so a page object shown again, such as a reused selection page, waits
            // for a new answer instead of returning the previous one.
            result = null;
            wizardContainer.AddWizardPage(this);
            do
            {
                // Pumps window messages so clicks can reach SetResult while this call blocks,
                // checking every 30 ms; a closed container turns the wait into an ExitAction.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(30);
                if (wizardContainer.PageClosed )
                {
                    result = new ExitAction();
                }
            } 
            while (result == null);
            // Runs for every result, Exit included, before the result is returned.
            wizardContainer.RemoveWizardPage(this);
            return result;
        }

        public void SetResult(WizardPageAction wizardPageAction)
        {
            this.result = wizardPageAction;
        }


        #endregion


        public void UpdateInfo()
        {
            if (UpdatePageInfo != null)
            {
                UpdatePageInfo(this, EventArgs.Empty);
            }
        }

        public void ShowAttentionMessage(string message)
        {
            // The single-argument overloads pass a null icon.
            ShowAttentionMessage(null, message);
        }

        public void ShowAttentionMessage(IconSet icon, string message)
        {
            // Without a subscriber the message is dropped.
            if (DisplayAttentionMessage != null)
            {
                DisplayAttentionMessage(this,
                    new MessageEventArgs()
                    {
                        Message = message,
                        Icon = icon
                    });
            }
        }

        public void ShowInformationMessage(string message)
        {
            ShowInformationMessage(null, message);
        }

        public void ShowInformationMessage(IconSet icon, string message)
        {
            if (DisplayInformationMessage != null)
            {
                DisplayInformationMessage(this,
                    new MessageEventArgs()
                    {
                        Message = message,
                        Icon = icon
                    });
            }
        }

        #endregion

        #region Interface Implementation
        #region IWizardPage

        public Control Control { get { return this; } }

        /// <summary>
        /// Derived pages can override these to set a different result.
        /// </summary>
        public virtual void BackNavigationButtonPressed()
        {
            SetResult(new BackAction());
        }

        public virtual void NextNavigationButtonPressed()
        {
            SetResult(new NextAction());
        }
        #endregion
        #endregion
    }
}
