/*
 * Delegate reporting progress as a current value out of a maximum.
 */
namespace Syvevia.Elm.Entities
{
    public delegate void ReportProgressCaller(int maximum, int value);
}
