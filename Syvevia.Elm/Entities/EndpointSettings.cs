using System.Net.Security;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Where the distributor service is and how messages to it are protected; stored per
    /// <see cref="EndpointSettingsType"/> in a file next to the program.
    /// </summary>
    public class EndpointSettings
    {
        public EndpointSettingsType EndpointSettingsType { get; set; }

        /// <summary>
        /// Gets or sets the address of the service.
        /// </summary>
        public string Service { get; set; }

        public ProtectionLevel ProtectionLevel { get; set; }

        /// <summary>
        /// Gets or sets the thumbprint of the user's certificate (personal store).
        /// </summary>
        public string ClientCertificateThumbprint { get; set; }

        /// <summary>
        /// Gets or sets the thumbprint of the service's certificate (trusted people store).
        /// </summary>
        public string ServiceCertificateThumbprint { get; set; }

        public string MonitoringId { get; set; }
    }
}
