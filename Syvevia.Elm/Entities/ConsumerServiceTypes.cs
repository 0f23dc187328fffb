/*
 * Defines the XML shapes, in the consumer service types namespace, that XmlSerializer maps to and
 * from institution identification and salary result elements. A DomainIdentificationType carries
 * one institution's identification, chosen by element name, and each identification inherits the
 * Key and Password credentials of the base type. Each institution's salary result holds warnings
 * and infos plus one state element: Processing, Success or Error, and for BVG-LPP, tax at source
 * and statistics also CompletionReleaseIsMissing. Five of the result types also record the element
 * that was read in ItemElementName. Error states reuse ErrorResponseType, which FaultInformation
 * turns into the fault details shown to the user.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// Has no members, so it maps an element that has no content.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class EmptyType
    {
    }

    /// <summary>
    /// Quality level at which a check found something; the description is what the pages show.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    [TypeConverter(typeof(Utilities.EnumToStringUsingDescription))]
    public enum QualityLevelType
    {
        /// <summary>
        /// No XmlEnum names are given, so the XML text is the member name itself, for example
        /// "Level_1". The German description is used only for display through the type converter.
        /// </summary>
        [Description("Qualitätsstufe 1")]
        Level_1,

        [Description("Qualitätsstufe 2")]
        Level_2,

        [Description("Qualitätsstufe 3")]
        Level_3,

        /// <summary>
        /// FaultInformation.FromFault sets Unknown when a fault carries no error response, so this
        /// value can appear without any XML behind it.
        /// </summary>
        [Description("Unbekannt")]
        Unknown
    }

    /// <summary>
    /// A warning or information with its numeric code.
    /// </summary>
    [XmlType("NotificationType", Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class NotificationType1
    {
        public QualityLevelType QualityLevel { get; set; }

        /// <summary>
        /// Kept as a string, so the serializer does not parse the number. FromErrorResponse
        /// converts it with Convert.ToInt32 in the invariant culture: "42" gives 42, a null gives
        /// 0, non-numeric text throws FormatException, and a value above int.MaxValue throws
        /// OverflowException.
        /// </summary>
        [XmlElement(DataType = "nonNegativeInteger")]
        public string DescriptionCode { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// A refusal by the distributor or an institution, with the text for the user and the
    /// notifications that led to it.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class ErrorResponseType
    {
        /// <summary>
        /// FromErrorResponse copies QualityLevel and both information texts one to one into
        /// FaultInformation.
        /// </summary>
        public QualityLevelType QualityLevel { get; set; }
        public string ErrorEndUserInformation { get; set; }
        public string ErrorDetailInformation { get; set; }

        /// <summary>
        /// The Notification elements sit directly in the response without a wrapper element, and
        /// each one becomes one entry. FromErrorResponse treats a null array as empty.
        /// </summary>
        [XmlElement("Notification")]
        public NotificationType1[] Notification { get; set; }
    }

    #region Identification of a result request

    /// <summary>
    /// Names the institution whose result is asked for, with the credentials the distributor
    /// issued for it.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class DomainIdentificationType
    {
        /// <summary>
        /// When the XML is read, the element name picks the runtime type of Item; when it is
        /// written, the runtime type picks the element name. A Statistic identification is the bare
        /// base type, with only Key and Password. Assigning any type not listed here makes
        /// serialization fail.
        /// </summary>
        [XmlElement("AHV-AVS", typeof(AHVAVSIdentificationType))]
        [XmlElement("BVG-LPP", typeof(BVGLPPIdentificationType))]
        [XmlElement("FAK-CAF", typeof(FAKCAFIdentificationType))]
        [XmlElement("KTG-AMC", typeof(KTGAMCIdentificationType))]
        [XmlElement("UVG-LAA", typeof(UVGLAAIdentificationType))]
        [XmlElement("UVGZ-LAAC", typeof(UVGZLAACIdentificationType))]
        [XmlElement("TaxAtSource", typeof(TaxAtSourceIdentificationType))]
        [XmlElement("Statistic", typeof(RequestIdentificationBaseType))]
        public object Item { get; set; }
    }

    /// <summary>
    /// The serializer writes base members before derived ones, so each identification subtype emits
    /// Key and Password ahead of its Institution element.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class RequestIdentificationBaseType
    {
        public string Key { get; set; }
        public string Password { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class AHVAVSIdentificationType : RequestIdentificationBaseType
    {
        public AHVAVSCustomerIdentificationConsumerType Institution { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class BVGLPPIdentificationType : RequestIdentificationBaseType
    {
        public BVGLPPCustomerIdentificationMultiConsumerType Institution { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class FAKCAFIdentificationType : RequestIdentificationBaseType
    {
        public FAKCAFCustomerIdentificationConsumerType Institution { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class KTGAMCIdentificationType : RequestIdentificationBaseType
    {
        /// <summary>
        /// KTG-AMC, UVG-LAA and UVGZ-LAAC share one Institution type. Their distinct wrapper types
        /// are what let DomainIdentificationType map each of them to its own element name.
        /// </summary>
        public BaseCustomerIdentificationMultiConsumerType Institution { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class UVGLAAIdentificationType : RequestIdentificationBaseType
    {
        public BaseCustomerIdentificationMultiConsumerType Institution { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class UVGZLAACIdentificationType : RequestIdentificationBaseType
    {
        public BaseCustomerIdentificationMultiConsumerType Institution { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class TaxAtSourceIdentificationType : RequestIdentificationBaseType
    {
        public TaxAtSourceCustomerIdentificationConsumerType Institution { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class AHVAVSCustomerIdentificationConsumerType
    {
        /// <summary>
        /// Null strings are left out of the written XML, so only the numbers that are filled in
        /// appear.
        /// </summary>
        public string AKCCBranchNumber { get; set; }
        public string AKCCCustomerNumber { get; set; }
        public string AKCCSubNumber { get; set; }
        public string Comment { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class FAKCAFCustomerIdentificationConsumerType
    {
        public string FAKCAFBranchNumber { get; set; }
        public string FAKCAFCustomerNumber { get; set; }
        public string FAKCAFSubNumber { get; set; }
        public string Comment { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class BaseCustomerIdentificationMultiConsumerType
    {
        public string InsuranceID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string CustomerIdentity { get; set; }
        public string ContractIdentity { get; set; }
        public string Comment { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class BVGLPPCustomerIdentificationMultiConsumerType
    {
        public string InsuranceID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string CustomerIdentity { get; set; }
        public string ContractIdentity { get; set; }
        public string PayrollUnit { get; set; }
        /// <summary>
        /// A plain string, so the serializer does no date parsing or format check; the text passes
        /// through exactly as set.
        /// </summary>
        public string GeneralValidAsOf { get; set; }
        public string Comment { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class TaxAtSourceCustomerIdentificationConsumerType
    {
        /// <summary>
        /// Tax at source institutions are identified by canton instead of by InsuranceID.
        /// </summary>
        public string CantonID { get; set; }
        public string CustomerIdentity { get; set; }
        public string PayrollUnit { get; set; }
        public string Comment { get; set; }
    }

    #endregion

    #region Salary results

    /// <summary>
    /// Names the element a salary result's state was read from; the names are those of
    /// <see cref="InstitutionStatusValue"/>.
    /// </summary>
    [XmlType(IncludeInSchema = false)]
    public enum ItemChoiceType
    {
        /// <summary>
        /// The member names must equal the element names given in the choice attributes of the
        /// result types; renaming one breaks reading and writing of that state.
        /// </summary>
        Processing,
        Success,
        Error
    }

    /// <summary>
    /// The institution has not finished; ExpectedAvailability says when the result is due.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class ProcessingType
    {
        public DateTime ExpectedAvailability { get; set; }

        /// <summary>
        /// This follows the serializer's Specified pattern. A Processing element without
        /// ExpectedAvailability leaves this flag false and the date at its default value. On write,
        /// the date element is emitted only while this flag is true.
        /// </summary>
        [XmlIgnore]
        public bool ExpectedAvailabilitySpecified { get; set; }
    }

    /// <summary>
    /// Per-institution Processing subclasses add no data; they give each institution's element its
    /// own type, so code can treat all of them as ProcessingType.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class AHVAVSProcessingType : ProcessingType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class BVGLPPProcessingType : ProcessingType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class FAKCAFProcessingType : ProcessingType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class KTGAMCProcessingType : ProcessingType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class UVGLAAProcessingType : ProcessingType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class UVGZLAACProcessingType : ProcessingType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class TaxAtSourceProcessingType : ProcessingType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class StatisticProcessingType : ProcessingType
    {
    }

    /// <summary>
    /// The institution processed the data; what it returns is kept as it came.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class SuccessType
    {
        /// <summary>
        /// Every child element is kept as an XmlElement, in document order, without interpretation.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class BVGLPPSuccessType : SuccessType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class TaxAtSourceResultSuccessType : SuccessType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class StatisticSuccessType : SuccessType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class AHVAVSSuccessType
    {
        /// <summary>
        /// A Summary child is read as AHVAVSSummaryType, and any other child lands in Items as an
        /// XmlElement, so code reading Items must check each entry's type.
        /// </summary>
        [XmlElement("Summary", typeof(AHVAVSSummaryType))]
        [XmlAnyElement]
        public object[] Items { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class AHVAVSSummaryType
    {
        /// <summary>
        /// Text that is not an integer makes deserialization fail; a missing element leaves 0.
        /// </summary>
        public int NumberOfPersonTags { get; set; }
    }

    /// <summary>
    /// The institution has a result, but the user must first release the completion.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class ResultStateBaseType
    {
        /// <summary>
        /// Holds the raw child elements in the same way as SuccessType, but it is a separate type
        /// so the result classes can map it to CompletionReleaseIsMissing.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class BVGLPPMinimalResultStateType : ResultStateBaseType
    {
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class TaxAtSourceMinimalResultStateType : ResultStateBaseType
    {
    }

    /// <summary>
    /// Notifications every institution's result carries.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public abstract class SalaryResultBaseType
    {
        /// <summary>
        /// Written before the derived type's state element, because base members come first; the
        /// Warning and Info elements each repeat without a wrapper.
        /// </summary>
        [XmlElement("Warning")]
        public NotificationType1[] Warning { get; set; }

        [XmlElement("Info")]
        public NotificationType1[] Info { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class AHVAVSSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// On read, ItemElementName records which of the three elements was found. On write it must
        /// agree with Item, for example ItemChoiceType.Error when Item holds an ErrorResponseType.
        /// </summary>
        [XmlElement("Processing", typeof(AHVAVSProcessingType))]
        [XmlElement("Success", typeof(AHVAVSSuccessType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class FAKCAFSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// Unlike AHV-AVS, Success here is the plain SuccessType with raw elements and no typed
        /// summary.
        /// </summary>
        [XmlElement("Processing", typeof(FAKCAFProcessingType))]
        [XmlElement("Success", typeof(SuccessType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class KTGAMCSalaryResultType : SalaryResultBaseType
    {
        [XmlElement("Processing", typeof(KTGAMCProcessingType))]
        [XmlElement("Success", typeof(SuccessType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class UVGLAASalaryResultType : SalaryResultBaseType
    {
        [XmlElement("Processing", typeof(UVGLAAProcessingType))]
        [XmlElement("Success", typeof(SuccessType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class UVGZLAACSalaryResultType : SalaryResultBaseType
    {
        [XmlElement("Processing", typeof(UVGZLAACProcessingType))]
        [XmlElement("Success", typeof(SuccessType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        [XmlChoiceIdentifier("ItemElementName")]
        public object Item { get; set; }

        [XmlIgnore]
        public ItemChoiceType ItemElementName { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class BVGLPPSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// All four element types differ, so the runtime type of Item alone decides the element,
        /// and no choice identifier is kept.
        /// </summary>
        [XmlElement("Processing", typeof(BVGLPPProcessingType))]
        [XmlElement("Success", typeof(BVGLPPSuccessType))]
        [XmlElement("CompletionReleaseIsMissing", typeof(BVGLPPMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class TaxAtSourceSalaryResultType : SalaryResultBaseType
    {
        [XmlElement("Processing", typeof(TaxAtSourceProcessingType))]
        [XmlElement("Success", typeof(TaxAtSourceResultSuccessType))]
        [XmlElement("CompletionReleaseIsMissing", typeof(TaxAtSourceMinimalResultStateType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes)]
    public class StatisticSalaryResultType : SalaryResultBaseType
    {
        /// <summary>
        /// Statistics use the plain ResultStateBaseType for CompletionReleaseIsMissing. It stays
        /// distinct from StatisticSuccessType because that type derives from SuccessType, not from
        /// ResultStateBaseType.
        /// </summary>
        [XmlElement("Processing", typeof(StatisticProcessingType))]
        [XmlElement("Success", typeof(StatisticSuccessType))]
        [XmlElement("CompletionReleaseIsMissing", typeof(ResultStateBaseType))]
        [XmlElement("Error", typeof(ErrorResponseType))]
        public object Item { get; set; }
    }

    #endregion
}
