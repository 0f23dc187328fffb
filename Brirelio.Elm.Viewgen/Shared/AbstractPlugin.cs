using System;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;

namespace Brirelio.Elm.Viewgen.Shared
{
    /// <summary>
    /// Represents the minimal implementation of a plugin.
    /// </summary>
    public abstract class AbstractPlugin : IPlugin
    {
        /// <summary>
        /// Write to Console, if no other TextWriter is set
        /// </summary>
        protected TextWriter writer = Console.Out;

        /// <inheritdoc cref="IPlugin#GetName"/>
        public abstract String GetName();

        /// <inheritdoc cref="IPlugin#GetUsageString"/>
        public abstract String GetUsageString();

        /// <inheritdoc cref="IPlugin#GetVersion"/>
        public String GetVersion()
        {
            // The version comes from the assembly holding this shared code, so every plugin built
            // into that assembly reports the same value.
            return Utils.GetVersionFromAssembly(Assembly.GetExecutingAssembly());
        }

        /// <inheritdoc cref="IPlugin#GetSupportedVersion"/>
        public abstract Version GetSupportedVersion();

        /// <inheritdoc cref="IPlugin#Invoke(Brirelio.Elm.Viewgen.Shared.ViewgenDocument,String[])"/>
        public abstract void Invoke(ViewgenDocument vd, String[] args);

        /// <inheritdoc cref="IPlugin#Invoke(Brirelio.Elm.Viewgen.Shared.ViewgenDocument,String[],System.IO.Stream)"/>
        public abstract void Invoke(ViewgenDocument vd, String[] args, Stream outputStream);

        /// <summary>
        /// Runs the plugin with the given writer for its messages; plugins with graphical output
        /// may use the image format.
        /// </summary>
        public virtual void Invoke(ViewgenDocument vd, String[] args, TextWriter textWriter, ImageFormat imageFormat)
        {
            SetTextWriter(textWriter);
            Invoke(vd, args);
        }

        /// <summary>
        /// Sets the current  <see cref="TextWriter"/> instance to be used for error output streams
        /// </summary>
        /// <param name="textWriter">any <see cref="TextWriter"/> instance to write to</param>
        public void SetTextWriter(TextWriter textWriter)
        {
            // Null is accepted here, and Invoke only opens a log file when the writer is null, so
            // clearing it lets the -log argument take effect.
            this.writer = textWriter;
        }
    }
}
