/*
 * Lists the addressees of a TransmissionDocument in a grid bound directly to its Addresses list.
 * The grid has four read-only text columns and one editable check box column for
 * ProcessByDistributor. Ticking the box or double-clicking a row changes the bound Addressee
 * object itself, so the page keeps no separate state. Next first commits any pending cell edit and
 * then hands on to the base navigation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Auswahl der Empfänger: pro Institution, ob der Verteiler die Lohndaten verarbeitet.
    /// </summary>
    internal class PageSelectAddressee : WizardPage
    {
        #region Felder

        /// <summary>
        /// Kept for the page's lifetime, since its Addresses list stays the grid's data source.
        /// </summary>
        private TransmissionDocument transmissionHandler;
        private DataGridView dataGridViewAddressees;
        private DataGridViewTextBoxColumn ColumnInstitutionId;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnCanton;
        private DataGridViewCheckBoxColumn ColumnProcessByDistributor;
        private ToolStrip toolStrip;
        private ToolStripLabel lblTitle;
        private IContainer components = null;

        #endregion

        #region Konstruktoren

        /// <summary/>
        public PageSelectAddressee(TransmissionDocument transmissionHandler)
        {
            // The check runs before InitializeComponent, so a null document throws before any
            // control is created.
            if (transmissionHandler == null) { throw new ArgumentNullException("transmissionHandler"); }

            // The grid edits ProcessByDistributor directly on the Addressee objects of this list;
            // the process writes them back with ChangeAddressees.
            this.transmissionHandler = transmissionHandler;

            this.InitializeComponent();

            // Set before DataSource, so only the columns below are shown.
            this.dataGridViewAddressees.AutoGenerateColumns = false;
            this.dataGridViewAddressees.DataSource = this.transmissionHandler.Addresses;

            #region Spalten-Binding
            // These strings are matched by name to properties of the bound items. Renaming an
            // Addressee property requires changing the string here.
            this.ColumnInstitutionId.DataPropertyName = "InstitutionId";
            this.ColumnType.DataPropertyName = "TypeDescription";
            this.ColumnName.DataPropertyName = "InsuranceCompanyName";
            this.ColumnCanton.DataPropertyName = "CantonId";
            // This is the only column not set ReadOnly in InitializeComponent, so it is the one
            // cell the user can edit.
            this.ColumnProcessByDistributor.DataPropertyName = "ProcessByDistributor";
            #endregion

            // A double-click on any cell of a row toggles that row's flag, not only a double-click
            // on the check box.
            this.dataGridViewAddressees.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridViewAddressees_CellDoubleClick);
        }

        #endregion

        /// <summary/>
        private void dataGridViewAddressees_CellDoubleClick(Object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 for a header double-click.
            if ((e.RowIndex > -1) && (e.RowIndex < this.dataGridViewAddressees.Rows.Count))
            {
                // The as cast yields null for a bound item that is not an Addressee, and the next
                // check skips it.
                Addressee addressee = this.dataGridViewAddressees.Rows[e.RowIndex].DataBoundItem as Addressee;
                if (addressee != null)
                {
                    // The flag is flipped on the object, for example false to true. Refresh then
                    // redraws the grid so the check box shows the new value.
                    addressee.ProcessByDistributor = !addressee.ProcessByDistributor;
                    this.dataGridViewAddressees.Refresh();
                }
            }
        }

        #region Navigation

        /// <summary/>
        public override void NextNavigationButtonPressed()
        {
            // A check box still being edited is written to its addressee first.
            this.dataGridViewAddressees.EndEdit();
            // The base navigation runs only after EndEdit, so it sees Addresses with every flag
            // committed.
            base.NextNavigationButtonPressed();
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
            this.dataGridViewAddressees = new DataGridView();
            this.ColumnInstitutionId = new DataGridViewTextBoxColumn();
            this.ColumnType = new DataGridViewTextBoxColumn();
            this.ColumnName = new DataGridViewTextBoxColumn();
            this.ColumnCanton = new DataGridViewTextBoxColumn();
            this.ColumnProcessByDistributor = new DataGridViewCheckBoxColumn();
            this.toolStrip = new ToolStrip();
            this.lblTitle = new ToolStripLabel();
            ((ISupportInitialize)(this.dataGridViewAddressees)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridViewAddressees
            // 
            this.dataGridViewAddressees.AllowUserToAddRows = false;
            this.dataGridViewAddressees.AllowUserToDeleteRows = false;
            this.dataGridViewAddressees.AllowUserToResizeRows = false;
            this.dataGridViewAddressees.AlternatingRowsDefaultCellStyle = new DataGridViewCellStyle() { BackColor = Color.FromArgb(255, 255, 192) };
            this.dataGridViewAddressees.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewAddressees.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnInstitutionId,
            this.ColumnType,
            this.ColumnName,
            this.ColumnCanton,
            this.ColumnProcessByDistributor});
            this.dataGridViewAddressees.Dock = DockStyle.Fill;
            this.dataGridViewAddressees.Location = new Point(0, 39);
            this.dataGridViewAddressees.Name = "dataGridViewAddressees";
            this.dataGridViewAddressees.RowHeadersVisible = false;
            this.dataGridViewAddressees.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewAddressees.Size = new Size(616, 351);
            this.dataGridViewAddressees.TabIndex = 17;
            // 
            // ColumnInstitutionId
            // 
            this.ColumnInstitutionId.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnInstitutionId.HeaderText = "ID";
            this.ColumnInstitutionId.Name = "ColumnInstitutionId";
            this.ColumnInstitutionId.ReadOnly = true;
            // 
            // ColumnType
            // 
            this.ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnType.HeaderText = "Institution";
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnName.HeaderText = "Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            // 
            // ColumnCanton
            // 
            this.ColumnCanton.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnCanton.HeaderText = "Kanton";
            this.ColumnCanton.Name = "ColumnCanton";
            this.ColumnCanton.ReadOnly = true;
            // 
            // ColumnProcessByDistributor
            // 
            this.ColumnProcessByDistributor.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            this.ColumnProcessByDistributor.HeaderText = "Über Verteiler";
            this.ColumnProcessByDistributor.Name = "ColumnProcessByDistributor";
            // 
            // toolStrip
            // 
            this.toolStrip.BackColor = SystemColors.AppWorkspace;
            this.toolStrip.Font = new Font("Segoe UI", 11.25F);
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.ImageScalingSize = new Size(32, 32);
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.lblTitle});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Padding = new Padding(0);
            this.toolStrip.Size = new Size(616, 39);
            this.toolStrip.TabIndex = 19;
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new Font("Segoe UI Semibold", 11.25F, FontStyle.Bold);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Padding = new Padding(5, 0, 0, 0);
            this.lblTitle.Size = new Size(100, 36);
            this.lblTitle.Text = "Empfänger";
            // 
            // PageSelectAddressee
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dataGridViewAddressees);
            this.Controls.Add(this.toolStrip);
            this.Name = "PageSelectAddressee";
            this.Size = new Size(616, 390);
            this.Title = "Empfänger auswählen";
            this.TitleBitmapFile = "send.ico";
            ((ISupportInitialize)(this.dataGridViewAddressees)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
