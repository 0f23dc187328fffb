/*
 * Holds the two page images of one barcode, page 1 and page 2 of the same payload.
 * BarcodeGenerator disposes both after saving them.
 */
using System.Drawing;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public class BarcodeImageGroup
    {
        private Image _bildSeite1;
        private Image _bildSeite2;

        public Image bildSeite1
        {
            get { return _bildSeite1; }
            set { _bildSeite1 = value; }
        }

        public Image bildSeite2
        {
            get { return _bildSeite2; }
            set { _bildSeite2 = value; }
        }
    }
}
