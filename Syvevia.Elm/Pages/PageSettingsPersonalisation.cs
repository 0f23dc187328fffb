/*
 * Collects a user's name, phone number and email address on a wizard page. The boxes are filled
 * from Properties.Settings.Default when the page loads. The values are written back only when all
 * three fields hold text and the user moves forward, after which navigation passes to the base
 * page.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Timers;
using System.ServiceModel;
using log4net;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    internal class PageSettingsPersonalisation : WizardPage
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private Label lblUsername;
        private TextBox tbUsername;
        private TextBox tbPhone;
        private Label lblPhone;
        private TextBox tbEmail;
        private Label lblEmail;

        #region Standard

        private System.ComponentModel.IContainer components = null;

        public PageSettingsPersonalisation()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs on the Load event wired at the end of InitializeComponent, so the boxes end up
        /// showing the values in Settings.Default rather than the empty strings of the separate
        /// settings1 instance created for the designer bindings.
        /// </summary>
        private void PageSettingsPersonalisation_Load(object sender, EventArgs e)
        {
            tbUsername.Text = Properties.Settings.Default.UserName;
            tbPhone.Text = Properties.Settings.Default.UserPhone;
            tbEmail.Text = Properties.Settings.Default.UserMail;
        }

        public override void NextNavigationButtonPressed()
        {            
            // Whitespace-only input counts as empty, so a field holding only spaces blocks
            // navigation just like a blank one.
            if(string.IsNullOrWhiteSpace(tbUsername.Text) || string.IsNullOrWhiteSpace(tbPhone.Text) || string.IsNullOrWhiteSpace(tbEmail.Text))
            {
                ShowAttentionMessage("Bitte füllen Sie alle Felder aus.");

                // Focus moves to the first empty field in on-screen order, which is name, then
                // phone, then email. For example, with the name filled and both phone and email
                // blank, the phone box gets focus.
                if(string.IsNullOrWhiteSpace(tbUsername.Text))
                {
                    tbUsername.Focus();
                }
                else if(string.IsNullOrWhiteSpace(tbPhone.Text))
                {
                    tbPhone.Focus();
                }
                else
                {
                    tbEmail.Focus();
                }
            }
            else
            {
                // The values are assigned to Settings.Default here but not saved. The base
                // navigation runs only after all three have been stored, so the next page sees the
                // new values.
                Syvevia.Elm.Properties.Settings.Default.UserName = tbUsername.Text;
                Syvevia.Elm.Properties.Settings.Default.UserPhone = tbPhone.Text;
                Syvevia.Elm.Properties.Settings.Default.UserMail = tbEmail.Text;
                base.NextNavigationButtonPressed();
            }           
        }

        public override void BackNavigationButtonPressed()
        {
            base.BackNavigationButtonPressed();
        }

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            Syvevia.Elm.Properties.Settings settings1 = new Syvevia.Elm.Properties.Settings();
            lblUsername = new Label();
            tbUsername = new TextBox();
            tbPhone = new TextBox();
            lblPhone = new Label();
            tbEmail = new TextBox();
            lblEmail = new Label();
            SuspendLayout();
            // 
            // lblUsername
            // 
            lblUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblUsername.AutoSize = true;
            lblUsername.BackColor = Color.Transparent;
            lblUsername.ForeColor = Color.Black;
            lblUsername.ImageAlign = ContentAlignment.MiddleRight;
            lblUsername.Location = new Point(3, 0);
            lblUsername.Name = "lblUsername";
            lblUsername.Size = new Size(251, 20);
            lblUsername.TabIndex = 16;
            lblUsername.Text = "Benutzername (Vor- und Nachname)";
            lblUsername.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbUsername
            // 
            tbUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbUsername.BorderStyle = BorderStyle.FixedSingle;
            settings1.ArchiveFolder = "";
            settings1.EndpointType = "Test";
            settings1.FirstStart = true;
            settings1.ProxyServer = "";
            settings1.ProxyUseIeSettings = true;
            settings1.ProxyUserName = "";
            settings1.ProxyUserPassword = "";
            settings1.ReportFolder = "";
            settings1.SettingsKey = "";
            settings1.UserMail = "";
            settings1.UserName = "";
            settings1.UserPhone = "";
            tbUsername.DataBindings.Add(new Binding("Text", settings1, "Username", true, DataSourceUpdateMode.OnPropertyChanged));
            tbUsername.Font = new Font("Segoe UI", 11.25F);
            tbUsername.Location = new Point(3, 23);
            tbUsername.Name = "tbUsername";
            tbUsername.Size = new Size(474, 27);
            tbUsername.TabIndex = 17;
            tbUsername.Text = settings1.UserName;
            // 
            // tbPhone
            // 
            tbPhone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbPhone.BorderStyle = BorderStyle.FixedSingle;
            tbPhone.DataBindings.Add(new Binding("Text", settings1, "UserPhone", true, DataSourceUpdateMode.OnPropertyChanged));
            tbPhone.Font = new Font("Segoe UI", 11.25F);
            tbPhone.Location = new Point(3, 76);
            tbPhone.Name = "tbPhone";
            tbPhone.Size = new Size(474, 27);
            tbPhone.TabIndex = 19;
            tbPhone.Text = settings1.UserPhone;
            // 
            // lblPhone
            // 
            lblPhone.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblPhone.AutoSize = true;
            lblPhone.BackColor = Color.Transparent;
            lblPhone.ForeColor = Color.Black;
            lblPhone.ImageAlign = ContentAlignment.MiddleRight;
            lblPhone.Location = new Point(3, 53);
            lblPhone.Name = "lblPhone";
            lblPhone.Size = new Size(114, 20);
            lblPhone.TabIndex = 18;
            lblPhone.Text = "Telefonnummer";
            lblPhone.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbEmail
            // 
            tbEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbEmail.BorderStyle = BorderStyle.FixedSingle;
            tbEmail.DataBindings.Add(new Binding("Text", settings1, "UserMail", true, DataSourceUpdateMode.OnPropertyChanged));
            tbEmail.Font = new Font("Segoe UI", 11.25F);
            tbEmail.Location = new Point(3, 129);
            tbEmail.Name = "tbEmail";
            tbEmail.Size = new Size(474, 27);
            tbEmail.TabIndex = 21;
            tbEmail.Text = settings1.UserMail;
            // 
            // lblEmail
            // 
            lblEmail.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            lblEmail.AutoSize = true;
            lblEmail.BackColor = Color.Transparent;
            lblEmail.ForeColor = Color.Black;
            lblEmail.ImageAlign = ContentAlignment.MiddleRight;
            lblEmail.Location = new Point(3, 106);
            lblEmail.Name = "lblEmail";
            lblEmail.Size = new Size(108, 20);
            lblEmail.TabIndex = 20;
            lblEmail.Text = "E-Mail Adresse";
            lblEmail.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // PageSettingsPersonalisation
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tbEmail);
            Controls.Add(lblEmail);
            Controls.Add(tbPhone);
            Controls.Add(lblPhone);
            Controls.Add(tbUsername);
            Controls.Add(lblUsername);
            Name = "PageSettingsPersonalisation";
            Size = new Size(480, 390);
            TitleBitmapFile = "group_1.ico";
            Load += PageSettingsPersonalisation_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Vom Komponenten-Designer generierter Code
        #endregion Standard
    }
}
