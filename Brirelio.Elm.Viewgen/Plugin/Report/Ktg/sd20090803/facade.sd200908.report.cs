/*
 * Moves the KTG report to NS20090803 by subclassing the 2005 facade and report. Name, description,
 * test pattern, stylesheet and messages file are all inherited unchanged.
 */
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Ktg.sd20090803 
{

public class KtgReportFacade: Brirelio.Elm.Viewgen.Plugin.Report.Ktg.sd20051002.KtgReportFacade
{
    public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion() 
    {
        return Shared.Version.NS20090803;
    }

    /// <summary>
    /// Without this override, the inherited GetReport would build the 2005 KtgReport, which reports
    /// NS20051002.
    /// </summary>
    protected override AbstractReport GetReport()
    {
        return new KtgReport();
    }
}


public class KtgReport: Brirelio.Elm.Viewgen.Plugin.Report.Ktg.sd20051002.KtgReport
{
    public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion() 
    {
        return Shared.Version.NS20090803;
    }
}

} // namespace
