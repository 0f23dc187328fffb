using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;

namespace Syvevia.Elm.Pages
{
    partial class PageSelectReport
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSelectReport));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.tcmdShow = new System.Windows.Forms.ToolStripButton();
            this.navigationList = new Syvevia.Framework.NavigationList.NavigationList();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.toolStrip.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTitle,
            this.tcmdShow});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip.Size = new System.Drawing.Size(594, 39);
            this.toolStrip.TabIndex = 52;
            this.toolStrip.Text = "toolStrip1";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(70, 36);
            this.lblTitle.Text = "Berichte";
            // 
            // tcmdShow
            // 
            this.tcmdShow.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tcmdShow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tcmdShow.Image = ((System.Drawing.Image)(resources.GetObject("tcmdShow.Image")));
            this.tcmdShow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tcmdShow.Name = "tcmdShow";
            this.tcmdShow.Size = new System.Drawing.Size(36, 36);
            this.tcmdShow.Text = "Im Explorer anzeigen";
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
            this.navigationList.ImageCheckboxChecked = null;
            this.navigationList.ImageCheckboxUnchecked = null;
            this.navigationList.ImageSize = 32;
            this.navigationList.ItemPadding = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.navigationList.ItemRolloverColor = System.Drawing.SystemColors.Highlight;
            this.navigationList.ItemRolloverForecolor = System.Drawing.SystemColors.HighlightText;
            this.navigationList.ItemSelectedColor = System.Drawing.SystemColors.ActiveCaption;
            this.navigationList.ItemSelectedForecolor = System.Drawing.SystemColors.ActiveCaptionText;
            this.navigationList.Location = new System.Drawing.Point(0, 44);
            this.navigationList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.navigationList.Multiselect = false;
            this.navigationList.Name = "navigationList";
            this.navigationList.ShowCheckboxes = false;
            this.navigationList.ShowGroups = false;
            this.navigationList.ShowHeader = false;
            this.navigationList.Size = new System.Drawing.Size(594, 340);
            this.navigationList.TabIndex = 53;
            // 
            // PageSelectReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.navigationList);
            this.Controls.Add(this.toolStrip);
            this.Name = "PageSelectReport";
            this.Size = new System.Drawing.Size(594, 389);
            this.TitleBitmapFile = "report.ico";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripLabel lblTitle;
        private System.Windows.Forms.ToolStripButton tcmdShow;
        private Syvevia.Framework.NavigationList.NavigationList navigationList;
    }
}
