/*
 * Defines the XmlSerializer messages exchanged with the distributor service: ping,
 * interoperability check, declaration and contract-synchronization requests with their receipts,
 * status queries and result queries. Each exchange is a pair of root elements in the service-types
 * namespace, while the salary declaration and the salary result travel as elements of the
 * container namespace. A receipt returns a JobKey, which the status request carries back. Success
 * states carry the credentials with which the result is fetched. Choice members tell outcomes
 * apart by the runtime type of Item or, where types repeat, by ItemElementName.
 */
using System;
using System.Xml.Serialization;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Namespaces of the distributor service's messages for the declaration version the program
    /// transmits (sd20130514).
    /// </summary>
    public static class SalaryDeclarationNamespaces
    {
        /// <summary>
        /// Constants rather than read-only fields, because attribute arguments must be compile-time
        /// constants.
        /// </summary>
        public const string ServiceTypes = "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationServiceTypes";
        public const string ConsumerServiceTypes = "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationConsumerServiceTypes";
        /// <summary>
        /// Used for the SalaryDeclaration and SalaryResult elements, which sit inside messages that
        /// otherwise use the service-types namespace.
        /// </summary>
        public const string Container = "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationContainer";
        public const string SalaryDeclaration = "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration";
    }

    #region Ping and interoperability check

    /// <summary>
    /// Asks the service for its clock.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class PingRequest
    {
        /// <summary>
        /// Written as xs:dateTime. XmlSerializer derives the offset from the value's Kind, so a
        /// Local value carries the local offset and an Unspecified one carries none.
        /// </summary>
        public DateTime SystemDateTime { get; set; }
    }

    /// <summary>
    /// The root element takes the class name, because XmlRoot gives none. AnonymousType keeps the
    /// type itself out of the generated schema.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class PingResponse
    {
        public DateTime SystemDateTime { get; set; }
    }

    /// <summary>
    /// Known values the service echoes and computes with, so that encoding and number handling
    /// can be checked end to end.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class CheckInteroperabilityRequest
    {
        /// <summary>
        /// The response echoes the text in its own UmlautString and reports the service's verdict
        /// in UmlautStringIsCorrect.
        /// </summary>
        public string UmlautString { get; set; }
        /// <summary>
        /// Decimals are written as exact xs:decimal text, so no binary rounding enters the check.
        /// The response returns AdditionResult and SubtractionResult for these operands.
        /// </summary>
        public decimal FirstOperand { get; set; }
        public decimal SecondOperand { get; set; }
        public DateTime SystemDateTime { get; set; }
        public string MonitoringID { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class CheckInteroperabilityResponse
    {
        public string UmlautString { get; set; }
        public bool UmlautStringIsCorrect { get; set; }
        public bool FirstOperandIsCorrect { get; set; }
        public decimal AdditionResult { get; set; }
        public decimal SubtractionResult { get; set; }
        public DateTime SystemDateTime { get; set; }
    }

    #endregion

    #region Declaration

    /// <summary>
    /// Identifies a request; TestCase is present (empty) for a test declaration.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class RequestContextType
    {
        public DateTime TransmissionDate { get; set; }
        public string RequestID { get; set; }
        public string MonitoringID { get; set; }
        /// <summary>
        /// Left null, XmlSerializer omits the element, so the request is not a test. Any instance,
        /// even an empty one, writes an empty TestCase element.
        /// </summary>
        public EmptyType TestCase { get; set; }
    }

    /// <summary>
    /// The person the distributor notifies about the job.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class UserNotificationType
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class JobType
    {
        public UserNotificationType EndUserNotification { get; set; }
    }

    /// <summary>
    /// Marks a declaration as the replacement of an earlier, accepted one.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class SubstitutionType
    {
        /// <summary>
        /// When Substitution itself is null, the whole element is left out of the request.
        /// </summary>
        public string PredecessorDeclarationIDWithAcceptedState { get; set; }
    }

    /// <summary>
    /// Has the same members as SynchronizeContractRequest. Only the root element name, taken from
    /// the class name, tells the service which operation is meant.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class DeclareSalaryRequest
    {
        public RequestContextType RequestContext { get; set; }
        public JobType Job { get; set; }
        public SubstitutionType Substitution { get; set; }

        /// <summary>
        /// Placed in the container namespace, while the enclosing request uses the service-types
        /// namespace. SalaryDeclarationType's own children use the declaration namespace.
        /// </summary>
        [XmlElement(Namespace = SalaryDeclarationNamespaces.Container)]
        public SalaryDeclarationType SalaryDeclaration { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class SynchronizeContractRequest
    {
        public RequestContextType RequestContext { get; set; }
        public JobType Job { get; set; }
        public SubstitutionType Substitution { get; set; }

        [XmlElement(Namespace = SalaryDeclarationNamespaces.Container)]
        public SalaryDeclarationType SalaryDeclaration { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class ResponseContextType
    {
        public string DeclarationID { get; set; }
    }

    /// <summary>
    /// The distributor's receipt: the declaration's ID and the key of the job that processes it.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class DeclareSalaryResponse
    {
        public ResponseContextType ResponseContext { get; set; }
        /// <summary>
        /// The job key a GetStatus request sends back in its JobKey.
        /// </summary>
        public string JobKey { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class SynchronizeContractResponse
    {
        public ResponseContextType ResponseContext { get; set; }
        public string JobKey { get; set; }
    }

    #endregion

    #region Status

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetStatusFromDeclareSalaryRequest
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object when
        /// reading; the other constructor is for building requests in code.
        /// </summary>
        public GetStatusFromDeclareSalaryRequest()
        {
        }

        public GetStatusFromDeclareSalaryRequest(RequestContextType requestContext, string jobKey)
        {
            RequestContext = requestContext;
            JobKey = jobKey;
        }

        public RequestContextType RequestContext { get; set; }
        public string JobKey { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetStatusFromSynchronizeContractRequest
    {
        public GetStatusFromSynchronizeContractRequest()
        {
        }

        public GetStatusFromSynchronizeContractRequest(RequestContextType requestContext, string jobKey)
        {
            RequestContext = requestContext;
            JobKey = jobKey;
        }

        public RequestContextType RequestContext { get; set; }
        public string JobKey { get; set; }
    }

    /// <summary>
    /// Until the job is finished the plausibility state is RequestPending; afterwards it holds the
    /// plausibility notifications with the state per institution, or the error that stopped the
    /// job.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetStatusFromDeclareSalaryResponse
    {
        public bool JobFinished { get; set; }
        public PlausibilityStateType PlausibilityState { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetStatusFromSynchronizeContractResponse
    {
        public bool JobFinished { get; set; }
        public PlausibilityStateType PlausibilityState { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class PlausibilityStateType
    {
        /// <summary>
        /// Only one choice is EmptyType, so the runtime type of Item alone tells the outcome:
        /// PlausibleNotificationsType, EmptyType for a pending request, or ErrorResponseType.
        /// </summary>
        [XmlElement("PlausibleNotifications", typeof(PlausibleNotificationsType))]
        [XmlElement("RequestPending", typeof(EmptyType))]
        [XmlElement("ErrorResponse", typeof(ErrorResponseType))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class PlausibleNotificationsType
    {
        /// <summary>
        /// Warning and Info are flat repeated elements with no wrapper element; either array is
        /// null or empty when none arrived.
        /// </summary>
        [XmlElement("Warning")]
        public NotificationType1[] Warning { get; set; }

        [XmlElement("Info")]
        public NotificationType1[] Info { get; set; }

        public JobStateType JobState { get; set; }
    }

    /// <summary>
    /// The distributor's state per addressed institution; the tax offices are listed per canton.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class JobStateType
    {
        /// <summary>
        /// One state per addressed institution of this kind.
        /// </summary>
        [XmlElement("AHV-AVS")]
        public WorkingStateType[] AHVAVS { get; set; }

        [XmlElement("BVG-LPP")]
        public WorkingStateType[] BVGLPP { get; set; }

        [XmlElement("FAK-CAF")]
        public WorkingStateType[] FAKCAF { get; set; }

        [XmlElement("KTG-AMC")]
        public WorkingStateType[] KTGAMC { get; set; }

        [XmlElement("UVG-LAA")]
        public WorkingStateType[] UVGLAA { get; set; }

        [XmlElement("UVGZ-LAAC")]
        public WorkingStateType[] UVGZLAAC { get; set; }

        [XmlElement("TaxAtSource")]
        public WorkingStateType[] TaxAtSource { get; set; }

        /// <summary>
        /// Tax states are keyed by canton and use TaxWorkingStateType, which has a canton attribute
        /// instead of institutionIDRef.
        /// </summary>
        [XmlElement("Tax")]
        public TaxWorkingStateType[] Tax { get; set; }

        /// <summary>
        /// A single element rather than an array, so at most one statistic state is read.
        /// </summary>
        public WorkingStateType Statistic { get; set; }
    }

    /// <summary>
    /// Names the element a working state's item was read from.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType2
    {
        /// <summary>
        /// Member names must match the element names in the XmlElement attributes of the choice
        /// members, because XmlSerializer maps them by name; renaming one breaks reading and
        /// writing of that element. SuccessResponse, the first member, is the default value.
        /// </summary>
        SuccessResponse,
        ErrorResponse,
        NotAvailable,
        RequestPending,
        FinallyProcessed
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class WorkingStateType
    {
        /// <summary>
        /// Three choices share EmptyType, so the type alone can't tell them apart.
        /// XmlChoiceIdentifier makes XmlSerializer store the element name in ItemElementName when
        /// reading and consult it when writing.
        /// </summary>
        [XmlElement("SuccessResponse", typeof(SuccessResponseType))]
        [XmlElement("ErrorResponse", typeof(ErrorResponseType))]
        [XmlElement("NotAvailable", typeof(EmptyType))]
        [XmlElement("RequestPending", typeof(EmptyType))]
        [XmlElement("FinallyProcessed", typeof(EmptyType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        /// <summary>
        /// Must agree with Item's type before serializing. NotAvailable, RequestPending and
        /// FinallyProcessed go with an EmptyType item, and XmlSerializer throws on a mismatch.
        /// </summary>
        [XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }

        [XmlAttribute]
        public string institutionIDRef { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class TaxWorkingStateType
    {
        /// <summary>
        /// Same choice as WorkingStateType, except that a success is a TaxStateSuccessType, which
        /// has CompletionAndResult but no Result member.
        /// </summary>
        [XmlElement("SuccessResponse", typeof(TaxStateSuccessType))]
        [XmlElement("ErrorResponse", typeof(ErrorResponseType))]
        [XmlElement("NotAvailable", typeof(EmptyType))]
        [XmlElement("RequestPending", typeof(EmptyType))]
        [XmlElement("FinallyProcessed", typeof(EmptyType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType2 ItemElementName { get; set; }

        [XmlAttribute]
        public string canton { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class TaxStateSuccessType
    {
        public ResponseStateType ResponseState { get; set; }
        public CompletionAndResultType CompletionAndResult { get; set; }
    }

    /// <summary>
    /// The distributor handed the data on; Result or CompletionAndResult carries the credentials
    /// with which the institution's result is fetched.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class SuccessResponseType
    {
        public ResponseStateType ResponseState { get; set; }
        public ResultType Result { get; set; }
        /// <summary>
        /// Result and CompletionAndResult are separate optional elements; either may be null,
        /// depending on what the distributor sent.
        /// </summary>
        public CompletionAndResultType CompletionAndResult { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public enum ResponseCodeType
    {
        /// <summary>
        /// Lowercase to match the XML enumeration values exactly, because XmlSerializer reads and
        /// writes enum members by name.
        /// </summary>
        ok,
        warning
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class ResponseStateType
    {
        public ResponseCodeType Code { get; set; }

        [XmlElement("Warning")]
        public NotificationType1[] Warning { get; set; }

        [XmlElement("Info")]
        public NotificationType1[] Info { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class CredentialsType
    {
        public string Key { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class ResultType
    {
        public CredentialsType Credentials { get; set; }
    }

    /// <summary>
    /// The institution needs the user to complete and release the data at Url before ExpiryDate.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class CompletionType
    {
        [XmlElement(DataType = "anyURI")]
        public string Url { get; set; }

        public DateTime ExpiryDate { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    public class CompletionAndResultType
    {
        public CompletionType Completion { get; set; }
        public CredentialsType Credentials { get; set; }
    }

    #endregion

    #region Result

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetResultFromDeclareSalaryRequest
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer; the other one builds the request in code.
        /// </summary>
        public GetResultFromDeclareSalaryRequest()
        {
        }

        public GetResultFromDeclareSalaryRequest(RequestContextType requestContext, DomainIdentificationType domainIdentification)
        {
            RequestContext = requestContext;
            DomainIdentification = domainIdentification;
        }

        public RequestContextType RequestContext { get; set; }
        public DomainIdentificationType DomainIdentification { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetResultFromSynchronizeContractRequest
    {
        public GetResultFromSynchronizeContractRequest()
        {
        }

        public GetResultFromSynchronizeContractRequest(RequestContextType requestContext, DomainIdentificationType domainIdentification)
        {
            RequestContext = requestContext;
            DomainIdentification = domainIdentification;
        }

        public RequestContextType RequestContext { get; set; }
        public DomainIdentificationType DomainIdentification { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetResultFromDeclareSalaryResponse
    {
        /// <summary>
        /// Uses the container namespace, the same as SalaryResultType's own XmlRoot, so one class
        /// reads both this embedded result and a standalone SalaryResult document.
        /// </summary>
        [XmlElement(Namespace = SalaryDeclarationNamespaces.Container)]
        public SalaryResultType SalaryResult { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.ServiceTypes)]
    [XmlRoot(Namespace = SalaryDeclarationNamespaces.ServiceTypes, IsNullable = false)]
    public class GetResultFromSynchronizeContractResponse
    {
        /// <summary>
        /// Same element and namespace as in GetResultFromDeclareSalaryResponse, so both operations
        /// produce the same SalaryResultType.
        /// </summary>
        [XmlElement(Namespace = SalaryDeclarationNamespaces.Container)]
        public SalaryResultType SalaryResult { get; set; }
    }

    #endregion
}
