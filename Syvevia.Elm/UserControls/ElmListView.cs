/*
 * A details-view list with one header-less column, kept 10 pixels narrower than the control, plus
 * full-row selection and a 32×32, 32-bit small image list for item icons.
 */
using System.Windows.Forms;

namespace Syvevia.Elm.UserControls;

public class ElmListView : System.Windows.Forms.ListView
{
   private ImageList imageList = null!;
   private System.ComponentModel.IContainer components = null!;

   public ElmListView()
   {
      InitializeComponent();

      View = View.Details;
      Columns.Add(string.Empty, Width - 10);
      HeaderStyle = ColumnHeaderStyle.None;

      FullRowSelect = true;
   }

   protected override void OnResize(System.EventArgs e)
   {
      base.OnResize(e);
      // The column is resized only while exactly one exists, and only when its width differs.
      if (Columns.Count == 1 && Columns[0].Width != Width - 10)
         Columns[0].Width = Width - 10;
   }

   protected override void OnSizeChanged(System.EventArgs e)
   {
      base.OnSizeChanged(e);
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
      imageList = new ImageList(components);
      SuspendLayout();

      imageList.ColorDepth = ColorDepth.Depth32Bit;
      imageList.ImageSize = new System.Drawing.Size(32, 32);
      imageList.TransparentColor = System.Drawing.Color.Transparent;

      SmallImageList = imageList;
      ResumeLayout(false);
   }
}
