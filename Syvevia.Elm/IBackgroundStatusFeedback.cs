using Syvevia.Elm.Entities;

namespace Syvevia.Elm
{
    /// <summary>
    /// Defines access to background tasks status.
    /// </summary>
    internal interface IBackgroundStatusFeedback
    {
        /// <summary>
        /// Holds the feedback gathered by a background task; it is settable so a caller can replace
        /// or clear it.
        /// </summary>
        Feedback AvailableFeedback { get; set; }

        bool IsCheckInProgress { get; }
    }
}
