/*
 * Holds the feedback for one addressee and derives from it a display state and a German status
 * sentence. DisplayState checks the fault first, then the distributor's state, then the
 * institution's state. StatusMessage prefers the fault's end-user text; otherwise it picks a
 * sentence by DisplayState and looks back at the raw fields to tell cases with the same state
 * apart. HasWarnings decides between Success and Attention. Both derived properties are recomputed
 * on every read, so they follow any later change to the fields.
 */
using System;
using System.Globalization;
using System.Linq;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// The feedback for one addressee: the distributor's state, the institution's state and
    /// result, and any fault. DisplayState and StatusMessage are worked out from these.
    /// </summary>
    public class InstitutionState
    {
        public InstitutionState()
        {
            // Starts as an empty array so HasWarnings and other readers can enumerate without a
            // null check; the setter can still assign null, and HasWarnings treats that as no
            // notifications.
            Notifications = new NotificationInformation[0];
        }

        public string InstitutionId { get; set; }

        public Addressee Addessee { get; set; }

        /// <summary>
        /// Defaults to SuccessResponse, the enum's first member. A state whose distributor status
        /// was never set therefore matches no case in DisplayState's distributor switch and is
        /// judged by InstitutionStatus.
        /// </summary>
        public ItemChoiceType2 DistributorStatus { get; set; }

        public SuccessResponseType DistributorSuccessResponse { get; set; }

        public ResponseCodeType DistributorSuccessResponseCode { get; set; }

        public CompletionAndResultType CompletionAndResult { get; set; }

        public InstitutionStatusValue InstitutionStatus { get; set; }

        /// <summary>
        /// DateTime.MinValue, the default, means no expected date is known; StatusMessage then
        /// omits the sentence about when the result is expected.
        /// </summary>
        public DateTime InstitutionExpectedAvailability { get; set; }

        /// <summary>
        /// Gets or sets the archive file that holds the institution's result.
        /// </summary>
        public string ResultXml { get; set; }

        /// <summary>
        /// Gets or sets whether the result can be handed to DIAS.
        /// </summary>
        public bool ProcessInDIAS { get; set; }

        /// <summary>
        /// Gets or sets whether the user confirmed the completion by hand.
        /// </summary>
        public bool ManualCompletion { get; set; }

        public FaultInformation Fault { get; set; }

        public NotificationInformation[] Notifications { get; set; }

        /// <summary>
        /// Gets how the state is shown: an error wins, then the distributor's state, then the
        /// institution's; a finished state with warnings is an attention.
        /// </summary>
        public DisplayState DisplayState
        {
            get
            {
                // Every error source wins before the distributor's state is read, so a fault on an
                // otherwise finished state still shows as Error.
                if (Fault != null || DistributorStatus == ItemChoiceType2.ErrorResponse || InstitutionStatus == InstitutionStatusValue.Error)
                {
                    return DisplayState.Error;
                }

                switch (DistributorStatus)
                {
                    case ItemChoiceType2.RequestPending:
                        return DisplayState.Processing;
                    case ItemChoiceType2.NotAvailable:
                        return DisplayState.Stop;
                    case ItemChoiceType2.FinallyProcessed:
                        return DisplayState.Information;
                }

                switch (InstitutionStatus)
                {
                    case InstitutionStatusValue.Processing:
                        return DisplayState.Processing;
                    case InstitutionStatusValue.CompletionReleaseIsMissing:
                    case InstitutionStatusValue.NotSupported:
                        return DisplayState.Information;
                }

                // Example: distributor SuccessResponse with code warning and no notifications, and
                // an institution status other than Processing, CompletionReleaseIsMissing or
                // NotSupported, gives Attention. With code ok and only info-severity notifications
                // it gives Success.
                return HasWarnings ? DisplayState.Attention : DisplayState.Success;
            }
        }

        /// <summary>
        /// Gets the state as a sentence for the user.
        /// </summary>
        public string StatusMessage
        {
            get
            {
                // A fault with an empty end-user text falls through to the generic error sentence,
                // because DisplayState is Error whenever Fault is set.
                if (Fault != null && !string.IsNullOrEmpty(Fault.ErrorEndUserInformation))
                {
                    return Fault.ErrorEndUserInformation;
                }

                switch (DisplayState)
                {
                    case DisplayState.Error:
                        return "Bei der Verarbeitung ist ein Fehler aufgetreten.";
                    case DisplayState.Stop:
                        return "Für diese Institution liegt beim Verteiler kein Status vor.";
                    case DisplayState.Processing:
                        if (DistributorStatus == ItemChoiceType2.RequestPending)
                        {
                            return "Die Lohndaten werden vom Verteiler verarbeitet.";
                        }

                        return InstitutionExpectedAvailability == DateTime.MinValue
                            ? "Die Lohndaten werden von der Institution verarbeitet."
                            : string.Format(CultureInfo.CurrentCulture, "Die Lohndaten werden von der Institution verarbeitet. Das Ergebnis wird am {0:g} erwartet.", InstitutionExpectedAvailability);
                    case DisplayState.Information:
                        // Information comes from FinallyProcessed, CompletionReleaseIsMissing or
                        // NotSupported, and these checks run in that order. NotSupported therefore
                        // reaches the manual-completion and completion checks below.
                        if (DistributorStatus == ItemChoiceType2.FinallyProcessed)
                        {
                            return "Die Lohndaten wurden vom Verteiler abschliessend verarbeitet.";
                        }

                        if (InstitutionStatus == InstitutionStatusValue.CompletionReleaseIsMissing)
                        {
                            return "Die Freigabe der Vervollständigung fehlt.";
                        }

                        if (ManualCompletion)
                        {
                            return "Die Vervollständigung wurde manuell bestätigt.";
                        }

                        return CompletionAndResult != null
                            ? "Die Lohndaten müssen bei der Institution vervollständigt werden."
                            : "Die Lohndaten wurden der Institution übergeben.";
                    case DisplayState.Attention:
                        return "Die Lohndaten wurden mit Warnungen verarbeitet.";
                    default:
                        return "Die Lohndaten wurden erfolgreich verarbeitet.";
                }
            }
        }

        private bool HasWarnings
        {
            get
            {
                // The distributor's response code and a single warning-severity notification are
                // each enough on their own; a null Notifications array counts as no warnings.
                return DistributorSuccessResponseCode == ResponseCodeType.warning ||
                    (Notifications != null && Notifications.Any(x => x.Severity == NotificationSeverity.Warning));
            }
        }
    }
}
