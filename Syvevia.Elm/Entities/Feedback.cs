namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Institution states a background check fetched for an archive entry.
    /// </summary>
    public class Feedback
    {
        public ArchiveEntry ArchiveEntry { get; set; }

        public InstitutionStates Response { get; set; }
    }
}
