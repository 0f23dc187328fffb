/*
 * Resolves schema references to embedded resources. ResolveUri rewrites a few known schema URIs to
 * plain file names, prefixes them with the folder and passes the result to the base resolver.
 * GetManifestResourceStream reads resources scoped to the given type's namespace.
 */
using System;
using System.IO;
using System.Reflection;

namespace Brirelio.Elm.Viewgen.Shared
{
    public class XmlSchemaResolver : XmlResourceResolver
    {
        private readonly string folder;
        private readonly Assembly mAssembly;
        private readonly Type mType;

        public XmlSchemaResolver(Type type, string folder) : base(type)
        {
            mAssembly = type.Assembly;
            mType = type;
            this.folder = folder;
        }

        public override Uri ResolveUri(Uri baseUri, string relativeUri)
        {
            if (baseUri == null)
            {
                baseUri = new Uri(mAssembly.Location);
            }
            // Checks run in order on the possibly rewritten value. For example, a URI ending in
            // 'xmldsig-core-schema.xsd' with folder 'Schemas' ends up as
            // 'Schemas.xmldsig-core-schema.xsd'.
            if (relativeUri.Contains("XMLSchema"))
            {
                relativeUri = "XMLSchema.dtd";
            }
            if (relativeUri.EndsWith("xmldsig-core-schema.xsd"))
            {
                relativeUri = "xmldsig-core-schema.xsd";
            }
            if (relativeUri.Contains("wssecurity-utility"))
            {
                relativeUri = "oasis-200401-wss-wssecurity-utility-1.0.xsd";
            }
            if (relativeUri.Contains("xml.xsd"))
            {
                relativeUri = "xml.xsd";
            }

            return base.ResolveUri(null, folder + "." + relativeUri);
        }

        public override Stream GetManifestResourceStream(string name)
        {
            return mAssembly.GetManifestResourceStream(mType, name);
        }
    }
}
