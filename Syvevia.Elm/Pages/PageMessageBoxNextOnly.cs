/*
 * Shows a single message in a label that fills the page. Callers set the text through the
 * write-only Message property. InitializeComponent disables Back, and a subclass such as
 * PageMessageBoxQuestion turns it back on.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Shows a message with the Next button only; Back stays disabled unless a caller enables it.
    /// </summary>
    internal class PageMessageBoxNextOnly : WizardPage
    {
        private Label lblMessage;
        private IContainer components = null;

        public PageMessageBoxNextOnly()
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
                // There is no getter, so the page cannot report its text. Each set replaces the
                // label text.
                this.lblMessage.Text = value;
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
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblMessage.BackColor = Color.Transparent;
            this.lblMessage.ForeColor = Color.Black;
            this.lblMessage.Location = new Point(3, 0);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(610, 385);
            this.lblMessage.TabIndex = 22;
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // PageMessageBoxNextOnly
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Control;
            this.BackEnabled = false;
            this.Controls.Add(this.lblMessage);
            this.Name = "PageMessageBoxNextOnly";
            this.Size = new Size(616, 390);
            this.Title = "Hinweis";
            this.TitleBitmapFile = "information.ico";
            this.ResumeLayout(false);
        }
    }
}
