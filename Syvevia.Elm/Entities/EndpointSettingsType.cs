namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Defines different types of endpoint settings.
    /// </summary>
    public enum EndpointSettingsType
    {
        /// <summary>
        /// Selects which set of endpoint settings is used.
        /// </summary>
        Test,
        Showcase,
        Distributor
    }
}
