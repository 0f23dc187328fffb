/*
 * Reuses the sd20090803 KTG report unchanged, except that it reports sd20130514 as its supported
 * version.
 */
namespace Brirelio.Elm.Viewgen.Plugin.Report.Ktg.sd20130514
{
    public class KtgReport : Brirelio.Elm.Viewgen.Plugin.Report.Ktg.sd20090803.KtgReport
    {
        public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion()
        {
            return Shared.Version.NS20130514;
        }
    }
}
