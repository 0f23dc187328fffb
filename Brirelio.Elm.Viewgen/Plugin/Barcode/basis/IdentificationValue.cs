namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    public class IdentificationValue
    {
        // the represented value
        readonly int value;
        /// <summary>
        /// creates an int result represented by the byteArray
        /// </summary>
        /// <param name="bytearray">represented by the barcodefile</param>
        public IdentificationValue(byte[] bytearray)
        {
            this.value = GetIntFromByteArray(bytearray);
        }

        /// <summary>
        /// creates an int result represented by the given value.
        /// </summary>
        /// <param name="newInt">represented by this value</param>
        public IdentificationValue(int newInt)
        {
            this.value = newInt;
        }
        /// <summary>
        /// Original value
        /// </summary>
        public virtual int Value
        {
            get
            {
                return this.value;
            }

        }

        /// <summary>
        /// Converting the bytes to a int byte[0] is the most significant bit.
        /// </summary>
        /// <param name="ba">given bytes. Had to be a maximum of four bytes in ba</param>
        private static int GetIntFromByteArray(byte[] ba)
        {
            int value = 0;
            // More than four bytes shift the earlier ones out of the int; an empty array gives 0.
            for (int i = 0; i < ba.Length; i++)
            {
                if (ba[i] < 0)
                {
                    // A C# byte is unsigned and never negative, so this branch is never taken and
                    // each byte is added as 0 to 255.
                    value += (int)ba[i] + 256;
                }
                else
                {
                    value += (int)ba[i];
                }

                // Shifting after every byte except the last leaves the first byte as the most
                // significant, e.g. {0x01, 0x02} gives 258.
                if (i < ba.Length - 1)
                {
                    value <<= 8;
                }
            }
            return value;
        }

        /// <summary>
        /// converts the given Interger to a byte array of length "length".
        /// </summary>
        /// <param name="value">given interger</param>
        /// <param name="length">length of resulting byte[]</param>
        /// <returns>byte[]</returns>
        private static byte[] GetIntToByteArray(int value, int length)
        {
            byte[] ba = new byte[length];
            int pos = 0;
            // The first byte takes the highest requested byte of the value, e.g. 300 with length 3
            // gives {0x00, 0x01, 0x2C}.
            int shiftbits = (length - 1) * 8;
            while (pos < length)
            {
                // Bits above the requested length are dropped, so 300 with length 1 gives 0x2C; a
                // negative value keeps its two's-complement bytes.
                ba[pos] = (byte)((255 & (value >> shiftbits)));
                pos++;
                shiftbits -= 8;
            }
            return ba;
        }

        /// <summary>
        /// returns the integer representation of this class
        /// </summary>
        /// <returns>integer representation of this class</returns>
        public virtual int IntValue()
        {
            return this.value;
        }

        /// <summary>
        /// Converts the integer represented by this class to the given byte[].
        /// </summary>
        /// <param name="length">length of resulting byte[]</param>
        /// <returns>byte[]</returns>
        public virtual byte[] ToByteArray(int length)
        {
            return GetIntToByteArray(this.value, length);
        }
    }
}
