/*
 * Lists seven display states; None, as value zero, is the default.
 */
namespace Syvevia.Elm.Entities
{
    public enum DisplayState
    {
        None,
        Success,
        Error,
        Information,
        Attention,
        Processing,
        Stop
    }
}
