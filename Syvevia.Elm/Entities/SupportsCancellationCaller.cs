/*
 * Delegate that turns cancellation support on or off through a bool.
 */
namespace Syvevia.Elm.Entities
{
    public delegate void SupportsCancellationCaller(bool enabled);
}
