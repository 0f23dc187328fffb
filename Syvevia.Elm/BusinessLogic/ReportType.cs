/*
 * Names the printable report kinds; changing a member's spelling breaks its pairing with the print
 * constants noted below.
 */
namespace Syvevia.Elm.BusinessLogic
{
    /// <summary>
    /// Enum symbols must match DlgzConstants.PLATFORMID_VALUE_VIEWGEN_PRINT_*
    /// </summary>
    public enum ReportType
    {
        Ahv,
        Ahvfree,
        AhvProofOfInsurance,
        Fak,
        Fakdetail,
        Ktg,
        TaxAddressLeft,
        TaxAddressRight,
        Uvg,
        Uvgz,
        Qst,
        QstResult,
        Statistic
    }
}
