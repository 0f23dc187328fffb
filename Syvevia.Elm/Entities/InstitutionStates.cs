namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// One snapshot of the feedback for a declaration: the distributor's plausibility
    /// notifications and a state per institution, or the fault that stopped the query.
    /// </summary>
    public class InstitutionStates
    {
        public PlausibleNotificationsType PlausibleNotifications { get; set; }

        public InstitutionState[] States { get; set; }

        public FaultInformation Fault { get; set; }
    }
}
