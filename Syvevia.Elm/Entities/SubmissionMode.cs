/*
 * Two submission modes; Online is value zero and thus the default.
 */
namespace Syvevia.Elm.Entities
{
    public enum SubmissionMode
    {
        Online,
        Offline
    }
}
