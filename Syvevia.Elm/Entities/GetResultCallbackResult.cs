namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// An institution's salary result and the archive file its response was saved to.
    /// </summary>
    public class GetResultCallbackResult
    {
        public SalaryResultType SalaryResult { get; set; }

        public string ResultFile { get; set; }
    }
}
