using System;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// An error the program reports to the user; Fault is set when a service answered with a
    /// fault or an error response.
    /// </summary>
    public class ElmException : Exception
    {
        public ElmException(string message)
            : base(message)
        {
        }

        public ElmException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Gets or sets the details of the fault the service gave, or null.
        /// </summary>
        public FaultInformation Fault { get; set; }
    }
}
