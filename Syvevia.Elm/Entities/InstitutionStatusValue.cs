/*
 * Lists six institution status values; None, as value zero, is the default.
 */
namespace Syvevia.Elm.Entities
{
    public enum InstitutionStatusValue
    {
        None,
        CompletionReleaseIsMissing,
        Error,
        NotSupported,
        Processing,
        Success
    }
}
