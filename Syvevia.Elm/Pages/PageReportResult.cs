/*
 * Shows a report outcome in a label above a check box anchored to the bottom edge. The caller
 * writes the text through Message and reads the user's choice from CreateAnotherReport.
 * InitializeComponent disables Back.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Shows the outcome of a report and lets the user ask for another report of the same
    /// declaration.
    /// </summary>
    internal class PageReportResult : WizardPage
    {
        private Label lblMessage;
        private CheckBox cbCreateAnotherReport;
        private IContainer components = null;

        public PageReportResult()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setzt die Meldung.
        /// </summary>
        public string Message
        {
            set
            {
                this.lblMessage.Text = value;
            }
        }

        /// <summary>
        /// Gibt zurück, ob ein weiterer Bericht erstellt werden soll.
        /// </summary>
        public bool CreateAnotherReport
        {
            get
            {
                // The value is read from the check box each time. It is unchecked unless the user
                // ticks it, since InitializeComponent never sets Checked.
                return this.cbCreateAnotherReport.Checked;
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
            this.lblMessage = new Label();
            this.cbCreateAnotherReport = new CheckBox();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblMessage.BackColor = Color.Transparent;
            this.lblMessage.ForeColor = Color.Black;
            this.lblMessage.Location = new Point(3, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(610, 340);
            this.lblMessage.TabIndex = 22;
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // cbCreateAnotherReport
            // 
            this.cbCreateAnotherReport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.cbCreateAnotherReport.Location = new Point(3, 350);
            this.cbCreateAnotherReport.Name = "cbCreateAnotherReport";
            this.cbCreateAnotherReport.Size = new Size(610, 30);
            this.cbCreateAnotherReport.TabIndex = 23;
            this.cbCreateAnotherReport.Text = "Einen weiteren Bericht erstellen";
            this.cbCreateAnotherReport.UseVisualStyleBackColor = true;
            // 
            // PageReportResult
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.BackEnabled = false;
            this.Controls.Add(this.cbCreateAnotherReport);
            this.Controls.Add(this.lblMessage);
            this.Name = "PageReportResult";
            this.Size = new Size(616, 390);
            this.Title = "Bericht erstellen ...";
            this.TitleBitmapFile = "report.ico";
            this.ResumeLayout(false);
        }
    }
}
