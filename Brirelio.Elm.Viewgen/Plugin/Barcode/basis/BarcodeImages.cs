/*
 * Collects the image groups of one person in separate lists for salary, annuity and
 * ownership-right entries. The counting constructors only presize the lists, and each list starts
 * with Count 0. BarcodeGenerator uses the two-count form and fills only the salary and annuity
 * lists, one group per entry, in its loop order.
 */
using System.Collections.Generic;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public class BarcodeImages
    {
        private readonly List<BarcodeImageGroup> taxAnnuityImages;

        private readonly List<BarcodeImageGroup> taxSalaryImages;

        private readonly List<BarcodeImageGroup> taxOrdImages;

        public BarcodeImages()
        {
            taxSalaryImages = new List<BarcodeImageGroup>();
            taxAnnuityImages = new List<BarcodeImageGroup>();
            taxOrdImages = new List<BarcodeImageGroup>();
        }

        public BarcodeImages(int salaries, int annuities)
        {
            taxSalaryImages = new List<BarcodeImageGroup>(salaries);
            taxAnnuityImages = new List<BarcodeImageGroup>(annuities);
            taxOrdImages = new List<BarcodeImageGroup>(0);
        }

        public BarcodeImages(int salaries, int annuities, int ownershipRightDetails)
        {
            taxSalaryImages = new List<BarcodeImageGroup>(salaries);
            taxAnnuityImages = new List<BarcodeImageGroup>(annuities);
            taxOrdImages = new List<BarcodeImageGroup>(ownershipRightDetails);
        }

        public List<BarcodeImageGroup> TaxAnnuityImages { get { return taxAnnuityImages; } }

        public List<BarcodeImageGroup> TaxSalaryImages { get { return taxSalaryImages; } }

        public List<BarcodeImageGroup> TaxOrdImages { get { return taxOrdImages; } }
    }
}
