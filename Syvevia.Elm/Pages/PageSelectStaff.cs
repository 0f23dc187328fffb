/*
 * Binds the transmission document's Staff list to a grid whose columns are mapped to Person
 * properties by name. Each person's ProcessByDistributor flag can be toggled by double-clicking a
 * row, by pressing Space on the selected rows, or through the all, none and invert commands. Those
 * three commands are reachable both from the context menu and from matching toolbar buttons. Every
 * change is written to the Person objects and then the grid is redrawn, so the bound list holds
 * the state that Next checks. Next advances only when at least one person is flagged.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.UserControls;
using log4net;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Auswahl des Arbeitennehmers, der verabeitet wird.
    /// </summary>
    internal partial class PageSelectStaff : WizardPage
    {
        #region Felder

        /// <summary>
        /// Kept so the handlers and the Next check can work on the same Staff list the grid shows.
        /// </summary>
        private TransmissionDocument transmissionHandler;
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Konstruktoren

        /// <summary/>
        public PageSelectStaff(TransmissionDocument transmissionHandler)
        {
            if (transmissionHandler == null) { throw new ArgumentNullException("transmissionHandler"); }

            this.transmissionHandler = transmissionHandler;

            this.InitializeComponent();			

            //Mitarbeiterliste
            this.dataGridViewStaff.AutoGenerateColumns = false;              //Wegen design, in Designmodus werden die Columns ziemlich kaputtgeschrieben
            // Because AutoGenerateColumns is off, the grid shows only the designer columns, which
            // are bound by the property names set below.
            this.dataGridViewStaff.DataSource = this.transmissionHandler.Staff;	

            #region Spalten-Binding
            // Each name must match a Person property; only the ProcessByDistributor checkbox
            // column is not set read-only in the designer.
            this.ColumnEmployeeNumber.DataPropertyName			= "EmployeeNumber";
            this.ColumnLastName.DataPropertyName				= "LastName";
            this.ColumnFirstName.DataPropertyName				= "FirstName";
            this.ColumnStreet.DataPropertyName					= "Street";
            this.ColumnCity.DataPropertyName					= "City";
            this.ColumnCanton.DataPropertyName					= "Canton";
            this.ColumnProcessByDistributor.DataPropertyName	= "ProcessByDistributor";
            #endregion

            // Context-Menu für Auswahlmodus

            tcmdSelectAll.Image = BitmapUtilities.LoadBitmap("selectAll.ico", 32); ;
            // The tooltip is built from the menu item, so each toolbar button shows the same label
            // and shortcut as its context-menu twin.
            tcmdSelectAll.ToolTipText = ReadContextInfo(tsmiCheckAll);

            tcmdSelectInvert.Image = BitmapUtilities.LoadBitmap("selectInvert.ico", 32); ;
            tcmdSelectInvert.ToolTipText = ReadContextInfo(tsmiCheckInvert); 

            tcmdSelectNone.Image = BitmapUtilities.LoadBitmap("selectNone.ico", 32); ;
            tcmdSelectNone.ToolTipText = ReadContextInfo(tsmiCheckNone);

            // Events
            this.dataGridViewStaff.CellDoubleClick	+= new DataGridViewCellEventHandler(this.dataGridViewStaff_CellDoubleClick);
            this.dataGridViewStaff.KeyDown			+= new KeyEventHandler(dataGridViewStaff_KeyDown);
            // All six commands share one handler, which tells them apart by sender.
            this.tsmiCheckAll.Click					+= new EventHandler(this.ContextMenu_Click);
            this.tcmdSelectAll.Click				+= new EventHandler(this.ContextMenu_Click);
            this.tsmiCheckNone.Click				+= new EventHandler(this.ContextMenu_Click);
            this.tcmdSelectNone.Click				+= new EventHandler(this.ContextMenu_Click);
            this.tsmiCheckInvert.Click				+= new EventHandler(this.ContextMenu_Click);
            this.tcmdSelectInvert.Click				+= new EventHandler(this.ContextMenu_Click);
        }

        /// <summary/>
        private void dataGridViewStaff_KeyDown(object sender, KeyEventArgs e)
        {
            // Space toggles every selected row, so a multi-row selection is flipped one row at a
            // time.
            if (e.KeyCode == Keys.Space)
            {
                foreach(DataGridViewRow row in this.dataGridViewStaff.SelectedRows)
                {
                    this.MarkPerson(row.Index);
                }
            }
        }

        /// <summary/>
        private void ContextMenu_Click(object sender, EventArgs e)
        {
            // Marks sicher schreiben
            this.dataGridViewStaff.EndEdit();

            // The sender is tested for each person; a sender that is neither an all nor a none
            // command falls through to invert.
            foreach(Person person in this.transmissionHandler.Staff)
            {
                if ((sender == this.tsmiCheckAll) || (sender == this.tcmdSelectAll))
                {
                    person.ProcessByDistributor	= true;
                }
                else if ((sender == this.tsmiCheckNone) || (sender == this.tcmdSelectNone))
                {
                    person.ProcessByDistributor	= false;
                }
                else
                {
                    person.ProcessByDistributor	= !person.ProcessByDistributor;
                }
            }

            // Redraws the grid so the changed flags appear in the checkbox column.
            this.dataGridViewStaff.Refresh();
        }

        /// <summary/>
        private void dataGridViewStaff_CellDoubleClick(Object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row gives RowIndex -1, which MarkPerson ignores.
            this.MarkPerson(e.RowIndex);
        }

        /// <summary/>
        private static String ReadContextInfo(ToolStripMenuItem item)
        {
            // Removes mnemonic markers, so "&Alle auswählen" becomes "Alle auswählen".
            String text = item.Text.Replace("&", "");
            // The comma separators in the formatted shortcut keys are replaced with " + ".
            String keys = String.Format(
                CultureInfo.CurrentUICulture, 
                "Tastaturbefehl: {0}", 
                item.ShortcutKeys).Replace(", ", " + ")
            ;

            return String.Format(
                CultureInfo.CurrentUICulture, 
                "{0}\n{1}", 
                text, keys
            );
        }
        #endregion

        #region Navigation

        /// <summary/>
        public override void BackNavigationButtonPressed()
        {
            // Adds nothing of its own and leaves Back handling to the base page.
            base.BackNavigationButtonPressed();
        }

        /// <summary/>
        public override void NextNavigationButtonPressed()
        {
            // Mindestens einer mitarbeiter muss markiert sein
            int count = 0;
            // Marks sicher schreiben: a checkbox still being edited is committed to its person
            // before the flags are read from the bound list.
            this.dataGridViewStaff.EndEdit();
            // Counts the flagged people, since Next requires at least one.
            foreach(Person p in this.transmissionHandler.Staff)
            {
                if (p.ProcessByDistributor)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                this.ShowAttentionMessage("Sie müssen mindestens eine Person auswählen.");
                return;
            }

            // The base class handles advancing only after the check above passes.
            base.NextNavigationButtonPressed();
        }

        /// <summary/>
        private void MarkPerson(Int32 rowIndex)
        {
            // Guards against header (-1) and out-of-range indexes before the row is read.
            if ((rowIndex > -1) && (rowIndex < this.dataGridViewStaff.Rows.Count))
            {
                // Rows whose bound item is not a Person are left unchanged.
                Person person = dataGridViewStaff.Rows[rowIndex].DataBoundItem as Person;

                if (person != null)
                {
                    person.ProcessByDistributor = !person.ProcessByDistributor;
                    this.dataGridViewStaff.Refresh();
                }
            }
        }

        #endregion

    }
}
