using System.Collections;

namespace Brirelio.Elm.Viewgen.Shared {
    // Store additional information about the file to be converted (eg: data filename, destination
    // file). This information is used after the xsl output phase and that's why it has to be 
    // available afterwards.
    public class XmlToPdfInfo
    {
        // name of the output xml file
        public string Xml { get; set; }

        // path to the template file
        public string XslPath { get; set; }

        // to override the default values, e.g. language, etc.
        public SortedList Arguments { get; set; }

        // resolves external xsl files
        public XmlResourceResolver Resolver { get; set; }

        // list of files to be included in the xsl-fo output
        public SortedList IncludedDocsList { get; set; }

        // working directory containing xsl, xml, ...
        // the location where the xsl file has been found becomes the working directory
        public string TempDir { get; set; }
    }
}
