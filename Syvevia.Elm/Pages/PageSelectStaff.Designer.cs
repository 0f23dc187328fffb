using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Entities.Actions;

namespace Syvevia.Elm.Pages
{
    partial class PageSelectStaff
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSelectStaff));
            this.dataGridViewStaff = new System.Windows.Forms.DataGridView();
            this.contextMenuStripStaff = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiCheckAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiCheckNone = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiCheckInvert = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.lblTitle = new System.Windows.Forms.ToolStripLabel();
            this.tcmdSelectInvert = new System.Windows.Forms.ToolStripButton();
            this.tcmdSelectNone = new System.Windows.Forms.ToolStripButton();
            this.tcmdSelectAll = new System.Windows.Forms.ToolStripButton();
            this.ColumnEmployeeNumber = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLastName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnFirstName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnStreet = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCity = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCanton = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnProcessByDistributor = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStaff)).BeginInit();
            this.contextMenuStripStaff.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewStaff
            // 
            this.dataGridViewStaff.AllowUserToAddRows = false;
            this.dataGridViewStaff.AllowUserToDeleteRows = false;
            this.dataGridViewStaff.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.dataGridViewStaff.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewStaff.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewStaff.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnEmployeeNumber,
            this.ColumnLastName,
            this.ColumnFirstName,
            this.ColumnStreet,
            this.ColumnCity,
            this.ColumnCanton,
            this.ColumnProcessByDistributor});
            this.dataGridViewStaff.ContextMenuStrip = this.contextMenuStripStaff;
            this.dataGridViewStaff.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewStaff.Location = new System.Drawing.Point(0, 39);
            this.dataGridViewStaff.Name = "dataGridViewStaff";
            this.dataGridViewStaff.RowHeadersVisible = false;
            this.dataGridViewStaff.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewStaff.Size = new System.Drawing.Size(480, 351);
            this.dataGridViewStaff.TabIndex = 17;
            // 
            // contextMenuStripStaff
            // 
            this.contextMenuStripStaff.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCheckAll,
            this.tsmiCheckNone,
            this.toolStripSeparator1,
            this.tsmiCheckInvert});
            this.contextMenuStripStaff.Name = "contextMenuStrip1";
            this.contextMenuStripStaff.Size = new System.Drawing.Size(214, 76);
            // 
            // tsmiCheckAll
            // 
            this.tsmiCheckAll.Name = "tsmiCheckAll";
            this.tsmiCheckAll.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
            this.tsmiCheckAll.Size = new System.Drawing.Size(213, 22);
            this.tsmiCheckAll.Text = "&Alle auswählen";
            // 
            // tsmiCheckNone
            // 
            this.tsmiCheckNone.Name = "tsmiCheckNone";
            this.tsmiCheckNone.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.tsmiCheckNone.Size = new System.Drawing.Size(213, 22);
            this.tsmiCheckNone.Text = "&Keine auswählen";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(210, 6);
            // 
            // tsmiCheckInvert
            // 
            this.tsmiCheckInvert.Name = "tsmiCheckInvert";
            this.tsmiCheckInvert.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.tsmiCheckInvert.Size = new System.Drawing.Size(213, 22);
            this.tsmiCheckInvert.Text = "Auswahl &umkehren";
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.toolStrip.Font = new System.Drawing.Font("Segoe UI", 11.25F);
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblTitle,
            this.tcmdSelectInvert,
            this.tcmdSelectNone,
            this.tcmdSelectAll});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
            this.toolStrip.Size = new System.Drawing.Size(480, 39);
            this.toolStrip.TabIndex = 19;
            this.toolStrip.Text = "toolStrip1";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Segoe UI Semibold", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblTitle.Size = new System.Drawing.Size(77, 36);
            this.lblTitle.Text = "Personen";
            // 
            // tcmdSelectInvert
            // 
            this.tcmdSelectInvert.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tcmdSelectInvert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tcmdSelectInvert.Image = ((System.Drawing.Image)(resources.GetObject("tcmdSelectInvert.Image")));
            this.tcmdSelectInvert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tcmdSelectInvert.Name = "tcmdSelectInvert";
            this.tcmdSelectInvert.Size = new System.Drawing.Size(36, 36);
            this.tcmdSelectInvert.Text = "Auswahl umkehren";
            // 
            // tcmdSelectNone
            // 
            this.tcmdSelectNone.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tcmdSelectNone.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tcmdSelectNone.Image = ((System.Drawing.Image)(resources.GetObject("tcmdSelectNone.Image")));
            this.tcmdSelectNone.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tcmdSelectNone.Name = "tcmdSelectNone";
            this.tcmdSelectNone.Size = new System.Drawing.Size(36, 36);
            this.tcmdSelectNone.Text = "Keine auswählen";
            // 
            // tcmdSelectAll
            // 
            this.tcmdSelectAll.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tcmdSelectAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tcmdSelectAll.Image = ((System.Drawing.Image)(resources.GetObject("tcmdSelectAll.Image")));
            this.tcmdSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tcmdSelectAll.Name = "tcmdSelectAll";
            this.tcmdSelectAll.Size = new System.Drawing.Size(36, 36);
            this.tcmdSelectAll.Text = "Alle auswählen";
            // 
            // ColumnEmployeeNumber
            // 
            this.ColumnEmployeeNumber.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnEmployeeNumber.HeaderText = "Nr.";
            this.ColumnEmployeeNumber.Name = "ColumnEmployeeNumber";
            this.ColumnEmployeeNumber.ReadOnly = true;
            this.ColumnEmployeeNumber.Width = 53;
            // 
            // ColumnLastName
            // 
            this.ColumnLastName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnLastName.HeaderText = "Name";
            this.ColumnLastName.Name = "ColumnLastName";
            this.ColumnLastName.ReadOnly = true;
            this.ColumnLastName.Width = 74;
            // 
            // ColumnFirstName
            // 
            this.ColumnFirstName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnFirstName.HeaderText = "Vorname";
            this.ColumnFirstName.Name = "ColumnFirstName";
            this.ColumnFirstName.ReadOnly = true;
            this.ColumnFirstName.Width = 94;
            // 
            // ColumnStreet
            // 
            this.ColumnStreet.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnStreet.HeaderText = "Strasse";
            this.ColumnStreet.Name = "ColumnStreet";
            this.ColumnStreet.ReadOnly = true;
            // 
            // ColumnCity
            // 
            this.ColumnCity.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnCity.HeaderText = "Stadt";
            this.ColumnCity.Name = "ColumnCity";
            this.ColumnCity.ReadOnly = true;
            this.ColumnCity.Width = 69;
            // 
            // ColumnCanton
            // 
            this.ColumnCanton.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnCanton.HeaderText = "Kanton";
            this.ColumnCanton.Name = "ColumnCanton";
            this.ColumnCanton.ReadOnly = true;
            this.ColumnCanton.Width = 81;
            // 
            // ColumnProcessByDistributor
            // 
            this.ColumnProcessByDistributor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnProcessByDistributor.HeaderText = "Auswählen";
            this.ColumnProcessByDistributor.Name = "ColumnProcessByDistributor";
            this.ColumnProcessByDistributor.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnProcessByDistributor.Width = 86;
            // 
            // PageSelectStaff
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewStaff);
            this.Controls.Add(this.toolStrip);
            this.Name = "PageSelectStaff";
            this.Size = new System.Drawing.Size(480, 390);
            this.TitleBitmapFile = "group_1.ico";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewStaff)).EndInit();
            this.contextMenuStripStaff.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridViewStaff;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripStaff;
        private System.Windows.Forms.ToolStripMenuItem tsmiCheckAll;
        private System.Windows.Forms.ToolStripMenuItem tsmiCheckNone;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem tsmiCheckInvert;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripLabel lblTitle;
        private System.Windows.Forms.ToolStripButton tcmdSelectInvert;
        private System.Windows.Forms.ToolStripButton tcmdSelectNone;
        private System.Windows.Forms.ToolStripButton tcmdSelectAll;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEmployeeNumber;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLastName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFirstName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnStreet;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCity;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCanton;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnProcessByDistributor;
    }
}
