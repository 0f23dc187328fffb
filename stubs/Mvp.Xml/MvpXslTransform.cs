// Stand-in for the Mvp.Xml library (Mvp.Xml.Common.Xsl), which no package registry serves: the
// transform entry points the report library calls, handed on to System.Xml.Xsl.XslCompiledTransform.
using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace Mvp.Xml.Common.Xsl
{
    /// <summary>
    /// The source document of a transformation.
    /// </summary>
    public class XmlInput
    {
        public XmlInput(XmlReader reader)
        {
            Reader = reader;
        }

        public XmlReader Reader { get; }
    }

    /// <summary>
    /// The destination of a transformation.
    /// </summary>
    public class XmlOutput
    {
        public XmlOutput(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; }
    }

    public class MvpXslTransform
    {
        private readonly XslCompiledTransform transform = new XslCompiledTransform();
        private XmlResolver resolver;

        public void Load(XmlReader stylesheet, XsltSettings settings, XmlResolver stylesheetResolver)
        {
            resolver = stylesheetResolver;
            transform.Load(stylesheet, settings, stylesheetResolver);
        }

        /// <summary>
        /// The stylesheet's resolver also serves the documents that document() opens.
        /// </summary>
        public void Transform(XmlInput input, XsltArgumentList arguments, XmlOutput output)
        {
            using (XmlWriter writer = XmlWriter.Create(output.Stream, transform.OutputSettings))
            {
                transform.Transform(input.Reader, arguments, writer, resolver);
            }
        }
    }
}
