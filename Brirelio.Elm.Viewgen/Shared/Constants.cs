/*
 * Holds the prefixes and namespace URIs used in XPath queries over salary declaration documents,
 * grouped by schema version (2.2, 3.0, 4.0, 5.0). Each SD and SDC prefix pairs with the URI that
 * follows it, and AbstractReportFacade registers the 4.0 and 5.0 pairs. VIEWGEN_TEMP_DIR has the
 * same value as the suffix that ReportInfo and ReportOptions append to the local application data
 * folder.
 */
namespace Brirelio.Elm.Viewgen.Shared
{
    public class Constants
    {
        public const string VIEWGEN_TEMP_DIR = "/Viewgen/temp";
        public const string PREFIX_SD22 = "sd22";
        public const string NS_SD_V22 = "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclaration";
        public const string PREFIX_SDC22 = "sdc22";
        public const string NS_SDC_V22 = "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclarationContainer";
        public const string NS_SDST_V22 = "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclarationServiceTypes";
        public const string NS_TAX_V22 = "http://www.brirelio.ch/schema/sd/20060201/SalaryDeclarationTxAB";
        public const string PREFIX_SD30 = "sd30";
        public const string NS_SD_V30 = "http://www.brirelio.ch/schema/sd/20090803/SalaryDeclaration";
        public const string PREFIX_SDC30 = "sdc30";
        public const string NS_SDC_V30 = "http://www.brirelio.ch/schema/sd/20090803/SalaryDeclarationContainer";

        public const string PREFIX_SD40 = "sd40";
        public const string NS_SD_V40 = "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration";
        public const string PREFIX_SDC40 = "sdc40";
        public const string NS_SDC_V40 = "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationContainer";

        public const string PREFIX_C_V50 = "c50";
        public const string NS_C_V50 = "http://www.brirelio.ch/schema/common/20200220/Common";
        public const string PREFIX_SD50 = "sd50";
        public const string NS_SD_V50 = "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclaration";
        public const string PREFIX_SDC50 = "sdc50";
        public const string NS_SDC_V50 = "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclarationContainer";

        /// <summary>
        /// Private so the class serves only as a holder for constants.
        /// </summary>
        private Constants()
        {
        }
    }
}
