namespace Syvevia.Elm.Pages
{
    partial class PageSettingsEndpoint
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblBrirelioConfiguration = new System.Windows.Forms.Label();
            this.cbBrirelioConfiguration = new System.Windows.Forms.ComboBox();
            this.lblEndpoint = new System.Windows.Forms.Label();
            this.lblEndpointDescription = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pbServiceCertificate = new System.Windows.Forms.Label();
            this.pbClientCertificate = new System.Windows.Forms.Label();
            this.lblClientCertificate = new System.Windows.Forms.Label();
            this.lblClientCertificateDescription = new System.Windows.Forms.Label();
            this.lblServiceCertificate = new System.Windows.Forms.Label();
            this.lblServiceCertificateDescription = new System.Windows.Forms.Label();
            this.lblSecurity = new System.Windows.Forms.Label();
            this.lblSecurityDescription = new System.Windows.Forms.Label();
            this.cmdPing = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblBrirelioConfiguration
            // 
            this.lblBrirelioConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBrirelioConfiguration.AutoSize = true;
            this.lblBrirelioConfiguration.BackColor = System.Drawing.Color.Transparent;
            this.lblBrirelioConfiguration.ForeColor = System.Drawing.Color.Black;
            this.lblBrirelioConfiguration.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblBrirelioConfiguration.Location = new System.Drawing.Point(3, 0);
            this.lblBrirelioConfiguration.Name = "lblBrirelioConfiguration";
            this.lblBrirelioConfiguration.Size = new System.Drawing.Size(210, 20);
            this.lblBrirelioConfiguration.TabIndex = 0;
            this.lblBrirelioConfiguration.Text = "Aktive Brirelio-Konfiguration";
            this.lblBrirelioConfiguration.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbBrirelioConfiguration
            // 
            this.cbBrirelioConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbBrirelioConfiguration.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBrirelioConfiguration.FormattingEnabled = true;
            this.cbBrirelioConfiguration.Location = new System.Drawing.Point(3, 23);
            this.cbBrirelioConfiguration.Name = "cbBrirelioConfiguration";
            this.cbBrirelioConfiguration.Size = new System.Drawing.Size(411, 28);
            this.cbBrirelioConfiguration.TabIndex = 1;
            // 
            // lblEndpoint
            // 
            this.lblEndpoint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEndpoint.BackColor = System.Drawing.Color.Transparent;
            this.lblEndpoint.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEndpoint.Location = new System.Drawing.Point(0, 74);
            this.lblEndpoint.Margin = new System.Windows.Forms.Padding(0);
            this.lblEndpoint.Name = "lblEndpoint";
            this.lblEndpoint.Size = new System.Drawing.Size(414, 20);
            this.lblEndpoint.TabIndex = 3;
            this.lblEndpoint.Text = "Endpoint";
            this.lblEndpoint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblEndpointDescription
            // 
            this.lblEndpointDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEndpointDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblEndpointDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEndpointDescription.Location = new System.Drawing.Point(0, 54);
            this.lblEndpointDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblEndpointDescription.Name = "lblEndpointDescription";
            this.lblEndpointDescription.Size = new System.Drawing.Size(414, 20);
            this.lblEndpointDescription.TabIndex = 2;
            this.lblEndpointDescription.Text = "Endpunkt";
            this.lblEndpointDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.pbServiceCertificate);
            this.panel1.Controls.Add(this.pbClientCertificate);
            this.panel1.Controls.Add(this.lblClientCertificate);
            this.panel1.Controls.Add(this.lblClientCertificateDescription);
            this.panel1.Controls.Add(this.lblServiceCertificate);
            this.panel1.Controls.Add(this.lblServiceCertificateDescription);
            this.panel1.Location = new System.Drawing.Point(0, 140);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(414, 160);
            this.panel1.TabIndex = 4;
            // 
            // pbServiceCertificate
            // 
            this.pbServiceCertificate.BackColor = System.Drawing.Color.Transparent;
            this.pbServiceCertificate.Location = new System.Drawing.Point(2, 106);
            this.pbServiceCertificate.Margin = new System.Windows.Forms.Padding(0);
            this.pbServiceCertificate.Name = "pbServiceCertificate";
            this.pbServiceCertificate.Size = new System.Drawing.Size(48, 48);
            this.pbServiceCertificate.TabIndex = 14;
            // 
            // pbClientCertificate
            // 
            this.pbClientCertificate.BackColor = System.Drawing.Color.Transparent;
            this.pbClientCertificate.Location = new System.Drawing.Point(2, 23);
            this.pbClientCertificate.Margin = new System.Windows.Forms.Padding(0);
            this.pbClientCertificate.Name = "pbClientCertificate";
            this.pbClientCertificate.Size = new System.Drawing.Size(48, 48);
            this.pbClientCertificate.TabIndex = 11;
            // 
            // lblClientCertificate
            // 
            this.lblClientCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblClientCertificate.BackColor = System.Drawing.Color.Transparent;
            this.lblClientCertificate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClientCertificate.Location = new System.Drawing.Point(51, 21);
            this.lblClientCertificate.Margin = new System.Windows.Forms.Padding(0);
            this.lblClientCertificate.Name = "lblClientCertificate";
            this.lblClientCertificate.Size = new System.Drawing.Size(363, 53);
            this.lblClientCertificate.TabIndex = 12;
            this.lblClientCertificate.Text = "Client-Certificate\r\nFingerabdruck\r\nPrivater Schlüssel";
            this.lblClientCertificate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblClientCertificateDescription
            // 
            this.lblClientCertificateDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblClientCertificateDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblClientCertificateDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClientCertificateDescription.Location = new System.Drawing.Point(0, 0);
            this.lblClientCertificateDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblClientCertificateDescription.Name = "lblClientCertificateDescription";
            this.lblClientCertificateDescription.Size = new System.Drawing.Size(414, 20);
            this.lblClientCertificateDescription.TabIndex = 10;
            this.lblClientCertificateDescription.Text = "Computer-Zertifikat";
            this.lblClientCertificateDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblServiceCertificate
            // 
            this.lblServiceCertificate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServiceCertificate.BackColor = System.Drawing.Color.Transparent;
            this.lblServiceCertificate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceCertificate.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblServiceCertificate.Location = new System.Drawing.Point(51, 106);
            this.lblServiceCertificate.Margin = new System.Windows.Forms.Padding(0);
            this.lblServiceCertificate.Name = "lblServiceCertificate";
            this.lblServiceCertificate.Size = new System.Drawing.Size(363, 47);
            this.lblServiceCertificate.TabIndex = 15;
            this.lblServiceCertificate.Text = "Service-Certificate\r\nFingerabdruck\r\nPrivater Schlüssel";
            this.lblServiceCertificate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblServiceCertificateDescription
            // 
            this.lblServiceCertificateDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServiceCertificateDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblServiceCertificateDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblServiceCertificateDescription.Location = new System.Drawing.Point(4, 84);
            this.lblServiceCertificateDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblServiceCertificateDescription.Name = "lblServiceCertificateDescription";
            this.lblServiceCertificateDescription.Size = new System.Drawing.Size(410, 20);
            this.lblServiceCertificateDescription.TabIndex = 13;
            this.lblServiceCertificateDescription.Text = "Dienst-Zertifikat";
            this.lblServiceCertificateDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSecurity
            // 
            this.lblSecurity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSecurity.BackColor = System.Drawing.Color.Transparent;
            this.lblSecurity.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecurity.Location = new System.Drawing.Point(0, 116);
            this.lblSecurity.Margin = new System.Windows.Forms.Padding(0);
            this.lblSecurity.Name = "lblSecurity";
            this.lblSecurity.Size = new System.Drawing.Size(414, 20);
            this.lblSecurity.TabIndex = 6;
            this.lblSecurity.Text = "Security";
            this.lblSecurity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSecurityDescription
            // 
            this.lblSecurityDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSecurityDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblSecurityDescription.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSecurityDescription.Location = new System.Drawing.Point(0, 96);
            this.lblSecurityDescription.Margin = new System.Windows.Forms.Padding(0);
            this.lblSecurityDescription.Name = "lblSecurityDescription";
            this.lblSecurityDescription.Size = new System.Drawing.Size(414, 20);
            this.lblSecurityDescription.TabIndex = 5;
            this.lblSecurityDescription.Text = "Sicherheit";
            this.lblSecurityDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdPing
            // 
            this.cmdPing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdPing.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.cmdPing.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmdPing.Location = new System.Drawing.Point(155, 306);
            this.cmdPing.Name = "cmdPing";
            this.cmdPing.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.cmdPing.Size = new System.Drawing.Size(256, 60);
            this.cmdPing.TabIndex = 25;
            this.cmdPing.Text = "Verbindung testen...";
            this.cmdPing.UseVisualStyleBackColor = true;
            this.cmdPing.Click += new System.EventHandler(this.cmdPing_Click);
            // 
            // PageSettingsEndpoint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.cmdPing);
            this.Controls.Add(this.lblSecurity);
            this.Controls.Add(this.lblSecurityDescription);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblEndpoint);
            this.Controls.Add(this.lblEndpointDescription);
            this.Controls.Add(this.cbBrirelioConfiguration);
            this.Controls.Add(this.lblBrirelioConfiguration);
            this.Name = "PageSettingsEndpoint";
            this.Size = new System.Drawing.Size(414, 436);
            this.TitleBitmapFile = "settings.ico";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblBrirelioConfiguration;
        private System.Windows.Forms.ComboBox cbBrirelioConfiguration;
        private System.Windows.Forms.Label lblEndpoint;
        private System.Windows.Forms.Label lblEndpointDescription;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label pbServiceCertificate;
        private System.Windows.Forms.Label pbClientCertificate;
        private System.Windows.Forms.Label lblClientCertificate;
        private System.Windows.Forms.Label lblClientCertificateDescription;
        private System.Windows.Forms.Label lblServiceCertificate;
        private System.Windows.Forms.Label lblServiceCertificateDescription;
        private System.Windows.Forms.Label lblSecurity;
        private System.Windows.Forms.Label lblSecurityDescription;
        public System.Windows.Forms.Button cmdPing;
    }
}
