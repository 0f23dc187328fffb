/*
 * Extends SignedXml so signature references can be resolved through a plain "Id" attribute when
 * the built-in lookup finds nothing.
 */
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Brirelio.Elm.Viewgen.Shared
{
    internal class CustomIdSignedXml : SignedXml
    {
        private static readonly string[] idAttrs = {"Id"};


        public CustomIdSignedXml(XmlDocument doc) : base(doc) { }


        public override XmlElement GetIdElement(XmlDocument doc, string id)
        {
            XmlElement elem = base.GetIdElement(doc, id);
            if (elem != null)
            {
                return elem;
            }

            // Attribute names are tried in order, and the first that gives a unique element wins.
            foreach (var idAttr in idAttrs)
            {
                elem = FindUniqueElementById(doc, idAttr, id);
                if (elem != null)
                {
                    break;
                }
            }

            return elem;
        }


        /// <summary>
        /// Scans every element and compares attributes by local name, so a prefixed attribute such
        /// as "x:Id" also counts. If two different elements carry the same value, it returns null
        /// instead of picking one.
        /// </summary>
        private static XmlElement FindUniqueElementById(XmlDocument doc, string localName, string id)
        {
            XmlElement match = null;
            foreach (XmlElement candidate in doc.GetElementsByTagName("*"))
            {
                foreach (XmlAttribute attr in candidate.Attributes)
                {
                    if (attr.LocalName == localName && attr.Value == id)
                    {
                        if (match != null && match != candidate)
                        {
                            return null;
                        }

                        match = candidate;
                    }
                }
            }

            return match;
        }
    }
}
