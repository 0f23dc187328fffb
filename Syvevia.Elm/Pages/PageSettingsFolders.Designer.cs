namespace Syvevia.Elm.Pages
{
    partial class PageSettingsFolders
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
            Syvevia.Elm.Properties.Settings settings1 = new Syvevia.Elm.Properties.Settings();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSettingsFolders));
            this.lblReportFolder = new System.Windows.Forms.Label();
            this.tbReportFolder = new System.Windows.Forms.TextBox();
            this.lblArchiveFolder = new System.Windows.Forms.Label();
            this.tbArchiveFolder = new System.Windows.Forms.TextBox();
            this.cmdBrowseArchive = new Syvevia.Elm.UserControls.ElmButton();
            this.cmdBrowseReport = new Syvevia.Elm.UserControls.ElmButton();
            this.SuspendLayout();
            // 
            // lblReportFolder
            // 
            this.lblReportFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblReportFolder.AutoSize = true;
            this.lblReportFolder.BackColor = System.Drawing.Color.Transparent;
            this.lblReportFolder.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.lblReportFolder.ForeColor = System.Drawing.Color.Black;
            this.lblReportFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblReportFolder.Location = new System.Drawing.Point(3, 53);
            this.lblReportFolder.Name = "lblReportFolder";
            this.lblReportFolder.Size = new System.Drawing.Size(106, 20);
            this.lblReportFolder.TabIndex = 3;
            this.lblReportFolder.Text = "Report-Ordner";
            this.lblReportFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbReportFolder
            // 
            this.tbReportFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbReportFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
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
            this.tbReportFolder.DataBindings.Add(new System.Windows.Forms.Binding("Text", settings1, "ReportFolder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbReportFolder.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.tbReportFolder.Location = new System.Drawing.Point(3, 76);
            this.tbReportFolder.Name = "tbReportFolder";
            this.tbReportFolder.Size = new System.Drawing.Size(446, 27);
            this.tbReportFolder.TabIndex = 4;
            this.tbReportFolder.Text = settings1.ReportFolder;
            // 
            // lblArchiveFolder
            // 
            this.lblArchiveFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblArchiveFolder.AutoSize = true;
            this.lblArchiveFolder.BackColor = System.Drawing.Color.Transparent;
            this.lblArchiveFolder.ForeColor = System.Drawing.Color.Black;
            this.lblArchiveFolder.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblArchiveFolder.Location = new System.Drawing.Point(3, 0);
            this.lblArchiveFolder.Name = "lblArchiveFolder";
            this.lblArchiveFolder.Size = new System.Drawing.Size(102, 20);
            this.lblArchiveFolder.TabIndex = 0;
            this.lblArchiveFolder.Text = "Archiv-Ordner";
            this.lblArchiveFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbArchiveFolder
            // 
            this.tbArchiveFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbArchiveFolder.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbArchiveFolder.DataBindings.Add(new System.Windows.Forms.Binding("Text", settings1, "ArchiveFolder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbArchiveFolder.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.tbArchiveFolder.Location = new System.Drawing.Point(3, 23);
            this.tbArchiveFolder.Name = "tbArchiveFolder";
            this.tbArchiveFolder.Size = new System.Drawing.Size(446, 27);
            this.tbArchiveFolder.TabIndex = 1;
            this.tbArchiveFolder.Text = settings1.ArchiveFolder;
            // 
            // cmdBrowseArchive
            // 
            this.cmdBrowseArchive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseArchive.BitmapFile = "browseFolder.ico";
            this.cmdBrowseArchive.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.cmdBrowseArchive.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmdBrowseArchive.Image = ((System.Drawing.Image)(resources.GetObject("cmdBrowseArchive.Image")));
            this.cmdBrowseArchive.Location = new System.Drawing.Point(449, 23);
            this.cmdBrowseArchive.Name = "cmdBrowseArchive";
            this.cmdBrowseArchive.Size = new System.Drawing.Size(27, 27);
            this.cmdBrowseArchive.TabIndex = 2;
            this.cmdBrowseArchive.UseVisualStyleBackColor = true;
            // 
            // cmdBrowseReport
            // 
            this.cmdBrowseReport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseReport.BitmapFile = "browseFolder.ico";
            this.cmdBrowseReport.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.cmdBrowseReport.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmdBrowseReport.Image = ((System.Drawing.Image)(resources.GetObject("cmdBrowseReport.Image")));
            this.cmdBrowseReport.Location = new System.Drawing.Point(449, 76);
            this.cmdBrowseReport.Name = "cmdBrowseReport";
            this.cmdBrowseReport.Size = new System.Drawing.Size(27, 27);
            this.cmdBrowseReport.TabIndex = 5;
            this.cmdBrowseReport.UseVisualStyleBackColor = true;
            // 
            // PageSettingsFolders
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.cmdBrowseReport);
            this.Controls.Add(this.cmdBrowseArchive);
            this.Controls.Add(this.lblArchiveFolder);
            this.Controls.Add(this.lblReportFolder);
            this.Controls.Add(this.tbArchiveFolder);
            this.Controls.Add(this.tbReportFolder);
            this.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "PageSettingsFolders";
            this.Size = new System.Drawing.Size(480, 390);
            this.TitleBitmapFile = "settings.ico";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblReportFolder;
        private System.Windows.Forms.TextBox tbReportFolder;
        private System.Windows.Forms.Label lblArchiveFolder;
        private System.Windows.Forms.TextBox tbArchiveFolder;
        private Syvevia.Elm.UserControls.ElmButton cmdBrowseArchive;
        private Syvevia.Elm.UserControls.ElmButton cmdBrowseReport;
    }
}
