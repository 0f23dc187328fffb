/*
 * Internal delegate mapping a DomainIdentificationType to a GetResultCallbackResult for that
 * domain.
 */
namespace Syvevia.Elm.Entities
{
    internal delegate GetResultCallbackResult GetResultCallback(DomainIdentificationType domain);
}
