/*
 * Shows two columns of status icons beside fixed labels. One column has three nodes, the other
 * three quality levels. Each state property stores its value and swaps in a matching 16-pixel
 * icon. The Institution label's text can be replaced, hidden together with its icon, or reset by
 * ClearInstitution. The layout uses absolute coordinates set through the SetupIcon and SetupLabel
 * helpers.
 */
using System.Drawing;
using System.Windows.Forms;
using Syvevia.Elm.BusinessLogic;
using Syvevia.Elm.Entities;

namespace Syvevia.Elm.UserControls;

public class LevelInfoPanel : UserControl
{
   private PictureBox pbQl3 = null!;
   private Label lblQl3 = null!;
   private PictureBox pbQl2 = null!;
   private Label lblQl2 = null!;
   private PictureBox pbQl1 = null!;
   private Label lblQl1 = null!;
   private Label lblQualityLevel = null!;
   private PictureBox pbL3 = null!;
   private Label lblL3 = null!;
   private PictureBox pbL2 = null!;
   private Label lblL2 = null!;
   private PictureBox pbL1 = null!;
   private Label lblL1 = null!;
   private Label lblLocation = null!;
   private readonly System.ComponentModel.IContainer components = null!;
   /// <summary>
   /// All states start as None, which maps to no image, so every icon is blank until its property
   /// is set.
   /// </summary>
   private DisplayState qualityLevel1State = DisplayState.None;
   private DisplayState qualityLevel2State = DisplayState.None;
   private DisplayState qualityLevel3State = DisplayState.None;
   private DisplayState node1State = DisplayState.None;
   private DisplayState node2State = DisplayState.None;
   private DisplayState node3State = DisplayState.None;

   public LevelInfoPanel()
   {
      InitializeComponent();
   }

   public string Institution
   {
      get { return lblL3.Text; }
      set { lblL3.Text = value; }
   }

   public bool ShowInstitution
   {
      // The getter reports only the label's visibility. Node3State still updates pbL3's image
      // while it is hidden.
      get { return lblL3.Visible; }
      set
      {
         lblL3.Visible = value;
         pbL3.Visible = value;
      }
   }

   /// <summary>
   /// Each assignment loads a fresh bitmap, even when the new state equals the old one.
   /// </summary>
   public DisplayState QualityLevel1State
   {
      get { return qualityLevel1State; }
      set
      {
         qualityLevel1State = value;
         pbQl1.Image = GetDisplayStateImage(qualityLevel1State);
      }
   }

   public DisplayState QualityLevel2State
   {
      get { return qualityLevel2State; }
      set
      {
         qualityLevel2State = value;
         pbQl2.Image = GetDisplayStateImage(qualityLevel2State);
      }
   }

   public DisplayState QualityLevel3State
   {
      get { return qualityLevel3State; }
      set
      {
         qualityLevel3State = value;
         pbQl3.Image = GetDisplayStateImage(qualityLevel3State);
      }
   }

   public DisplayState Node1State
   {
      get { return node1State; }
      set
      {
         node1State = value;
         pbL1.Image = GetDisplayStateImage(node1State);
      }
   }

   public DisplayState Node2State
   {
      get { return node2State; }
      set
      {
         node2State = value;
         pbL2.Image = GetDisplayStateImage(node2State);
      }
   }

   public DisplayState Node3State
   {
      get { return node3State; }
      set
      {
         node3State = value;
         pbL3.Image = GetDisplayStateImage(node3State);
      }
   }

   /// <summary>
   /// For example, Stop yields "stop.ico" at 16 pixels. None, and any value not listed, return
   /// null, which clears the picture box.
   /// </summary>
   private static Image? GetDisplayStateImage(DisplayState displayState)
   {
      switch (displayState)
      {
         case DisplayState.Success:
            return BitmapUtilities.LoadBitmap("ok.ico", 16);
         case DisplayState.Error:
            return BitmapUtilities.LoadBitmap("error.ico", 16);
         case DisplayState.Information:
            return BitmapUtilities.LoadBitmap("information.ico", 16);
         case DisplayState.Attention:
            return BitmapUtilities.LoadBitmap("attention.ico", 16);
         case DisplayState.Processing:
            return BitmapUtilities.LoadBitmap("clock.ico", 16);
         case DisplayState.Stop:
            return BitmapUtilities.LoadBitmap("stop.ico", 16);
      }

      return null;
   }

