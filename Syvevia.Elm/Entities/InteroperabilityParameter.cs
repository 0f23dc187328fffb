using System.Net.Security;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// The values an interoperability check sends and the message protection it uses.
    /// </summary>
    public class InteroperabilityParameter
    {
        public string UmlautString { get; set; }

        public decimal FirstOperand { get; set; }

        public decimal SecondOperand { get; set; }

        public string MonitoringId { get; set; }

        public ProtectionLevel ProtectionLevel { get; set; }
    }
}
