/*
 * Identifies a barcode by the current clock ticks cut down to 32 bits by the int cast. ID asks
 * IdentificationValue for four bytes, and ToString gives the decimal value.
 */
using System;
namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public class BarcodeID
    {
        private readonly IdentificationValue id;

        public BarcodeID()
        {
            id = new IdentificationValue((int)DateTime.Now.Ticks);
        }

        public virtual byte[] ID { get { return id.ToByteArray(4); } }

        public override string ToString()
        {
            return Convert.ToString(id.IntValue());
        }
    }
}
