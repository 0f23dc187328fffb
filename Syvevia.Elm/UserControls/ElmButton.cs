/*
 * A button with preset colour, font and size that shows an icon scaled to 70 percent of its
 * height. The icon is loaded from BitmapFile when the name is set and again when the control is
 * first created.
 */
using System.Windows.Forms;
using Syvevia.Elm.BusinessLogic;

namespace Syvevia.Elm.UserControls;

public class ElmButton : Button
{
   private System.ComponentModel.IContainer components = null!;
   private string? bitmapFile = null;

   public ElmButton()
   {
      InitializeComponent();
      ForeColor = System.Drawing.Color.FromArgb(64,64,64);
      Font = new System.Drawing.Font("Segoe UI", 14);
      Size = new System.Drawing.Size(180, 60);
   }

   protected override void OnCreateControl()
   {
      base.OnCreateControl();
      // Reloading here scales the icon to the button's final Height; at the default height of 60,
      // (int)(60*0.70) gives a 42-pixel icon.
      LoadIcon();
   }

   private void LoadIcon()
   {
      // A null or blank file name leaves the current Image in place rather than clearing it.
      if (!string.IsNullOrWhiteSpace(BitmapFile))
      {
         // The icon loaded before is this button's own copy, so it is released once replaced.
         var previous = Image;
         Image =
            BitmapUtilities.LoadBitmap(BitmapFile,
                                       (int)(Height*0.70));
         previous?.Dispose();
      }
   }

   public string? BitmapFile
   {
      get { return bitmapFile; }
      set
      {
         bitmapFile = value;
         LoadIcon();
      }
   }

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
      components = new System.ComponentModel.Container();
   }
}
