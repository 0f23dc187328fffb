/*
 * Runs a caller-supplied delegate on a BackgroundWorker while this page shows a progress bar and a
 * status message. ShowWait adds the page, blocks window closing, starts the worker and then pumps
 * messages until the completion handler sets the finished flag. Any error from the work is stored
 * by that handler and rethrown by ShowWait once the page has been removed. While it runs, the
 * delegate can report progress through UpdateProgress, turn on the Cancel button with
 * SupportsCancellation, and poll CancellationPending.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Syvevia.Elm.Entities;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    internal class PageWait : WizardPage
    {
        private ProgressBar progressBar;
        private Button button1;
        private BackgroundWorker backgroundWorker;
        private Label lblMessage;

        /// <summary>
        /// Becomes true once the Cancel button calls CancelAsync. Nothing stops the delegate on its
        /// own, so the work ends early only if it polls this property.
        /// </summary>
        public bool CancellationPending
        {
            get
            {
                return backgroundWorker.CancellationPending;
            }
        }

        private DoWorkCaller callback = null;
        private Exception exception;
        private bool finished = false;
        private System.ComponentModel.IContainer components = null;

        public PageWait()
        {
            InitializeComponent();
        }

        public void ShowWait(IWizardContainer container, DoWorkCaller doWorkCaller)
        {
            callback = doWorkCaller;
            this.Cursor = Cursors.WaitCursor;
            container.AddWizardPage(this);
            container.DisableClosing = true;
            backgroundWorker.RunWorkerAsync();

            // DoEvents lets the worker's ProgressChanged and RunWorkerCompleted events, which are
            // queued to this UI thread, actually run. Without it the finished flag would never
            // turn true and this loop would not end.
            do
            {
                Application.DoEvents();
                Thread.Sleep(30);
            }
            while (!finished);

            this.Cursor = Cursors.Default;
            container.RemoveWizardPage(this);
            container.DisableClosing = false;

            if (exception != null)
            {
                // The exception from the work is rethrown on the caller's thread only after the
                // page has been removed and closing has been allowed again.
                throw exception;
            }
        }

        public void UpdateProgress(int progressPercentage, string statusText)
        {
            backgroundWorker.ReportProgress(progressPercentage, statusText);
        }

        public void SupportsCancellation(bool enabled)
        {
            // This method may be called from the worker thread, so it re-invokes itself on the UI
            // thread before touching the button.
            if (InvokeRequired)
            {
                Invoke(new SupportsCancellationCaller(SupportsCancellation), enabled);
                return;
            }
            button1.Enabled = enabled;
            button1.Visible = enabled;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            backgroundWorker.CancelAsync();
        }

        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            callback();
        }

        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A value of -1 means the progress is unknown and switches the bar to marquee. Any
            // other value, such as 40, sets the bar to 40 in block style.
            if (e.ProgressPercentage == -1)
            {
                progressBar.Value = 1;
                progressBar.Style = ProgressBarStyle.Marquee;
            }
            else
            {
                progressBar.Value = e.ProgressPercentage;
                progressBar.Style = ProgressBarStyle.Blocks;
            }
            // UserState carries the status text that was passed to UpdateProgress.
            lblMessage.Text = e.UserState.ToString();
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The finished flag is set last, so ShowWait reads the exception only after this
            // handler has stored it.
            exception = null;
            if (e.Error != null)
            {
                exception = e.Error;
            }
            finished = true;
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
            progressBar = new ProgressBar();
            button1 = new Button();
            backgroundWorker = new BackgroundWorker();
            lblMessage = new Label();
            SuspendLayout();
            // 
            // progressBar
            // 
            progressBar.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBar.Location = new Point(3, 187);
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(524, 23);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 0;
            progressBar.Value = 1;
            // 
            // button1
            // 
            button1.Enabled = false;
            button1.Location = new Point(233, 303);
            button1.Name = "button1";
            button1.Size = new Size(75, 23);
            button1.TabIndex = 1;
            button1.Text = "Cancel";
            button1.UseVisualStyleBackColor = true;
            button1.Visible = false;
            button1.Click += button1_Click;
            // 
            // backgroundWorker
            // 
            backgroundWorker.WorkerReportsProgress = true;
            backgroundWorker.WorkerSupportsCancellation = true;
            backgroundWorker.DoWork += backgroundWorker_DoWork;
            backgroundWorker.ProgressChanged += backgroundWorker_ProgressChanged;
            backgroundWorker.RunWorkerCompleted += backgroundWorker_RunWorkerCompleted;
            // 
            // lblMessage
            // 
            lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblMessage.BackColor = Color.Transparent;
            lblMessage.ForeColor = Color.Black;
            lblMessage.ImageAlign = ContentAlignment.TopRight;
            lblMessage.Location = new Point(0, 152);
            lblMessage.Name = "lblMessage";
            lblMessage.Size = new Size(527, 28);
            lblMessage.TabIndex = 22;
            lblMessage.Text = "Bitte warten...";
            lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PageWait
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            BackEnabled = false;
            Controls.Add(lblMessage);
            Controls.Add(button1);
            Controls.Add(progressBar);
            Name = "PageWait";
            NextEnabled = false;
            ResumeLayout(false);
        }
    }
}
