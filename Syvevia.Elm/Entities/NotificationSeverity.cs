/*
 * Three severities, Info, Warning and Error, with increasing underlying values.
 */
namespace Syvevia.Elm.Entities
{
    public enum NotificationSeverity
    {
        Info,

        Warning,

        Error
    }
}
