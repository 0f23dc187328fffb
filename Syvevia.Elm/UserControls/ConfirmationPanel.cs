/*
 * Shows a confirmation link above a read-only key and password and a deadline. Clicking the link
 * opens it with the key and password appended as URL-encoded query parameters. Callers fill the
 * panel through ConfirmationLink, Key, Password and EndTime. The click handler reads the text
 * boxes directly, so it sends whatever they hold at click time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Syvevia.Elm.UserControls;

public class ConfirmationPanel : UserControl
{
    private GroupBox groupBox = null!;
    private LinkLabel llConfirmationLink = null!;
    private Label lblKeyDescription = null!;
    private TextBox tbPassword = null!;
    private TextBox tbKey = null!;
    private Label lblEndTime = null!;
    private Label lblEndTimeDescription = null!;
    private readonly IContainer components = null!;
    /// <summary>
    /// Starts at the current time, but the label keeps its designer text "Heute" until EndTime is
    /// assigned.
    /// </summary>
    private DateTime endTime = DateTime.Now;

    public ConfirmationPanel()
    {
        InitializeComponent();
    }

    public string ConfirmationLink
    {
        get { return llConfirmationLink.Text; }
        set { llConfirmationLink.Text = value; }
    }

    public string Key
    {
        get { return tbKey.Text; }
        set { tbKey.Text = value; }
    }

    public string Password
    {
        get { return tbPassword.Text; }
        set { tbPassword.Text = value; }
    }

    public DateTime EndTime
    {
        get { return endTime; }
        set
        {
            endTime = value;
            // Long date, a space, then short time, both in the current culture.
            lblEndTime.Text =
                endTime.ToLongDateString() + " " + endTime.ToShortTimeString();
        }
    }

    private void llConfirmationLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        // Each value is encoded on its own, so an '&' or '=' inside the key or password cannot
        // split or add parameters; for example, a key "a b" becomes "key=a+b".
        var credential = string.Format(
            System.Globalization.CultureInfo.InvariantCulture, "key={0}&password={1}",
            System.Web.HttpUtility.UrlEncode(tbKey.Text),
            System.Web.HttpUtility.UrlEncode(tbPassword.Text));
        var link = llConfirmationLink.Text;

        // A link that already has a query gets the credentials joined with '&', so "x/c?id=1"
        // becomes "x/c?id=1&key=…"; a link without one gets them joined with '?'.
        if (link.Contains('?'))
        {
            link =
                string.Format(
                    System.Globalization.CultureInfo.InvariantCulture, "{0}&{1}",
                    link, credential);
        }
        else if (!link.Contains('?'))
        {
            link =
                string.Format(
                    System.Globalization.CultureInfo.InvariantCulture, "{0}?{1}",
                    link, credential);
        }

        System.Diagnostics.Process.Start(link);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Every child docks to Top, and the control added last is placed highest. The Add order is
    /// therefore the reverse of the visual order, from link down to end time, and reordering the
    /// Add calls reorders the panel.
    /// </summary>
    private void InitializeComponent()
    {
        groupBox = new GroupBox();
        lblEndTime = new Label();
        lblEndTimeDescription = new Label();
        tbPassword = new TextBox();
        tbKey = new TextBox();
        lblKeyDescription = new Label();
        llConfirmationLink = new LinkLabel();
        groupBox.SuspendLayout();
        SuspendLayout();

        groupBox.AutoSize = true;
        groupBox.AutoSizeMode = AutoSizeMode.GrowAndShrink;
        groupBox.Controls.Add(lblEndTime);
        groupBox.Controls.Add(lblEndTimeDescription);
        groupBox.Controls.Add(tbPassword);
        groupBox.Controls.Add(tbKey);
        groupBox.Controls.Add(lblKeyDescription);
        groupBox.Controls.Add(llConfirmationLink);
        groupBox.Dock = DockStyle.Fill;
        groupBox.Font = new Font("Segoe UI", 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
        groupBox.Location = new Point(0, 0);
        groupBox.Name = "groupBox";
        groupBox.Size = new Size(456, 157);
        groupBox.TabIndex = 0;
        groupBox.TabStop = false;
        groupBox.Text = "Bestätigung";

        lblEndTime.BackColor = Color.Transparent;
        lblEndTime.Dock = DockStyle.Top;
        lblEndTime.Font = new Font("Segoe UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
        lblEndTime.Location = new Point(3, 137);
        lblEndTime.Margin = new Padding(0);
        lblEndTime.Name = "lblEndTime";
        lblEndTime.Size = new Size(450, 20);
        lblEndTime.TabIndex = 60;
        lblEndTime.Text = "Heute";
        lblEndTime.TextAlign = ContentAlignment.MiddleLeft;

        lblEndTimeDescription.BackColor = Color.Transparent;
        lblEndTimeDescription.Dock = DockStyle.Top;
        lblEndTimeDescription.Font = new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        lblEndTimeDescription.Location = new Point(3, 117);
        lblEndTimeDescription.Margin = new Padding(0);
        lblEndTimeDescription.Name = "lblEndTimeDescription";
        lblEndTimeDescription.Size = new Size(450, 20);
        lblEndTimeDescription.TabIndex = 59;
        lblEndTimeDescription.Text = "Bestätigung bis spätestens:";
        lblEndTimeDescription.TextAlign = ContentAlignment.MiddleLeft;

        tbPassword.Dock = DockStyle.Top;
        tbPassword.Location = new Point(3, 90);
        tbPassword.Name = "tbPassword";
        tbPassword.ReadOnly = true;
        tbPassword.Size = new Size(450, 27);
        tbPassword.TabIndex = 57;

        tbKey.Dock = DockStyle.Top;
        tbKey.Location = new Point(3, 63);
        tbKey.Name = "tbKey";
        tbKey.ReadOnly = true;
        tbKey.Size = new Size(450, 27);
        tbKey.TabIndex = 58;

        lblKeyDescription.BackColor = Color.Transparent;
        lblKeyDescription.Dock = DockStyle.Top;
        lblKeyDescription.Font = new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
        lblKeyDescription.Location = new Point(3, 43);
        lblKeyDescription.Margin = new Padding(0);
        lblKeyDescription.Name = "lblKeyDescription";
        lblKeyDescription.Size = new Size(450, 20);
        lblKeyDescription.TabIndex = 56;
        lblKeyDescription.Text = "Schlüssel / Passwort";
        lblKeyDescription.TextAlign = ContentAlignment.MiddleLeft;

        llConfirmationLink.Dock = DockStyle.Top;
        llConfirmationLink.Font = new Font("Segoe UI", 9f);
        llConfirmationLink.Location = new Point(3, 23);
        llConfirmationLink.Name = "llConfirmationLink";
        llConfirmationLink.Size = new Size(450, 20);
        llConfirmationLink.TabIndex = 55;
        llConfirmationLink.TabStop = true;
        llConfirmationLink.Text = "Confirmation-Link";
        llConfirmationLink.TextAlign = ContentAlignment.MiddleLeft;
        llConfirmationLink.LinkClicked += llConfirmationLink_LinkClicked;

        AutoScaleDimensions = new SizeF(96f, 96f);
        AutoScaleMode = AutoScaleMode.Dpi;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Controls.Add(groupBox);
        Name = "ConfirmationPanel";
        Size = new Size(456, 157);
        groupBox.ResumeLayout(false);
        groupBox.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }
}
