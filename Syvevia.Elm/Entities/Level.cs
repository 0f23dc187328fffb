namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Defines different levels of a salary declaration. A salary declaration can be declared on different levels.
    /// </summary>
    public enum Level
    {
        /// <summary>
        /// An entire transmission is declared to sozialversicherungen.ch.
        /// </summary>
        Transmission,

        /// <summary>
        /// A distributor within a transmision is declared to a distributor.
        /// </summary>
        Distributor,

        /// <summary>
        /// An institution within a distributor is declared to an institution.
        /// </summary>
        Institution
    }
}
