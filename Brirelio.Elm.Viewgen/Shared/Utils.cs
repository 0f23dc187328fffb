using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Xsl;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// Helpers for paths, streams, temporary files, XML nodes and the XSL-FO to PDF rendering.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Temporary files that could not be deleted; the next clean-up tries them again.
        /// </summary>
        private static readonly List<string> undeletedTempFiles = new List<string>();

        public static string GetVersionFromAssembly(Assembly assembly)
        {
            return assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// "c:\a\b" gives "c:/a/b"; null stays null.
        /// </summary>
        public static string BackslashToSlash(string path)
        {
            return path == null ? null : path.Replace('\\', '/');
        }

        public static string SlashToBackslash(string path)
        {
            return path == null ? null : path.Replace('/', '\\');
        }

        /// <summary>
        /// Gives a path in the form the renderer reads, with forward slashes only. The result is
        /// still a path of this file system, and converting it again changes nothing.
        /// </summary>
        public static string FilePathForFop21(string path)
        {
            return BackslashToSlash(path);
        }

        public static bool IsPathRelativ(string path)
        {
            return !Path.IsPathRooted(path);
        }

        /// <returns>the writer, or the console when there is none</returns>
        public static TextWriter GetLoggingObject(TextWriter writer)
        {
            return writer ?? Console.Out;
        }

        /// <summary>
        /// Reads the whole stream, from its start when it can seek.
        /// </summary>
        public static byte[] ReadToEnd(Stream stream)
        {
            if (stream.CanSeek)
            {
                stream.Position = 0;
            }
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Copies the stream into a new file of the given folder ("" is the current folder) and
        /// returns the file's path.
        /// </summary>
        public static string WriteStreamToTemporaryFile(Stream stream, string directory)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream", "The resource to write does not exist.");
            }
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            string path = Path.Combine(directory ?? "", "viewgen_" + Guid.NewGuid().ToString("N") + ".tmp");
            using (var file = new FileStream(path, FileMode.CreateNew, FileAccess.Write))
            {
                byte[] data = ReadToEnd(stream);
                file.Write(data, 0, data.Length);
            }
            return path;
        }

        /// <summary>
        /// Tries again to delete the files that an earlier clean-up could not delete.
        /// </summary>
        public static void TryToDeleteTempFiles()
        {
            List<string> files;
            lock (undeletedTempFiles)
            {
                files = new List<string>(undeletedTempFiles);
                undeletedTempFiles.Clear();
            }
            TryToDeleteTempFiles(files);
        }

        /// <summary>
        /// Deletes the files and empties the list; files that cannot be deleted are kept for the
        /// next clean-up.
        /// </summary>
        public static void TryToDeleteTempFiles(List<string> files)
        {
            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                }
                catch (Exception)
                {
                    lock (undeletedTempFiles)
                    {
                        undeletedTempFiles.Add(file);
                    }
                }
            }
            files.Clear();
        }

        /// <summary>
        /// Transforms info.Xml with the stylesheet at info.XslPath into XSL-FO and renders that into
        /// the output stream as PDF. The included documents are first written beside the
        /// stylesheet under their keys, so xsl:include and document() find them there.
        /// </summary>
        public static void XmlToPdf(XmlToPdfInfo info, java.io.ByteArrayOutputStream outputStream)
        {
            string tempDir = Path.GetFullPath(string.IsNullOrEmpty(info.TempDir) ? Path.GetDirectoryName(info.XslPath) : info.TempDir);
            Directory.CreateDirectory(tempDir);
            var written = new List<string>();
            try
            {
                if (info.IncludedDocsList != null)
                {
                    foreach (DictionaryEntry entry in info.IncludedDocsList)
                    {
                        string name = entry.Key as string;
                        string source = entry.Value as string;
                        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(source))
                        {
                            continue;
                        }
                        string target = Path.Combine(tempDir, name);
                        if (File.Exists(source))
                        {
                            if (Path.GetFullPath(source) != target)
                            {
                                File.Copy(source, target, true);
                                written.Add(target);
                            }
                            continue;
                        }
                        Stream resource = info.Resolver == null ? null : info.Resolver.GetManifestResourceStream(source);
                        if (resource == null)
                        {
                            continue;
                        }
                        using (resource)
                        using (var file = new FileStream(target, FileMode.Create, FileAccess.Write))
                        {
                            resource.CopyTo(file);
                        }
                        written.Add(target);
                    }
                }

                var transform = new XslCompiledTransform();
                XmlResolver resolver = (XmlResolver)info.Resolver ?? new XmlUrlResolver();
                using (XmlReader stylesheet = XmlReader.Create(Path.GetFullPath(info.XslPath), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = resolver }))
                {
                    transform.Load(stylesheet, new XsltSettings(true, false), resolver);
                }

                var arguments = new XsltArgumentList();
                if (info.Arguments != null)
                {
                    foreach (DictionaryEntry entry in info.Arguments)
                    {
                        arguments.AddParam((string)entry.Key, string.Empty, entry.Value ?? string.Empty);
                    }
                }

                string foFile = Path.Combine(tempDir, "viewgen_" + Guid.NewGuid().ToString("N") + ".fo");
                written.Add(foFile);
                using (XmlReader input = XmlReader.Create(new StringReader(info.Xml)))
                using (XmlWriter fo = XmlWriter.Create(foFile, transform.OutputSettings))
                {
                    transform.Transform(input, arguments, fo, resolver);
                }

                outputStream.write(Fop.FoRenderer.Render(foFile));
            }
            finally
            {
                TryToDeleteTempFiles(written);
            }
        }

        /// <returns>the first descendant with the given local name, or null</returns>
        public static XmlNode GetNodeByNodeName(XmlNode node, string localName)
        {
            if (node == null)
            {
                return null;
            }
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element && child.LocalName == localName)
                {
                    return child;
                }
                XmlNode found = GetNodeByNodeName(child, localName);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <returns>the first child element with the given local name, or null</returns>
        public static XmlNode GetChildNodeByName(XmlNode node, string localName)
        {
            ArrayList children = GetChildNodesByName(node, localName);
            return children.Count > 0 ? (XmlNode)children[0] : null;
        }

        /// <returns>every child element with the given local name</returns>
        public static ArrayList GetChildNodesByName(XmlNode node, string localName)
        {
            var result = new ArrayList();
            if (node != null)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    if (child.NodeType == XmlNodeType.Element && child.LocalName == localName)
                    {
                        result.Add(child);
                    }
                }
            }
            return result;
        }

        /// <returns>the node's text, or "" for no node</returns>
        public static string getTextContentOfNode(XmlNode node)
        {
            return node == null ? "" : node.InnerText;
        }
    }
}
