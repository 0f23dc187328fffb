/*
 * Plugin contract: self-description, the supported document Version, and Invoke on a
 * ViewgenDocument with arguments, writing through a settable TextWriter.
 */
using System;
using System.IO;

namespace Brirelio.Elm.Viewgen.Shared {
    public interface IPlugin {
        String GetName();

        String GetVersion();

        String GetUsageString();

        Version GetSupportedVersion();

        void Invoke(ViewgenDocument vd, String[] args);

        void SetTextWriter(TextWriter textWriter);
    }
}
