using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// What went wrong where: the node (level) that refused, the quality level of the failed
    /// check, the texts for the user and the notifications behind it.
    /// </summary>
    public class FaultInformation
    {
        public FaultInformation()
        {
            Notifications = new NotificationInformation[0];
        }

        public Level Level { get; set; }

        public QualityLevelType QualityLevel { get; set; }

        /// <summary>
        /// Gets the displayed text of the quality level.
        /// </summary>
        public string QualityLevelDescription
        {
            get { return new Utilities.EnumToStringUsingDescription().ConvertToString(QualityLevel); }
        }

        /// <summary>
        /// Gets or sets the text of the fault's code: the SOAP fault code (request or service) or,
        /// for an error response, the node that sent it.
        /// </summary>
        public string CodeDescription { get; set; }

        public NotificationInformation[] Notifications { get; set; }

        public string ErrorEndUserInformation { get; set; }

        public string ErrorDetailInformation { get; set; }

        /// <summary>
        /// Reads a SOAP fault. A fault that carries an error response in its detail gives that
        /// response's quality level, texts and notifications; any other fault gives its reason.
        /// </summary>
        public static FaultInformation FromFault(Level level, FaultException fault)
        {
            if (fault == null)
            {
                throw new ArgumentNullException("fault");
            }

            var detailed = fault as FaultException<ErrorResponseType>;
            var information = detailed != null && detailed.Detail != null
                ? FromErrorResponse(level, detailed.Detail)
                : new FaultInformation { Level = level, QualityLevel = QualityLevelType.Unknown, ErrorEndUserInformation = fault.Message };

            information.CodeDescription = DescribeFaultCode(fault.Code);
            return information;
        }

        /// <summary>
        /// Reads an error response of the distributor or an institution; its notifications are
        /// listed as errors of the given level.
        /// </summary>
        public static FaultInformation FromErrorResponse(Level level, ErrorResponseType errorResponse)
        {
            if (errorResponse == null)
            {
                throw new ArgumentNullException("errorResponse");
            }

            return new FaultInformation
            {
                Level = level,
                QualityLevel = errorResponse.QualityLevel,
                CodeDescription = DescribeLevel(level),
                ErrorEndUserInformation = errorResponse.ErrorEndUserInformation,
                ErrorDetailInformation = errorResponse.ErrorDetailInformation,
                Notifications = (errorResponse.Notification ?? new NotificationType1[0]).Select(x => new NotificationInformation
                {
                    Level = level,
                    Severity = NotificationSeverity.Error,
                    QualityLevel = x.QualityLevel,
                    Code = Convert.ToInt32(x.DescriptionCode, CultureInfo.InvariantCulture),
                    Description = x.Description
                }).ToArray()
            };
        }

        /// <summary>
        /// A sender fault (SOAP 1.1 "Client") lies in the request, a receiver fault ("Server") at
        /// the service; a subcode names the service's own reason.
        /// </summary>
        private static string DescribeFaultCode(FaultCode code)
        {
            if (code == null)
            {
                return null;
            }

            string description;
            switch (code.Name)
            {
                case "Client":
                case "Sender":
                    description = "Anfrage (Client)";
                    break;
                case "Server":
                case "Receiver":
                    description = "Dienst (Server)";
                    break;
                default:
                    description = code.Name;
                    break;
            }

            return code.SubCode == null ? description : description + ": " + code.SubCode.Name;
        }

        private static string DescribeLevel(Level level)
        {
            switch (level)
            {
                case Level.Transmission:
                    return "Übermittlung";
                case Level.Distributor:
                    return "Verteiler";
                default:
                    return "Institution";
            }
        }
    }
}
