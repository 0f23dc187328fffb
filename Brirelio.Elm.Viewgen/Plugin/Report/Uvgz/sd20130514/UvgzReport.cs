using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Uvgz.sd20130514
{
    /// <summary>
    /// Only the supported version differs, so stylesheet and messages file come from the older
    /// report under this version's resources.
    /// </summary>
    public class UvgzReport : sd20090803.UvgzReport
    {
        public override Version GetSupportedVersion()
        {
            return Version.NS20130514;
        }
    }
}
