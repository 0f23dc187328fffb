using System.IO;
using System.Diagnostics;

namespace Syvevia.Elm.BusinessLogic
{
    public static class DIASProvider
    {
        /// <summary>
        /// Opens a xml file in DIAS
        /// </summary>
        /// <param name="xmlFile"></param>
        public static void SendXmlToDIAS(string xmlFile)
        {
            // read input file
            var transmissionDocument = new TransmissionDocument();
            transmissionDocument.LoadXmlFile(xmlFile);
            // The formatted copy is written next to the input with "DIAS" appended, for example
            // a.xml gives aDIAS.xml.
            var xmlDocument = transmissionDocument.XmlFormater();

            // write xml file
            var xmlOutputFile = Path.Combine(Path.GetDirectoryName(xmlFile), 
                Path.GetFileNameWithoutExtension(xmlFile) + "DIAS" + Path.GetExtension(xmlFile));
            File.WriteAllText(xmlOutputFile, xmlDocument);

            // write dias file
            var ncmOutputFile = Path.Combine(Path.GetDirectoryName(xmlFile), 
                Path.GetFileNameWithoutExtension(xmlFile) + "DIAS" + ".ncm");
            // The import tool reads the fixed section header and the path of the formatted copy.
            File.WriteAllLines(ncmOutputFile, new string[] { "[PGKLOARKMI/LRMIMP]", "PCUPTH=" + xmlOutputFile });

            // send file to DIAS
            Process.Start(ncmOutputFile);
        }

    }
}
