/*
 * Shows the settings of the endpoint configuration picked in the combo box and remembers that
 * choice. The combo box is filled with the names of EndpointSettingsType. Each selection change
 * loads the matching EndpointSettings, writes its service, protection level and the state of both
 * certificates into the labels, then stores the name in Properties.Settings.Default.EndpointType.
 * The ping button hands a PingAction to the wizard through SetResult, and Next works only while an
 * entry is selected.
 */
using System;
using System.Windows.Forms;
using log4net;
using System.Reflection;
using Syvevia.Elm.UserControls;
using Syvevia.Elm.Entities;
using Syvevia.Elm.BusinessLogic;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Drawing;
using Syvevia.Elm.Entities.Actions;

namespace Syvevia.Elm.Pages
{
    partial class PageSettingsEndpoint : WizardPage
    {
        private static readonly ILog logger = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

        public PageSettingsEndpoint()
        {
            InitializeComponent();

            // The handler is attached before the items and the saved selection are set. Assigning
            // SelectedItem below therefore already fires it, and the labels show the stored
            // configuration on first display.
            cbBrirelioConfiguration.SelectedIndexChanged += new EventHandler(cbBrirelioConfiguration_SelectedIndexChanged);

            foreach (string sConfiguration in Enum.GetNames(typeof(EndpointSettingsType)))
            {
                cbBrirelioConfiguration.Items.Add(sConfiguration);
            }
            // The stored value has to equal one of the enum names exactly, because the items are
            // those plain strings. The handler later parses the selected string back into the
            // enum.
            cbBrirelioConfiguration.SelectedItem = Properties.Settings.Default.EndpointType;
        }

        private void cbBrirelioConfiguration_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Der Brirelio-Endpunkt wurde geändert
            // Brirelio-Endpunkt holen und die Felddaten anpassen
            EndpointSettings endpoint = EndpointSettingsProvider.LoadEndpointSettings((EndpointSettingsType)Enum.Parse(typeof(EndpointSettingsType), cbBrirelioConfiguration.SelectedItem.ToString()));

            lblEndpoint.Text = endpoint.Service;

            switch (endpoint.ProtectionLevel)
            {
                case ProtectionLevel.None:
                    lblSecurity.Text = "Keine";
                    break;
                case ProtectionLevel.Sign:
                    lblSecurity.Text = "Nur Signieren";
                    break;
                case ProtectionLevel.EncryptAndSign:
                    lblSecurity.Text = "Signieren und Verschlüsseln";
                    break;
            }

            X509Certificate2 clientCert = null;
            // A lookup that throws ElmException is only logged. clientCert then stays null, and
            // the else branch shows the missing state with the configured thumbprint.
            try
            {
                clientCert = CertificateProvider.FindCertificate(StoreName.My, endpoint.ClientCertificateThumbprint);
            }
            catch (ElmException ex)
            {
                logger.Error("Das Client Zertifiat wurde nicht gefunden.", ex);
            }
            // The error icon is set first and is replaced only when the certificate is found and
            // has a private key. A certificate without its key therefore still shows the error
            // icon.
            pbClientCertificate.Image = BitmapUtilities.LoadBitmap("certificate-error.ico", 48);

            if (clientCert != null)
            {
                lblClientCertificate.Text = clientCert.Subject + Environment.NewLine + clientCert.Thumbprint +
                                            Environment.NewLine + "Privater Schlüssel: " +
                                            (clientCert.HasPrivateKey ? "vorhanden" : "nicht vorhanden");
                if (clientCert.HasPrivateKey)
                {
                    pbClientCertificate.Image = BitmapUtilities.LoadBitmap("certificate-ok.ico", 48);
                }
            }
            else
            {
                lblClientCertificate.Text = "<nicht vorhanden>" + Environment.NewLine + endpoint.ClientCertificateThumbprint +
                                            Environment.NewLine + "Privater Schlüssel: nicht vorhanden";
            }

            X509Certificate2 serviceCert = null;
            try
            {
                // The service certificate is looked up in TrustedPeople rather than the personal
                // store, and its private key is never checked.
                serviceCert = CertificateProvider.FindCertificate(StoreName.TrustedPeople, endpoint.ServiceCertificateThumbprint);
            }
            catch (ElmException ex)
            {
                logger.Error("Das Service Zertifiat wurde nicht gefunden.", ex);
            }
            if (serviceCert != null)
            {
                pbServiceCertificate.BackgroundImage = BitmapUtilities.LoadBitmap("certificate-ok.ico", 48);
                lblServiceCertificate.Text = serviceCert.Subject + Environment.NewLine;
            }
            else
            {
                pbServiceCertificate.BackgroundImage = BitmapUtilities.LoadBitmap("certificate-error.ico", 48);
                lblServiceCertificate.Text = "<nicht vorhanden>" + Environment.NewLine;
            }
            // Both branches end here, so the label always closes with the configured thumbprint
            // and the private-key note.
            lblServiceCertificate.Text += endpoint.ServiceCertificateThumbprint +
                                          Environment.NewLine + "Privater Schlüssel: nicht benötigt";

            // Writes the chosen name back, so the setting follows every selection change.
            Properties.Settings.Default.EndpointType = cbBrirelioConfiguration.SelectedItem.ToString();
        }

        

        private void cmdPing_Click(object sender, EventArgs e)
        {
            // The page does no network work itself; the action goes to the base class through
            // SetResult.
            SetResult(new PingAction());
        }

        #region Navigation

        public override void BackNavigationButtonPressed()
        {
            base.BackNavigationButtonPressed();
        }

        public override void NextNavigationButtonPressed()
        {
            // Without a selection the press is ignored and the wizard stays on this page.
            if (cbBrirelioConfiguration.SelectedItem != null)
            {
                base.NextNavigationButtonPressed();
            }
        }

        #endregion
    }
}
