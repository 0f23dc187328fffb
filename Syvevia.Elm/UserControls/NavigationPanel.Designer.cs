using System;
using System.Windows.Forms;

namespace Syvevia.Elm.UserControls
{
    partial class NavigationPanel
    {
        #region Private Properties
        
        private ElmButton cmdNext;
        private ElmButton cmdBack;

        #endregion

        #region Default Separator
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #endregion

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NavigationPanel));
            this.cmdNext = new Syvevia.Elm.UserControls.ElmButton();
            this.cmdBack = new Syvevia.Elm.UserControls.ElmButton();
            this.SuspendLayout();
            // 
            // cmdNext
            // 
            this.cmdNext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdNext.BitmapFile = "nav_right.ico";
            this.cmdNext.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.cmdNext.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmdNext.Image = ((System.Drawing.Image)(resources.GetObject("cmdNext.Image")));
            this.cmdNext.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.cmdNext.Location = new System.Drawing.Point(281, 4);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.cmdNext.Size = new System.Drawing.Size(180, 60);
            this.cmdNext.TabIndex = 17;
            this.cmdNext.Text = "Vorwärts";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdBack
            // 
            this.cmdBack.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdBack.BitmapFile = "nav_left.ico";
            this.cmdBack.Font = new System.Drawing.Font("Segoe UI", 14F);
            this.cmdBack.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.cmdBack.Image = ((System.Drawing.Image)(resources.GetObject("cmdBack.Image")));
            this.cmdBack.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cmdBack.Location = new System.Drawing.Point(3, 4);
            this.cmdBack.Name = "cmdBack";
            this.cmdBack.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.cmdBack.Size = new System.Drawing.Size(180, 60);
            this.cmdBack.TabIndex = 16;
            this.cmdBack.Text = "Zurück";
            this.cmdBack.UseVisualStyleBackColor = true;
            this.cmdBack.Click += new System.EventHandler(this.cmdBack_Click);
            // 
            // NavigationPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdBack);
            this.Name = "NavigationPanel";
            this.Size = new System.Drawing.Size(464, 68);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
