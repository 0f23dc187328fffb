/*
 * Validates XML files against web-service and salary-declaration schemas loaded once from embedded
 * resources. The static constructor builds and compiles one schema set, switching resolvers per
 * schema version so references resolve inside that version's resource prefix. ValidateDocument
 * resets the current thread's state, requires the root element's namespace to match a loaded
 * schema, then Validate reads the file and the event handler appends warnings and errors to the
 * log. If any error was recorded, the whole log becomes the message of an
 * XmlSchemaValidationException.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Brirelio.Elm.Viewgen.Shared {
    /// <summary>
    /// The schemas are static, so every caller shares one set; the error flag and the log are kept
    /// per thread, so concurrent validations keep their own results.
    /// </summary>
    public class XmlValidator {

        /// <summary>
        /// Shared by all threads; filled only in the static constructor.
        /// </summary>
        static readonly XmlSchemaSet xmlSchemaSet;

        /// <summary>
        /// Per-thread state only has this thread's initial value where it is first touched, so
        /// ValidateDocument resets both fields before each run.
        /// </summary>
        [ThreadStatic]
        private static bool hasValidationError;
        [ThreadStatic]
        private static string validationLog;

        static XmlValidator() {
            xmlSchemaSet = new XmlSchemaSet();
            validationLog = "";

            string prefix = "Schema";

            XmlResourceResolver resolver = new XmlSchemaResolver(typeof(XmlValidator), prefix);

            xmlSchemaSet.XmlResolver = resolver;
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;
            settings.Schemas = xmlSchemaSet;
            settings.ProhibitDtd = false; //needed for xml-exc-c14n.xsd
            settings.XmlResolver = resolver;

            // The base web-service schemas are read with settings that resolve their references
            // through the resolver.
            xmlSchemaSet.Add(XmlSchema.Read(XmlReader.Create(resolver.GetManifestResourceStream(prefix + ".soap-envelope.xsd"), settings), null));
			xmlSchemaSet.Add(XmlSchema.Read(XmlReader.Create(resolver.GetManifestResourceStream(prefix + ".xmldsig-core-schema.xsd"), settings), null));

            xmlSchemaSet.Add(XmlSchema.Read(XmlReader.Create(resolver.GetManifestResourceStream(prefix + ".oasis-200401-wss-wssecurity-secext-1.0.xsd"), settings), null));
			xmlSchemaSet.Add(XmlSchema.Read(XmlReader.Create(resolver.GetManifestResourceStream(prefix + ".ws-addressing.xsd"), settings), null));
			xmlSchemaSet.Add(XmlSchema.Read(XmlReader.Create(resolver.GetManifestResourceStream(prefix + ".xenc-schema.xsd"), settings), null));

			xmlSchemaSet.Add(XmlSchema.Read(XmlReader.Create(resolver.GetManifestResourceStream(prefix + ".xml-exc-c14n.xsd"), settings), null));

            // The base schemas are compiled before the versioned ones are added.
            xmlSchemaSet.Compile();


			// SD 2013 schema USPD version lucerne
            prefix = "Schema.sd20130514";
            // The set's resolver is swapped before this version's schemas are added, so their
            // references look up resources under this prefix.
            resolver = new XmlSchemaResolver(typeof(XmlValidator), prefix);

			xmlSchemaSet.XmlResolver = resolver;

            // Both service-type schemas are added before the main SalaryDeclarationTxAB schema of
            // the same version.
            AddServiceTypesToSchema(prefix, resolver);
            xmlSchemaSet.Add(XmlSchema.Read(new XmlTextReader(
                resolver.GetManifestResourceStream(prefix + ".SalaryDeclarationTxAB.xsd")), null));

			// SD 2020 schema USPD version 20200220
			prefix = "Schema.sd20200220";
			resolver = new XmlSchemaResolver(typeof(XmlValidator), prefix);

			xmlSchemaSet.XmlResolver = resolver;

			AddServiceTypesToSchema(prefix, resolver);
			xmlSchemaSet.Add(XmlSchema.Read(new XmlTextReader(
				resolver.GetManifestResourceStream(prefix + ".SalaryDeclarationTxAB.xsd")), null));

			try {
                // A compile failure is printed and rethrown; raised from a static constructor, it
                // surfaces to callers as a TypeInitializationException.
                xmlSchemaSet.Compile();
            } catch (Exception e) {
                Console.WriteLine(e.Message);
                throw;
            }            
         }

        /// <summary>
        /// Adds the two service-type schemas found under the given prefix.
        /// </summary>
        private static void AddServiceTypesToSchema(string prefix, XmlResourceResolver resolver) {
            xmlSchemaSet.Add(XmlSchema.Read(new XmlTextReader(
                resolver.GetManifestResourceStream(prefix + ".SalaryDeclarationServiceTypes.xsd")), null));
            xmlSchemaSet.Add(XmlSchema.Read(new XmlTextReader(
                resolver.GetManifestResourceStream(prefix + ".SalaryDeclarationConsumerServiceTypes.xsd")), null));
        }

        /// <summary>
        /// One entry per schema in the set, so a namespace shared by several schemas appears more
        /// than once.
        /// </summary>
        public static string[] SupportedNamespaces() {
            ArrayList schemas = new ArrayList(xmlSchemaSet.Schemas());
            ArrayList namespaceNames = new ArrayList();
            foreach (Object o in schemas) {
                namespaceNames.Add(((XmlSchema) o).TargetNamespace);
            }
            namespaceNames.Sort();
            return (string[])namespaceNames.ToArray(typeof(string));
        }

        /// <summary>
        /// Each entry reads "Name in Namespace" for one global element, sorted.
        /// </summary>
        public static string[] SupportGlobalElements() {
            ArrayList elements = new ArrayList();
            foreach (XmlQualifiedName x in xmlSchemaSet.GlobalElements.Names) {
                elements.Add(x.Name + " in " + x.Namespace);
            }
            elements.Sort();
            return (string[])elements.ToArray(typeof(string));
        }

        /// <summary>
        /// Warnings are logged but leave the error flag unset, so they alone never make
        /// ValidateDocument throw.
        /// </summary>
        private static void ValidationEventHandler(Object sender, ValidationEventArgs validationEventArgs) {
            if (validationEventArgs.Severity == XmlSeverityType.Warning) {
                validationLog += "WARNING: ";
                WriteValidationEvent(sender, validationEventArgs);
            }
            else if (validationEventArgs.Severity == XmlSeverityType.Error) {
                validationLog += "ERROR: ";
                hasValidationError = true;
                WriteValidationEvent(sender, validationEventArgs);
            }
        }

        private static void WriteValidationEvent(Object sender, ValidationEventArgs validationEventArgs) {
            // Line and position are written only when the sender exposes line info.
            IXmlLineInfo lineInfo = sender as IXmlLineInfo;
            if (lineInfo != null) {
                validationLog += "Line number: " + lineInfo.LineNumber.ToString() + ", Line position: " + lineInfo.LinePosition.ToString() + "\n";
            }
            validationLog += validationEventArgs.Message + "\n";
            if (validationEventArgs.Exception.InnerException != null) {
                validationLog += "InnerException:\n" + validationEventArgs.Exception.InnerException.Message + "\n";
            }
            validationLog += "------------------------------------------------------------------------------------------------------------\n";
        }

        public static void ValidateDocument(ViewgenDocument xmlDocument) {
            ValidateDocument(xmlDocument, null);
        }

        /// <summary>
        /// Throws when there is no root element, no schema matches the root namespace, or
        /// validation recorded any error; otherwise returns normally.
        /// </summary>
        public static void ValidateDocument(ViewgenDocument xmlDocument, TextWriter logger) {
			hasValidationError = false;
			validationLog = "";
			if (xmlDocument.DocumentElement == null) {
				throw new XmlSchemaValidationException("Not an XML document");
			}
			string namespaceURI = xmlDocument.DocumentElement.NamespaceURI;
			bool found = false;
			foreach (XmlSchema xmlSchema in xmlSchemaSet.Schemas()) {
				// For example, a root in a namespace that no loaded schema targets fails here
				// before the file is read.
				if (namespaceURI.Equals(xmlSchema.TargetNamespace)) {
					found = true;
					break;
				}
			}
			if (!found) {
				throw new XmlSchemaValidationException("Validation could not be performed: No schema found.");
			}
			// Validation reads the file named by GetFilename from disk, not the document's nodes
			// in memory.
			Validate(xmlDocument);
			if (hasValidationError) {
				throw new XmlSchemaValidationException(validationLog);
			}
        }
        
        private static void Validate(ViewgenDocument xmlDocument) {
            try {
                validationLog += "Validating '" + xmlDocument.GetFilename() + "':\n\n";
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.Schemas = xmlSchemaSet;
                settings.ValidationType = ValidationType.Schema;
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);
                using (XmlReader vr = XmlReader.Create(xmlDocument.GetFilename(), settings)) {
                    // Reading through the whole file is what drives validation; events fire during
                    // Read.
                    while (vr.Read()) {
                    }
                }
                validationLog += "************************************************************************************************************";
                // The log is printed even when validation succeeds.
                Console.WriteLine(validationLog);
            }
            catch (Exception e) {
                Console.WriteLine(e);
                validationLog += "ERROR: " + e.Message + "\n";
                hasValidationError = true;
            }
        }
    }
}
