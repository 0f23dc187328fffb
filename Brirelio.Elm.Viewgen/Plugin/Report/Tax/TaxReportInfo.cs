using Brirelio.Elm.Viewgen.Shared;

namespace Brirelio.Elm.Viewgen.Plugin.Report.Tax
{
    /// <summary>
    /// Report information of the tax accounting report: layout, language mapping and the 1-based
    /// range of persons (an EndIndex of -1 means up to the last person).
    /// </summary>
    public class TaxReportInfo : ReportInfo
    {
        public Alignment Alignment = Alignment.LEFT;
        public CantonLanguageMapping Clm = CantonLanguageMapping.DE;
        public string LangFile = "";
        public int StartIndex = 1;
        public int EndIndex = -1;
        public bool SummaryPage;
        public bool Verbose;
        public bool LabelTxt_IT = true;
        public string CantonOnly = "";
    }
}
