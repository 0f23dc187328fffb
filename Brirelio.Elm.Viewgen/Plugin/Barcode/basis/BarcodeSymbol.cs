namespace Brirelio.Elm.Viewgen.Plugin.Barcode.basis
{
    /// <summary>
    /// Absolute length of directory-entry = 10
    ///Length  Valid values   Meaning
///4 bytes      (fix)           Barcode file ID: "0000" visible ASCII; SKP = 0x48 0x48 0x50 instead of '0', see below (encoded in Code 39/32)
///1 bytes      (fix)           Data type code = 'z' (legacy systems: data according SKP Directory 7); encoded in Code 39/32
///3 bytes      2 ... 14000     Data length (characters) = min. 10 (empty directory) + symbols: binary - data bytes
///1 byte       1...4           Current Symbol number
///1 byte       1...4           Total symbol number
///
/// Absolute Length=925  
//Length Valid values          Meaning
///4 bytes      (fix)          Barcode file ID: "0000" visible ASCII; SKP = 0x48 0x48 0x50 instead of '0', see below (encoded in Code 39/32)
///1 bytesbyte  (fix) => 'z'   Data type code = 'z' (legacy systems: data according SKP Directory 7); encoded in Code 39/32
///3 bytes      2 ...923       Length = min. 10 + 915: binary - data bytes
///1 byte       1...4         Current Symbol number
///1 byte       1...4         Total symbol number
    /// </summary>
    public class BarcodeSymbol
    {
        // absolute Length of symbol = (SYMBOL_DATA_SIZE + SYMBOL_ID_SIZE + SYMBOL_PAGEDESCRIPTION_SIZE
        //							   + SYMBOL_PAGENUMBERDESCRIPTION_SIZE + SYMBOL_SYMBOL_SIZE) = datastring + 10
        // Data size

        private const int SYMBOL_DATA_SIZE = 915;
        // ID size
        private const int SYMBOL_ID_SIZE = 4;
        // Page description size
        private const int SYMBOL_PAGEDESCRIPTION_SIZE = 1;
        // pagenumber description size
        private const int SYMBOL_PAGENUMBERDESCRIPTION_SIZE = 1;
        // total size per symbole
        private const int SYMBOL_SIZE = 925;
        // Symbol size
        private const int SYMBOL_SYMBOL_SIZE = 4;
        // compression type
        private const char COMPRESSION_TYPE = 'z';

        // our data buffer
        private byte[] data;

        // the barcode ID 
        private readonly BarcodeID id;
        // current symbol number
        private readonly int currentSymbol;
        // the number of Symbols
        private readonly int numberOfSymbols;

        /// <summary>
        /// Create a new symbol with Data bytes as content. As Barcode ID a default 0x48 0x45 0x50 0x31 and the first symbol of one
        /// will be created.
        /// </summary>
        /// <param name="bytes">content of the symbol</param>
        public BarcodeSymbol(byte[] bytes)

            : this(bytes, 0, bytes.Length, new BarcodeID(), 1, 1)
        {
        }

        /// <summary>
        /// Create a new symbol with data given in bytes
        /// </summary>
        /// <param name="bytes">Content of Symbol</param>
        /// <param name="offset">offset in bytes for content</param>
        /// <param name="length">Length in bytes of content</param>
        /// <param name="id">ID of Barcode file</param>
        /// <param name="symbol">Symbol number for this symbol</param>
        /// <param name="numberofsymbols">Number of symbols building one code</param>
        public BarcodeSymbol(byte[] bytes, int offset, int length, BarcodeID id, int symbol, int numberofsymbols)
        {
            this.id = id;
            this.currentSymbol = symbol;
            this.numberOfSymbols = numberofsymbols;
            this.CopyData(bytes, offset, length);
        }

        #region properties
        /// <summary>
        /// Just the workload bytes in this symbol
        /// </summary>
        public byte[] Data
        {
            get { return this.data; }
        }
        #endregion
        #region internal methods
        /// <summary>
        /// copies the given bytes to the internal byte[] data
        /// </summary>
        /// <param name="bytes">given bytes</param>
        /// <param name="offset">offset</param>
        /// <param name="length">length</param>
        protected internal static byte[] Copy(byte[] bytes, int offset, int length)
        {
            // Throws if offset + length runs past the end of bytes; a length of 0 gives an empty
            // array.
            byte[] returnBytes = new byte[length];
            for (int i = 0; i < length; i++)
            {
                returnBytes[i] = bytes[offset + i];
            }
            return returnBytes;
        }

        /// <summary>
        /// copies the given bytes to the internal byte[] data
        /// </summary>
        /// <param name="bytes">given bytes</param>
        /// <param name="offset">offset</param>
        /// <param name="length">length</param>
        protected internal void CopyData(byte[] bytes, int offset, int length)
        {
            // Each symbol is 10 header bytes plus the payload: SYMBOL_SIZE - SYMBOL_DATA_SIZE =
            // 925 - 915 = 10, so a full 915-byte piece gives a 925-byte buffer.
            this.data = new byte[length + SYMBOL_SIZE - SYMBOL_DATA_SIZE];
            // The buffer must be allocated before the header is written, and the header length is
            // the whole symbol length including its own 10 bytes, e.g. 915 payload bytes are
            // stored as 925.
            this.GenerateControlBytes(length + SYMBOL_SIZE - SYMBOL_DATA_SIZE);
            for (int i = 0; i < length; i++)
            {
                // Payload starts right after the 10 header bytes, so the header is never
                // overwritten; offset + length must stay within bytes or the copy throws.
                data[i + SYMBOL_SIZE - SYMBOL_DATA_SIZE] = bytes[offset + i];
            }
        }

        /// <summary>
        /// generates all the controll bytes
        /// </summary>
        /// <param name="length">Total length in bytes</param>
        public void GenerateControlBytes(int length)
        {
            this.InitHeaderSpace();
            int lastpos = 0;
            for (; lastpos < SYMBOL_ID_SIZE; lastpos++)
            {
                // The ID is taken from its first four bytes, so id.ID must hold at least four
                // bytes.
                this.data[lastpos] = id.ID[lastpos];
            }
            this.data[lastpos++] = (byte)COMPRESSION_TYPE; // compression
            // Three bytes hold values up to 16777215; larger lengths silently lose their high
            // bits.
            byte[] length3bytes = new IdentificationValue(length).ToByteArray(3);
            for (int i = 0; i < 3; i++)
            {
                this.data[lastpos + i] = length3bytes[i];
            }
            lastpos += 3;
            // Symbol number and count are written as one byte each, so only the low 8 bits
            // survive, e.g. 257 becomes 1.
            this.data[lastpos++] = new IdentificationValue(this.currentSymbol).ToByteArray(1)[0];
            this.data[lastpos] = new IdentificationValue(this.numberOfSymbols).ToByteArray(1)[0];
        }

        /// <summary>
        /// calculates an expected number of symbols
        /// </summary>
        /// <param name="length">length in bytes</param>
        /// <returns>number of symbols</returns>
        protected internal static int GetNumberOfSymbols(int length)
        {
            int ret;
            // Ceiling division: 1830 bytes give 2 symbols, 1831 give 3; a length of 0 gives 0
            // symbols.
            ret = length / SYMBOL_DATA_SIZE;
            if ((length % SYMBOL_DATA_SIZE) > 0)
            {
                ret += 1;
            }
            return ret;
        }

        /// <summary>
        /// initializes the workspace with '0'.
        /// </summary>
        protected internal void InitHeaderSpace()
        {
            // The loop covers 4 + 1 + 4 = 9 bytes, the ID, type marker and the 4-byte count
            // constant, not all 10 header bytes; every one of these is then overwritten by
            // GenerateControlBytes, and byte 9 keeps its zero from the new array until the total
            // count is written.
            for (int i = 0; i < (SYMBOL_ID_SIZE + SYMBOL_PAGEDESCRIPTION_SIZE + SYMBOL_SYMBOL_SIZE); i++)
            {
                this.data[i] = 0x30;
            }
        }
        #endregion	
    }

    /// <summary>
    /// Absolute length of directory-entry = 14
    ///Length  Valid values   Meaning
    ///4 bytes      (fix)           Barcode file ID: "0000" visible ASCII; SKP = 0x48 0x48 0x50 instead of '0', see below (encoded in Code 39/32)
    ///1 bytes      (fix)           Data type code = 'z' (legacy systems: data according SKP Directory 7); encoded in Code 39/32
    ///3 bytes      2 ... 14000     Data length (characters) = min. 14 (empty directory) + symbols: binary - data bytes
    ///1 byte       1               Page control 
    /// 						     Value 1=first Barcode and last Barcode
    ///                              Value 2=all other, single page or with more than 1Barcode (more symbol)
    ///1 byte       3               Version number for Barcode 3.0
    ///2 byte       1...13          Barcode number on Page
    ///2 byte       1...13          Amount of Barcodes on Page
    ///
    ///
    ///</summary>
    public class BarcodeSymbolV3
    {
        private BarcodeID barcodeID;
        // page control
        private int pageControl;
        //Version number
        private int version;
        // barcode number on page
        private int barcodeNr;
        // barcode amount on page
        private int anzahl; // anzahl Barcode auf Page

        private byte[] data;

        private const int ANZ_CTRL_BYTES = 14; // total amount of control bytes
        // compression type
        private const char COMPRESSION_TYPE = 'z';

        public BarcodeSymbolV3(byte[] binaryData, int barcodeNr, int anzahl, BarcodeID barcodeId)
        {
            this.barcodeID = barcodeId;
            // Only the first barcode of a page gets page control 1; every later one gets 2,
            // whatever the total count.
            this.pageControl = barcodeNr == 1 ? 1 : 2;
            this.version = 3;
            this.barcodeNr = barcodeNr;
            this.anzahl = anzahl;
            this.addControlBytes(binaryData);
        }
        #region properties
        /// <summary>
        /// Just the workload bytes in this symbol
        /// </summary>
        public byte[] Data
        {
            get { return this.data; }
        }
        #endregion
        #region public methods
        /// <summary>
        /// Copies the given databacket and the controll bytes to internal buffer "data".
        /// </summary>
        /// <param name="bytes">given bytes</param>
        private void addControlBytes(byte[] bytes)
        {
            // The V3 header is 14 bytes, so the stored length covers payload plus header, e.g. 100
            // payload bytes give 114.
            this.data = new byte[bytes.Length + ANZ_CTRL_BYTES];
            this.generateControlBytes(bytes.Length + ANZ_CTRL_BYTES);
            for (int i = 0; i < bytes.Length; i++)
            {
                data[i + ANZ_CTRL_BYTES] = bytes[i];
            }
        }

        /// <summary>
        /// generates all the controll bytes
        /// </summary>
        /// <param name="length">Total length in bytes</param>
        private void generateControlBytes(int length)
        {
            byte[] barcodeNrByte;
            byte[] anzahlB;
            byte[] length_3bytes;
            for (int i = 0; i < 4; i++)
            {
                // Requires barcodeID.ID to hold at least four bytes.
                this.data[i] = barcodeID.ID[i];
            }
            this.data[4] = (byte)COMPRESSION_TYPE;  // data type
            // Bytes 5 to 7 hold the total length big-endian; only values below 16777216 fit.
            length_3bytes = new IdentificationValue(length).ToByteArray(3); // barcode file ID lenght 
            for (int i = 0; i < 3; i++)
            {
                this.data[5 + i] = length_3bytes[i];
            }
            // page control
            this.data[8] = new IdentificationValue(this.pageControl).ToByteArray(1)[0];
            this.data[9] = new IdentificationValue(this.version).ToByteArray(1)[0];
            // Barcode number and count on the page take two big-endian bytes each, so values up to
            // 65535 fit.
            barcodeNrByte = new IdentificationValue(this.barcodeNr).ToByteArray(2);
            this.data[10] = barcodeNrByte[0];
            this.data[11] = barcodeNrByte[1];
            anzahlB = new IdentificationValue(this.anzahl).ToByteArray(2);
            this.data[12] = anzahlB[0];
            this.data[13] = anzahlB[1];
        }
        #endregion
    }
}
