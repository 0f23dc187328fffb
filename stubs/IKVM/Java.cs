// Stand-in for the IKVM runtime (IKVM.OpenJDK.Core and IKVM.Runtime): only the Java types the report
// library calls, written over the .NET classes that do the same work.
using System;
using System.IO;
using System.Reflection;

namespace java.io
{
    /// <summary>
    /// A growing byte buffer with the Java method names.
    /// </summary>
    public class ByteArrayOutputStream
    {
        private readonly MemoryStream buffer = new MemoryStream();

        public int size()
        {
            return (int)buffer.Length;
        }

        public byte[] toByteArray()
        {
            return buffer.ToArray();
        }

        public void reset()
        {
            buffer.SetLength(0);
        }

        public void write(byte[] b)
        {
            buffer.Write(b, 0, b.Length);
        }

        /// <summary>
        /// Closing a byte array stream has no effect, as in Java: it can still be read and written.
        /// </summary>
        public void close()
        {
        }
    }

    /// <summary>
    /// Writes bytes to a file, which is created or truncated when the stream is opened.
    /// </summary>
    public class FileOutputStream
    {
        private readonly FileStream stream;

        public FileOutputStream(string name)
        {
            stream = new FileStream(name, FileMode.Create, FileAccess.Write);
        }

        public void write(byte[] b)
        {
            stream.Write(b, 0, b.Length);
        }

        public void close()
        {
            stream.Dispose();
        }
    }
}

namespace java.lang
{
    public class NullPointerException : Exception
    {
        public NullPointerException(string message) : base(message)
        {
        }
    }
}

namespace javax.xml.transform
{
    public class TransformerException : Exception
    {
        public TransformerException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// An error, not an exception in Java, so it is not a TransformerException.
    /// </summary>
    public class TransformerFactoryConfigurationError : Exception
    {
        public TransformerFactoryConfigurationError(string message) : base(message)
        {
        }

        public void printStackTrace()
        {
            Console.Error.WriteLine(this);
        }
    }
}

namespace ikvm.runtime
{
    public static class Startup
    {
        /// <summary>
        /// Makes the classes of an assembly visible to the Java class loader. .NET resolves the
        /// assembly itself, so only its presence is checked.
        /// </summary>
        public static void addBootClassPathAssemby(Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }
        }
    }
}

namespace ikvm.@internal
{
    public class NotYetImplementedError : Exception
    {
        public NotYetImplementedError(string message) : base(message)
        {
        }
    }
}
