/*
 * Parameterless void delegate type for passing a unit of work to invoke.
 */
namespace Syvevia.Elm.Entities
{
    public delegate void DoWorkCaller();
}
