using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Transmitter
{
    /// <summary>
    /// Checks declarations and the distributor's messages against the schemas embedded in the
    /// report library.
    /// </summary>
    public static class ElmValidator
    {
        private static readonly Lazy<XmlSchemaSet> serviceSchemas = new Lazy<XmlSchemaSet>(LoadServiceSchemas);

        /// <summary>
        /// Checks the document against every schema the report library knows; a deviation throws
        /// an <see cref="XmlSchemaValidationException"/> with the validator's log.
        /// </summary>
        public static void Validate(XmlDocument xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // The library's validator reads the document from its file, so a document that was not
            // loaded from one is written to a temporary file first.
            var file = string.IsNullOrEmpty(xml.BaseURI) ? null : new Uri(xml.BaseURI).LocalPath;
            var temporary = file == null || !File.Exists(file);
            if (temporary)
            {
                file = Path.GetTempFileName();
                xml.Save(file);
            }

            try
            {
                XmlValidator.ValidateDocument(new ViewgenDocument(file));
            }
            finally
            {
                if (temporary)
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Checks one message of the distributor service (the content of a SOAP body) and reports
        /// every deviation to the handler.
        /// </summary>
        internal static void Validate(XmlElement message, ValidationEventHandler handler)
        {
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema, Schemas = serviceSchemas.Value };
            if (handler != null)
            {
                settings.ValidationEventHandler += handler;
            }

            using (var reader = XmlReader.Create(new XmlNodeReader(message), settings))
            {
                while (reader.Read())
                {
                }
            }
        }

        /// <summary>
        /// The service types of the program's version and the schemas they import, as the report
        /// library's validator loads them.
        /// </summary>
        private static XmlSchemaSet LoadServiceSchemas()
        {
            const string prefix = "Schema.sd20130514";
            var resolver = new XmlSchemaResolver(typeof(XmlValidator), prefix);
            var schemas = new XmlSchemaSet { XmlResolver = resolver };
            foreach (var name in new[] { ".SalaryDeclarationServiceTypes.xsd", ".SalaryDeclarationConsumerServiceTypes.xsd" })
            {
                using (var stream = resolver.GetManifestResourceStream(prefix + name))
                {
                    schemas.Add(XmlSchema.Read(stream, null));
                }
            }

            schemas.Compile();
            return schemas;
        }
    }
}
