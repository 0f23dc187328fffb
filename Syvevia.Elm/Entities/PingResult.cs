namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Outcome of a ping, as shown to the user.
    /// </summary>
    public class PingResult
    {
        public string Message { get; set; }
    }
}
