/*
 * Loads the stored proxy values into the fields when the page loads and writes them back through
 * ApplySettings. The ping button, the advanced button and Next each call ApplySettings before
 * acting. When its check fails, the page stays open with focus on the server box and none of the
 * three proceeds. The system proxy checkbox switches the own proxy fields on and off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syvevia.Elm.Entities.Actions;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Wizard page for the internet connection: the proxy the transmitter uses, a connection test
    /// and the way to the advanced settings. The values are written to the settings before any of
    /// these leaves the page, so the connection test already uses them.
    /// </summary>
    internal class PageSettingsInternetConnection : WizardPage
    {
        private CheckBox cbProxyUseIeSettings;
        private Label lblProxyServer;
        private TextBox tbProxyServer;
        private Label lblProxyUserName;
        private TextBox tbProxyUserName;
        private Label lblProxyUserPassword;
        private TextBox tbProxyUserPassword;
        private Button cmdPing;
        private Button cmdAdvanced;
        private IContainer components = null;

        public PageSettingsInternetConnection()
        {
            InitializeComponent();
            // The CheckedChanged handler is attached before Load fills the fields, so setting
            // Checked in Load already updates their enabled state.
            Load += PageSettingsInternetConnection_Load;
            cbProxyUseIeSettings.CheckedChanged += cbProxyUseIeSettings_CheckedChanged;
        }

        private void PageSettingsInternetConnection_Load(object sender, EventArgs e)
        {
            cbProxyUseIeSettings.Checked = Properties.Settings.Default.ProxyUseIeSettings;
            tbProxyServer.Text = Properties.Settings.Default.ProxyServer;
            tbProxyUserName.Text = Properties.Settings.Default.ProxyUserName;
            tbProxyUserPassword.Text = Properties.Settings.Default.ProxyUserPassword;
            // Called directly because assigning Checked its current value raises no
            // CheckedChanged, so the enabled state is set whatever the stored value is.
            cbProxyUseIeSettings_CheckedChanged(cbProxyUseIeSettings, EventArgs.Empty);
        }

        private void cbProxyUseIeSettings_CheckedChanged(object sender, EventArgs e)
        {
            // The own proxy fields only count when the system settings are not used.
            tbProxyServer.Enabled = !cbProxyUseIeSettings.Checked;
            tbProxyUserName.Enabled = !cbProxyUseIeSettings.Checked;
            tbProxyUserPassword.Enabled = !cbProxyUseIeSettings.Checked;
        }

        /// <summary>
        /// Writes the fields to the settings; an own proxy needs a server.
        /// </summary>
        private bool ApplySettings()
        {
            // A blank or whitespace-only server fails only when the own proxy is in use; with the
            // system settings, all fields, disabled ones included, are still written as they are.
            if (!cbProxyUseIeSettings.Checked && string.IsNullOrWhiteSpace(tbProxyServer.Text))
            {
                ShowAttentionMessage("Bitte geben Sie einen Proxy-Server an.");
                tbProxyServer.Focus();
                return false;
            }

            // Only the in-memory Settings.Default changes here; nothing in this method saves it.
            Properties.Settings.Default.ProxyUseIeSettings = cbProxyUseIeSettings.Checked;
            Properties.Settings.Default.ProxyServer = tbProxyServer.Text;
            Properties.Settings.Default.ProxyUserName = tbProxyUserName.Text;
            Properties.Settings.Default.ProxyUserPassword = tbProxyUserPassword.Text;
            return true;
        }

        /// <summary>
        /// For example, an own proxy with an empty server shows the message, focuses the box and
        /// sets no PingAction.
        /// </summary>
        private void cmdPing_Click(object sender, EventArgs e)
        {
            if (ApplySettings())
            {
                SetResult(new PingAction());
            }
        }

        private void cmdAdvanced_Click(object sender, EventArgs e)
        {
            if (ApplySettings())
            {
                SetResult(new SettingsAdvancedAction());
            }
        }

        #region Navigation

        /// <summary>
        /// Base navigation runs only after the values have reached the settings.
        /// </summary>
        public override void NextNavigationButtonPressed()
        {
            if (ApplySettings())
            {
                base.NextNavigationButtonPressed();
            }
        }

        #endregion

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
            cbProxyUseIeSettings = new CheckBox();
            lblProxyServer = new Label();
            tbProxyServer = new TextBox();
            lblProxyUserName = new Label();
            tbProxyUserName = new TextBox();
            lblProxyUserPassword = new Label();
            tbProxyUserPassword = new TextBox();
            cmdPing = new Button();
            cmdAdvanced = new Button();
            SuspendLayout();
            // 
            // cbProxyUseIeSettings
            // 
            cbProxyUseIeSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbProxyUseIeSettings.Location = new Point(3, 0);
            cbProxyUseIeSettings.Name = "cbProxyUseIeSettings";
            cbProxyUseIeSettings.Size = new Size(474, 27);
            cbProxyUseIeSettings.TabIndex = 0;
            cbProxyUseIeSettings.Text = "Proxy-Einstellungen des Systems verwenden";
            cbProxyUseIeSettings.UseVisualStyleBackColor = true;
            // 
            // lblProxyServer
            // 
            lblProxyServer.AutoSize = true;
            lblProxyServer.ForeColor = Color.Black;
            lblProxyServer.Location = new Point(3, 35);
            lblProxyServer.Name = "lblProxyServer";
            lblProxyServer.Size = new Size(200, 20);
            lblProxyServer.TabIndex = 1;
            lblProxyServer.Text = "Proxy-Server (Adresse:Port)";
            // 
            // tbProxyServer
            // 
            tbProxyServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbProxyServer.BorderStyle = BorderStyle.FixedSingle;
            tbProxyServer.Font = new Font("Segoe UI", 11.25F);
            tbProxyServer.Location = new Point(3, 58);
            tbProxyServer.Name = "tbProxyServer";
            tbProxyServer.Size = new Size(474, 27);
            tbProxyServer.TabIndex = 2;
            // 
            // lblProxyUserName
            // 
            lblProxyUserName.AutoSize = true;
            lblProxyUserName.ForeColor = Color.Black;
            lblProxyUserName.Location = new Point(3, 88);
            lblProxyUserName.Name = "lblProxyUserName";
            lblProxyUserName.Size = new Size(200, 20);
            lblProxyUserName.TabIndex = 3;
            lblProxyUserName.Text = "Benutzername";
            // 
            // tbProxyUserName
            // 
            tbProxyUserName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbProxyUserName.BorderStyle = BorderStyle.FixedSingle;
            tbProxyUserName.Font = new Font("Segoe UI", 11.25F);
            tbProxyUserName.Location = new Point(3, 111);
            tbProxyUserName.Name = "tbProxyUserName";
            tbProxyUserName.Size = new Size(474, 27);
            tbProxyUserName.TabIndex = 4;
            // 
            // lblProxyUserPassword
            // 
            lblProxyUserPassword.AutoSize = true;
            lblProxyUserPassword.ForeColor = Color.Black;
            lblProxyUserPassword.Location = new Point(3, 141);
            lblProxyUserPassword.Name = "lblProxyUserPassword";
            lblProxyUserPassword.Size = new Size(200, 20);
            lblProxyUserPassword.TabIndex = 5;
            lblProxyUserPassword.Text = "Passwort";
            // 
            // tbProxyUserPassword
            // 
            tbProxyUserPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            tbProxyUserPassword.BorderStyle = BorderStyle.FixedSingle;
            tbProxyUserPassword.Font = new Font("Segoe UI", 11.25F);
            tbProxyUserPassword.Location = new Point(3, 164);
            tbProxyUserPassword.Name = "tbProxyUserPassword";
            tbProxyUserPassword.Size = new Size(474, 27);
            tbProxyUserPassword.TabIndex = 6;
            tbProxyUserPassword.UseSystemPasswordChar = true;
            // 
            // cmdPing
            // 
            cmdPing.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdPing.Font = new Font("Segoe UI", 14F);
            cmdPing.ForeColor = Color.FromArgb(64, 64, 64);
            cmdPing.Location = new Point(221, 220);
            cmdPing.Name = "cmdPing";
            cmdPing.Size = new Size(256, 60);
            cmdPing.TabIndex = 7;
            cmdPing.Text = "Verbindung testen...";
            cmdPing.UseVisualStyleBackColor = true;
            cmdPing.Click += new EventHandler(cmdPing_Click);
            // 
            // cmdAdvanced
            // 
            cmdAdvanced.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            cmdAdvanced.Font = new Font("Segoe UI", 14F);
            cmdAdvanced.ForeColor = Color.FromArgb(64, 64, 64);
            cmdAdvanced.Location = new Point(221, 290);
            cmdAdvanced.Name = "cmdAdvanced";
            cmdAdvanced.Size = new Size(256, 60);
            cmdAdvanced.TabIndex = 8;
            cmdAdvanced.Text = "Erweiterte Einstellungen...";
            cmdAdvanced.UseVisualStyleBackColor = true;
            cmdAdvanced.Click += new EventHandler(cmdAdvanced_Click);
            // 
            // PageSettingsInternetConnection
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(cmdAdvanced);
            Controls.Add(cmdPing);
            Controls.Add(tbProxyUserPassword);
            Controls.Add(lblProxyUserPassword);
            Controls.Add(tbProxyUserName);
            Controls.Add(lblProxyUserName);
            Controls.Add(tbProxyServer);
            Controls.Add(lblProxyServer);
            Controls.Add(cbProxyUseIeSettings);
            Name = "PageSettingsInternetConnection";
            Size = new Size(480, 390);
            TitleBitmapFile = "settings.ico";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