   public void ClearInstitution()
   {
      // Restores only the designer text; visibility and the node 3 icon are left as they are.
      lblL3.Text = "Institution";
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
   /// The fixed 16×16 size matches the icon size requested in GetDisplayStateImage.
   /// </summary>
   private static void SetupIcon(PictureBox pictureBox, string name, int x, int y, int tabIndex)
   {
      pictureBox.Location = new Point(x, y);
      pictureBox.Name = name;
      pictureBox.Size = new Size(16, 16);
      pictureBox.TabIndex = tabIndex;
      pictureBox.TabStop = false;
   }

   private static void SetupLabel(Label label, string name, string text, Font font,
                                  int x, int y, int width, int height, int tabIndex)
   {
      // A zero margin and a transparent background let each label sit flush beside its icon at the
      // given absolute position.
      label.BackColor = Color.Transparent;
      label.Font = font;
      label.Location = new Point(x, y);
      label.Margin = new Padding(0);
      label.Name = name;
      label.Size = new Size(width, height);
      label.TabIndex = tabIndex;
      label.Text = text;
      label.TextAlign = ContentAlignment.MiddleLeft;
   }

   /// <summary>
   /// The node column places icons at x 3 and labels at x 21. The quality column places icons at x
   /// 145 and labels at x 163. Rows run at y 20, 39 and 58 under bold headers at y 0. BeginInit and
   /// EndInit bracket the picture-box setup so it is applied as one batch.
   /// </summary>
   private void InitializeComponent()
   {
      pbQl3 = new PictureBox();
      lblQl3 = new Label();
      pbQl2 = new PictureBox();
      lblQl2 = new Label();
      pbQl1 = new PictureBox();
      lblQl1 = new Label();
      lblQualityLevel = new Label();
      pbL3 = new PictureBox();
      lblL3 = new Label();
      pbL2 = new PictureBox();
      lblL2 = new Label();
      pbL1 = new PictureBox();
      lblL1 = new Label();
      lblLocation = new Label();
      ((System.ComponentModel.ISupportInitialize)pbQl3).BeginInit();
      ((System.ComponentModel.ISupportInitialize)pbQl2).BeginInit();
      ((System.ComponentModel.ISupportInitialize)pbQl1).BeginInit();
      ((System.ComponentModel.ISupportInitialize)pbL3).BeginInit();
      ((System.ComponentModel.ISupportInitialize)pbL2).BeginInit();
      ((System.ComponentModel.ISupportInitialize)pbL1).BeginInit();
      SuspendLayout();

      SetupIcon(pbQl3, "pbQl3", 145, 61, 77);
      SetupLabel(lblQl3, "lblQl3", "3 - Akzeptanz",
                 new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0),
                 163, 58, 121, 20, 76);
      SetupIcon(pbQl2, "pbQl2", 145, 42, 75);
      SetupLabel(lblQl2, "lblQl2", "2 - Plausibilisierung",
                 new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0),
                 163, 39, 121, 20, 74);
      SetupIcon(pbQl1, "pbQl1", 145, 23, 73);
      SetupLabel(lblQl1, "lblQl1", "1 - Validierung",
                 new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0),
                 163, 20, 121, 20, 72);
      SetupLabel(lblQualityLevel, "lblQualityLevel", "Stufe",
                 new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0),
                 142, 0, 142, 20, 71);

      SetupIcon(pbL3, "pbL3", 3, 61, 84);
      lblL3.AutoEllipsis = true;
      SetupLabel(lblL3, "lblL3", "Institution",
                 new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0),
                 21, 62, 121, 15, 83);
      SetupIcon(pbL2, "pbL2", 3, 42, 82);
      SetupLabel(lblL2, "lblL2", "Distributor",
                 new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0),
                 21, 39, 121, 20, 81);
      SetupIcon(pbL1, "pbL1", 3, 23, 80);
      SetupLabel(lblL1, "lblL1", "Übermittlung",
                 new Font("Segoe UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 0),
                 21, 20, 121, 20, 79);
      SetupLabel(lblLocation, "lblLocation", "Knoten",
                 new Font("Segoe UI Semibold", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0),
                 0, 0, 142, 20, 78);

      AutoScaleDimensions = new SizeF(96f, 96f);
      AutoScaleMode = AutoScaleMode.Dpi;
      Controls.Add(pbL3);
      Controls.Add(lblL3);
      Controls.Add(pbL2);
      Controls.Add(lblL2);
      Controls.Add(pbL1);
      Controls.Add(lblL1);
      Controls.Add(lblLocation);
      Controls.Add(pbQl3);
      Controls.Add(lblQl3);
      Controls.Add(pbQl2);
      Controls.Add(lblQl2);
      Controls.Add(pbQl1);
      Controls.Add(lblQl1);
      Controls.Add(lblQualityLevel);
      Name = "LevelInfoPanel";
      Size = new Size(298, 79);
      ((System.ComponentModel.ISupportInitialize)pbQl3).EndInit();
      ((System.ComponentModel.ISupportInitialize)pbQl2).EndInit();
      ((System.ComponentModel.ISupportInitialize)pbQl1).EndInit();
      ((System.ComponentModel.ISupportInitialize)pbL3).EndInit();
      ((System.ComponentModel.ISupportInitialize)pbL2).EndInit();
      ((System.ComponentModel.ISupportInitialize)pbL1).EndInit();
      ResumeLayout(false);
   }
}
