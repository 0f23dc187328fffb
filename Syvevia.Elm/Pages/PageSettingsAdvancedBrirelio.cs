/*
 * Shows the values for the interoperability check and turns them back into an
 * InteroperabilityParameter after Next. The constructor fills the fields from the default settings
 * and from the endpoint that is current at that moment. The operands are written and read with the
 * current culture and NumberStyles.Number, so the text shown at start parses again.
 * NextNavigationButtonPressed rejects any operand that would make the property's decimal.Parse
 * throw. The protection level list holds the ProtectionLevel enum names, and the property parses
 * the selected name back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Net.Security;
using System.Windows.Forms;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;
using Syvevia.Elm.UserControls;

namespace Syvevia.Elm.Pages
{
    /// <summary>
    /// Wizard page for the interoperability check: the values sent to the service, prefilled
    /// with the default test values and the current endpoint's monitoring ID and protection.
    /// </summary>
    internal class PageSettingsAdvancedBrirelio : WizardPage
    {
        private Label lblUmlautString;
        private TextBox tbUmlautString;
        private Label lblFirstOperand;
        private TextBox tbFirstOperand;
        private Label lblSecondOperand;
        private TextBox tbSecondOperand;
        private Label lblMonitoringId;
        private TextBox tbMonitoringId;
        private Label lblProtectionLevel;
        private ComboBox cbProtectionLevel;
        private IContainer components = null;

        public PageSettingsAdvancedBrirelio()
        {
            InitializeComponent();

            // Read once, at construction, so the monitoring ID and protection level are the ones
            // current when the page is built.
            EndpointSettings endpoint = EndpointSettingsProvider.LoadCurrentEndpointSettings();
            tbUmlautString.Text = DefaultSettingsProvider.UmlautString;
            // Formatted with the current culture so that the same culture reads it back later;
            // under a German culture, for example, 2.5 shows as "2,5".
            tbFirstOperand.Text = DefaultSettingsProvider.BrirelioFirstOperand.ToString(CultureInfo.CurrentCulture);
            tbSecondOperand.Text = DefaultSettingsProvider.BrirelioSecondOperand.ToString(CultureInfo.CurrentCulture);
            tbMonitoringId.Text = endpoint.MonitoringId;
            // The items are the enum member names, so the selected text is one that Enum.Parse
            // accepts.
            foreach (string level in Enum.GetNames(typeof(ProtectionLevel)))
            {
                cbProtectionLevel.Items.Add(level);
            }
            // The name of the endpoint's level selects the item with the same text.
            cbProtectionLevel.SelectedItem = endpoint.ProtectionLevel.ToString();
        }

        /// <summary>
        /// Gibt die Werte der Prüfung zurück; gültig, sobald die Seite mit Next verlassen wurde.
        /// </summary>
        public InteroperabilityParameter InteroperabilityParameter
        {
            get
            {
                // A new object is built from the current control texts on each read; Parse throws
                // on text that is not a number, which Next has already ruled out for the text at
                // that time.
                return new InteroperabilityParameter
                {
                    UmlautString = tbUmlautString.Text,
                    FirstOperand = decimal.Parse(tbFirstOperand.Text, NumberStyles.Number, CultureInfo.CurrentCulture),
                    SecondOperand = decimal.Parse(tbSecondOperand.Text, NumberStyles.Number, CultureInfo.CurrentCulture),
                    MonitoringId = tbMonitoringId.Text,
                    ProtectionLevel = (ProtectionLevel)Enum.Parse(typeof(ProtectionLevel), cbProtectionLevel.SelectedItem.ToString())
                };
            }
        }

        #region Navigation

        /// <summary>
        /// Both operands are checked with the same style and culture as the property's Parse, and
        /// the parsed value is discarded; base navigation runs only when both pass, so "12,5"
        /// passes under a German culture while "abc" shows the message and keeps the page open.
        /// </summary>
        public override void NextNavigationButtonPressed()
        {
            decimal number;
            if (!decimal.TryParse(tbFirstOperand.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out number) ||
                !decimal.TryParse(tbSecondOperand.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out number))
            {
                ShowAttentionMessage("Bitte geben Sie für beide Operanden eine Zahl ein.");
                return;
            }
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

        /// <summary>
        /// Lays out one row: the label at top and the text box 23 pixels below it, with the next
        /// tab index. Rows 53 apart leave a 3-pixel gap; for the row at 53 the box spans 76 to 103
        /// and the next label starts at 106. With a null text box only the label is placed.
        /// </summary>
        private static void Place(Label label, TextBox textBox, string name, string text, int top, int tabIndex)
        {
            label.AutoSize = true;
            label.ForeColor = Color.Black;
            label.Location = new Point(3, top);
            label.Name = "lbl" + name;
            label.TabIndex = tabIndex;
            label.Text = text;
            if (textBox != null)
            {
                textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                textBox.BorderStyle = BorderStyle.FixedSingle;
                textBox.Font = new Font("Segoe UI", 11.25F);
                textBox.Location = new Point(3, top + 23);
                textBox.Name = "tb" + name;
                textBox.Size = new Size(474, 27);
                textBox.TabIndex = tabIndex + 1;
            }
        }

        /// <summary>
        /// Place gives the protection level row only its label, so the combo box is placed by hand
        /// at 212 + 23 = 235 with tab index 9, which keeps the same pattern.
        /// </summary>
        private void InitializeComponent()
        {
            lblUmlautString = new Label();
            tbUmlautString = new TextBox();
            lblFirstOperand = new Label();
            tbFirstOperand = new TextBox();
            lblSecondOperand = new Label();
            tbSecondOperand = new TextBox();
            lblMonitoringId = new Label();
            tbMonitoringId = new TextBox();
            lblProtectionLevel = new Label();
            cbProtectionLevel = new ComboBox();
            SuspendLayout();
            Place(lblUmlautString, tbUmlautString, "UmlautString", "Umlaute", 0, 0);
            Place(lblFirstOperand, tbFirstOperand, "FirstOperand", "Erster Operand", 53, 2);
            Place(lblSecondOperand, tbSecondOperand, "SecondOperand", "Zweiter Operand", 106, 4);
            Place(lblMonitoringId, tbMonitoringId, "MonitoringId", "Monitoring-ID", 159, 6);
            Place(lblProtectionLevel, null, "ProtectionLevel", "Sicherheit", 212, 8);
            // 
            // cbProtectionLevel
            // 
            cbProtectionLevel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbProtectionLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            cbProtectionLevel.Location = new Point(3, 235);
            cbProtectionLevel.Name = "cbProtectionLevel";
            cbProtectionLevel.Size = new Size(474, 28);
            cbProtectionLevel.TabIndex = 9;
            // 
            // PageSettingsAdvancedBrirelio
            // 
            AutoScaleDimensions = new SizeF(8F, 20F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(cbProtectionLevel);
            Controls.Add(lblProtectionLevel);
            Controls.Add(tbMonitoringId);
            Controls.Add(lblMonitoringId);
            Controls.Add(tbSecondOperand);
            Controls.Add(lblSecondOperand);
            Controls.Add(tbFirstOperand);
            Controls.Add(lblFirstOperand);
            Controls.Add(tbUmlautString);
            Controls.Add(lblUmlautString);
            Name = "PageSettingsAdvancedBrirelio";
            NextBitmapFile = "test.ico";
            NextText = "Prüfen";
            Size = new Size(480, 390);
            Title = "Interoperabilitätsprüfung";
            TitleBitmapFile = "test.ico";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
