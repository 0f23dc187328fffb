namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Outcome of an interoperability check, as shown to the user.
    /// </summary>
    public class InteroperabilityResult
    {
        public string Message { get; set; }
    }
}
