/*
 * Defines a report plugin for schema version NS20051002. The facade gives the report's name,
 * description and a test pattern, and builds a KtgReport. That report gives its stylesheet path
 * and messages file name, and states the same version.
 */
using System;
using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Ktg.sd20051002 
{

public class KtgReportFacade: AbstractReportFacade
{
    public override string GetName() 
    {
        return "KtgReport";
    }

    public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion() 
    {
        return Shared.Version.NS20051002;
    }
    
    public override string GetDescription() 
    {
        return "KTG Report";
    }
    
    protected override string GetTestPattern() 
    {
        return "KTG-AMC-Salary";
    }

    /// <summary>
    /// Builds a new KtgReport on each call, so no report state is shared between calls.
    /// </summary>
    protected override AbstractReport GetReport()
    {
        return new KtgReport();
    }
}


public class KtgReport: AbstractReport
{
    public override string GetStylesheet() 
    {
        return BasePath() + ".reports.KtgReport.xsl";
    }

    protected override string GetMessagesFileName() 
    {
        return "KtgReport-messages.xml";
    }
    
    public override Brirelio.Elm.Viewgen.Shared.Version GetSupportedVersion() 
    {
        return Shared.Version.NS20051002;
    }
}

} // namespace
