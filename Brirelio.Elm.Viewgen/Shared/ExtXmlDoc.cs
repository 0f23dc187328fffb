using System;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// Klasse, die Standard-XML-Dokument erweitert. Siehe Super-Klasse.
    /// </summary>
    public class ExtXmlDoc : ViewgenDocument
    {
        /// <summary>
        /// Constructor, nur den Dateinamen benötigend.
        /// </summary>
        /// <param name="filename">Dateiname</param>
        public ExtXmlDoc(String filename)
        {
            // Whitespace is kept as loaded, so the document keeps its original formatting.
            this.PreserveWhitespace = true;
            this.Load(filename);
            // Set after Load, so a load failure throws before a file name is recorded.
            this.fName = filename;
        }
    }
}
