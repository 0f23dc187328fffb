namespace Syvevia.Elm.Pages
{
    partial class PageSelectXmlFile
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSelectXmlFile));
            this.tbXmlFile = new System.Windows.Forms.TextBox();
            this.navigationList = new Syvevia.Framework.NavigationList.NavigationList();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.tcmdBrowse = new System.Windows.Forms.ToolStripButton();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbXmlFile
            // 
            this.tbXmlFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbXmlFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbXmlFile.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.tbXmlFile.Location = new System.Drawing.Point(4, 42);
            this.tbXmlFile.Name = "tbXmlFile";
            this.tbXmlFile.ReadOnly = true;
            this.tbXmlFile.Size = new System.Drawing.Size(608, 27);
            this.tbXmlFile.TabIndex = 20;
            this.tbXmlFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbXmlFile_DragDrop);
            this.tbXmlFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.tbXmlFile_DragEnter);
            // 
            // navigationList
            // 
            this.navigationList.AllowWordWrap = false;
            this.navigationList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.navigationList.AutoScroll = true;
            this.navigationList.BackColor = System.Drawing.SystemColors.Window;
            this.navigationList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.navigationList.CheckboxSize = 32;
            this.navigationList.GroupBackcolor = System.Drawing.SystemColors.Info;
            this.navigationList.GroupForecolor = System.Drawing.SystemColors.InfoText;
            this.navigationList.HeaderBackcolor = System.Drawing.SystemColors.ControlDark;
            this.navigationList.HeaderForecolor = System.Drawing.SystemColors.ControlText;
            this.navigationList.HighlightSelection = true;
            this.navigationList.ImageCheckboxChecked = null;
            this.navigationList.ImageCheckboxUnchecked = null;
            this.navigationList.ImageSize = 32;
            this.navigationList.ItemPadding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.navigationList.ItemRolloverColor = System.Drawing.SystemColors.Highlight;
            this.navigationList.ItemRolloverForecolor = System.Drawing.SystemColors.HighlightText;
            this.navigationList.ItemSelectedColor = System.Drawing.SystemColors.ActiveCaption;
            this.navigationList.ItemSelectedForecolor = System.Drawing.SystemColors.ActiveCaptionText;
            this.navigationList.Location = new System.Drawing.Point(4, 74);
            this.navigationList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.navigationList.Multiselect = false;
            this.navigationList.Name = "navigationList";
            this.navigationList.ShowCheckboxes = false;
            this.navigationList.ShowGroups = false;
            this.navigationList.ShowHeader = false;
            this.navigationList.Size = new System.Drawing.Size(608, 311);
            this.navigationList.TabIndex = 52;
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.toolStrip.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTitle,
            this.tcmdBrowse});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip.Size = new System.Drawing.Size(616, 39);
            this.toolStrip.TabIndex = 53;
            this.toolStrip.Text = "toolStrip1";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(86, 36);
            this.lblTitle.Text = "XML-Datei";
            // 
            // tcmdBrowse
            // 
            this.tcmdBrowse.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tcmdBrowse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tcmdBrowse.Image = ((System.Drawing.Image)(resources.GetObject("tcmdBrowse.Image")));
            this.tcmdBrowse.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tcmdBrowse.Name = "tcmdBrowse";
            this.tcmdBrowse.Size = new System.Drawing.Size(36, 36);
            this.tcmdBrowse.Text = "XML-Datei öffnen";
            // 
            // PageSelectXmlFile
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.navigationList);
            this.Controls.Add(this.tbXmlFile);
            this.Controls.Add(this.toolStrip);
            this.Name = "PageSelectXmlFile";
            this.NextEnabled = false;
            this.Size = new System.Drawing.Size(616, 390);
            this.Title = "XML verarbeiten";
            this.TitleBitmapFile = "xml.ico";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.tbXmlFile_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.tbXmlFile_DragEnter);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox tbXmlFile;
        private Syvevia.Framework.NavigationList.NavigationList navigationList;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripLabel lblTitle;
        private System.Windows.Forms.ToolStripButton tcmdBrowse;
    }
}
