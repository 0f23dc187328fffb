/*
 * Maps the salary declaration and an institution's result onto XmlSerializer classes. Only the
 * institution identifications have typed members. XmlAnyElement and XmlAnyAttribute members
 * collect every element and attribute that no typed member claims, so a declaration that is read
 * in and written out again keeps them. Each institution kind is an array because its element may
 * repeat, and each identification carries its institutionID as an XML attribute. SalaryResultType
 * is its own root element in the container namespace and holds one institution's result.
 */
using System.Xml;
using System.Xml.Serialization;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// The salary declaration a request carries. Only the company's institutions are read by the
    /// program; everything else (the company description, the staff, the general description) is
    /// kept as it came, so a declaration read from a file is sent on whole.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class SalaryDeclarationType
    {
        public CompanyType Company { get; set; }

        /// <summary>
        /// XmlSerializer puts here, in document order, every child element of the declaration that
        /// no typed member claims. Members are written in declaration order, so on output these
        /// come after Company.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        /// <summary>
        /// Receives the declaration element's unmatched attributes, which are written back with it.
        /// </summary>
        [XmlAnyAttribute]
        public XmlAttribute[] AnyAttr { get; set; }
    }

    /// <summary>
    /// Any is declared before Institutions, so on writing the kept description and staff elements
    /// precede the institutions element.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class CompanyType
    {
        /// <summary>
        /// The description and the staff, which come before the institutions.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }

        public CustomerIdentificationType Institutions { get; set; }
    }

    /// <summary>
    /// The institutions a declaration is addressed to. The tax administration and the statistic
    /// office, which follow the others, are kept as they came.
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class CustomerIdentificationType
    {
        /// <summary>
        /// The element names contain hyphens, which are not allowed in C# names, so each array is
        /// tied to its element by an explicit name.
        /// </summary>
        [XmlElement("AHV-AVS")]
        public AHVAVSCustomerIdentificationType[] AHVAVS { get; set; }

        [XmlElement("BVG-LPP")]
        public BVGLPPCustomerIdentificationMultiType[] BVGLPP { get; set; }

        [XmlElement("FAK-CAF")]
        public FAKCAFCustomerIdentificationType[] FAKCAF { get; set; }

        [XmlElement("KTG-AMC")]
        public GenericCustomerIdentificationMultiType[] KTGAMC { get; set; }

        [XmlElement("UVG-LAA")]
        public GenericCustomerIdentificationMultiType[] UVGLAA { get; set; }

        [XmlElement("UVGZ-LAAC")]
        public GenericCustomerIdentificationMultiType[] UVGZLAAC { get; set; }

        [XmlElement("TaxAtSource")]
        public TaxAtSourceCustomerIdentificationType[] TaxAtSource { get; set; }

        /// <summary>
        /// Declared last, so the tax and statistic elements collected here are written after the
        /// typed institution arrays.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class AHVAVSCustomerIdentificationType
    {
        public string AKCCBranchNumber { get; set; }
        public string AKCCCustomerNumber { get; set; }
        public string AKCCSubNumber { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// A plain bool with no Specified companion, so XmlSerializer always writes this element,
        /// as false when it was never set.
        /// </summary>
        public bool ProcessByDistributor { get; set; }

        [XmlAttribute]
        public string institutionID { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class FAKCAFCustomerIdentificationType
    {
        public string FAKCAFBranchNumber { get; set; }
        public string FAKCAFCustomerNumber { get; set; }
        public string FAKCAFSubNumber { get; set; }
        public string Comment { get; set; }
        public bool ProcessByDistributor { get; set; }

        [XmlAttribute]
        public string institutionID { get; set; }
    }

    /// <summary>
    /// An insurance contract (KTG, UVG, UVGZ).
    /// </summary>
    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class GenericCustomerIdentificationMultiType
    {
        /// <summary>
        /// Shared by the KTG, UVG and UVGZ arrays of CustomerIdentificationType, so a change here
        /// affects all three.
        /// </summary>
        public string InsuranceID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string CustomerIdentity { get; set; }
        public string ContractIdentity { get; set; }
        public string Comment { get; set; }
        public bool ProcessByDistributor { get; set; }

        [XmlAttribute]
        public string institutionID { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class BVGLPPCustomerIdentificationMultiType
    {
        public string InsuranceID { get; set; }
        public string InsuranceCompanyName { get; set; }
        public string CustomerIdentity { get; set; }
        public string ContractIdentity { get; set; }
        public string PayrollUnit { get; set; }
        /// <summary>
        /// Kept as text, so the value is written back exactly as read, with no date parsing.
        /// </summary>
        public string GeneralValidAsOf { get; set; }
        public string Comment { get; set; }
        public bool ProcessByDistributor { get; set; }

        [XmlAttribute]
        public string institutionID { get; set; }
    }

    [XmlType(Namespace = SalaryDeclarationNamespaces.SalaryDeclaration)]
    public class TaxAtSourceCustomerIdentificationType
    {
        public string CantonID { get; set; }
        public string CustomerIdentity { get; set; }
        public string PayrollUnit { get; set; }
        public string Comment { get; set; }
        public bool ProcessByDistributor { get; set; }

        [XmlAttribute]
        public string institutionID { get; set; }
    }

    /// <summary>
    /// The result one institution gives for a declaration.
    /// </summary>
    [XmlType(AnonymousType = true, Namespace = SalaryDeclarationNamespaces.Container)]
    [XmlRoot("SalaryResult", Namespace = SalaryDeclarationNamespaces.Container, IsNullable = false)]
    public class SalaryResultType
    {
        /// <summary>
        /// Only one of these elements is read into Item, and Item's runtime type shows which
        /// institution answered. On writing, the type of the stored object picks the element name,
        /// so Item must hold one of the eight listed types.
        /// </summary>
        [XmlElement("AHV-AVS", typeof(AHVAVSSalaryResultType))]
        [XmlElement("BVG-LPP", typeof(BVGLPPSalaryResultType))]
        [XmlElement("FAK-CAF", typeof(FAKCAFSalaryResultType))]
        [XmlElement("KTG-AMC", typeof(KTGAMCSalaryResultType))]
        [XmlElement("UVG-LAA", typeof(UVGLAASalaryResultType))]
        [XmlElement("UVGZ-LAAC", typeof(UVGZLAACSalaryResultType))]
        [XmlElement("TaxAtSource", typeof(TaxAtSourceSalaryResultType))]
        [XmlElement("Statistic", typeof(StatisticSalaryResultType))]
        public object Item { get; set; }
    }
}
