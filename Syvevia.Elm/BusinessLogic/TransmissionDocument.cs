using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Brirelio.Elm.Viewgen.Shared;
using log4net;
using Syvevia.Elm.Entities;
using Syvevia.Elm.Utilities;
using Version = Brirelio.Elm.Viewgen.Shared.Version;

namespace Syvevia.Elm.BusinessLogic
{
    /// <summary>
    /// A salary declaration (or an institution's result) loaded from a file: checked against the
    /// schemas, with its addressees, its staff and the reports that can be made of it.
    /// </summary>
    public partial class TransmissionDocument : ViewgenDocument
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private List<Addressee> addresses;
        private List<XmlElement> institutionElements;
        private SortableBindingList<Person> staff;

        public TransmissionDocument()
        {
        }

        /// <summary>
        /// Gets the file the document was loaded from.
        /// </summary>
        public string XmlFileName { get; private set; }

        /// <summary>
        /// Gets why the last load failed, or null.
        /// </summary>
        public string ErrorDescription { get; private set; }

        /// <summary>
        /// Gets whether the document was read and matches the schemas.
        /// </summary>
        public bool IsValid { get; private set; }

        /// <summary>
        /// Loads and validates the file. Returns false, with ErrorDescription set, when there is no
        /// file, it cannot be read or it does not match the schemas.
        /// </summary>
        public bool LoadXmlFile(string xmlFileName)
        {
            XmlFileName = xmlFileName;
            IsValid = false;
            ErrorDescription = null;
            addresses = null;
            institutionElements = null;
            staff = null;

            if (string.IsNullOrEmpty(xmlFileName))
            {
                ErrorDescription = "Es wurde keine XML-Datei angegeben.";
                return false;
            }

            try
            {
                Load(xmlFileName);
                fName = xmlFileName;
                XmlValidator.ValidateDocument(this);
                IsValid = true;
            }
            catch (Exception ex)
            {
                logger.Error(string.Format(CultureInfo.InvariantCulture, "Loading '{0}' failed.", xmlFileName), ex);
                ErrorDescription = string.Format(CultureInfo.CurrentCulture, "Die Datei '{0}' ist ungültig:\n{1}", Path.GetFileName(xmlFileName), ex.Message);
            }

            return IsValid;
        }

        /// <summary>
        /// Gets the major version of the salary declaration standard, e.g. "4", or null.
        /// </summary>
        public string SalaryStandardVersion
        {
            get { return VersionUtils.GetELMStandardMajorVersion(GetVersion); }
        }

        /// <summary>
        /// Gets whether the document is an institution's result rather than a declaration.
        /// </summary>
        public bool ContainsResult
        {
            get { return CountElements("SalaryResult", VersionUtils.GetSalaryDeclarationContainerNS(GetVersion)) > 0; }
        }

        /// <summary>
        /// Gets whether the declaration is addressed to a tax-at-source office.
        /// </summary>
        public bool ContainsTaxAtSource
        {
            get { return Addresses.Any(x => x.Name == InstitutionType.TaxAtSource); }
        }

        /// <summary>
        /// Gets the kind of declaration: a SynchronizeContract request is an AHV or BVG
        /// pre-adjustment, a DeclareSalary request addressed only to tax-at-source offices or only
        /// to BVG institutions is one of those, any other DeclareSalary request is a full ELM
        /// declaration.
        /// </summary>
        public DeclarationType DeclarationType
        {
            get
            {
                var types = Addresses.Select(x => x.Name).Distinct().ToList();
                if (types.Count == 0)
                {
                    return DeclarationType.Unknown;
                }

                if (CountElements("SynchronizeContractRequest", VersionUtils.GetSalaryDeclarationServiceTypesNS(GetVersion)) > 0)
                {
                    return types.Contains(InstitutionType.AhvAvg) ? DeclarationType.AhvPreAdjustment
                        : types.Contains(InstitutionType.BvgLpp) ? DeclarationType.BvgPreAdjustment
                        : DeclarationType.Unknown;
                }

                if (CountElements("DeclareSalaryRequest", VersionUtils.GetSalaryDeclarationServiceTypesNS(GetVersion)) == 0)
                {
                    return DeclarationType.Unknown;
                }

                if (types.All(x => x == InstitutionType.TaxAtSource))
                {
                    return DeclarationType.TaxAtSource;
                }

                return types.All(x => x == InstitutionType.BvgLpp) ? DeclarationType.Bvg : DeclarationType.Elm;
            }
        }

        /// <summary>
        /// Gets one addressee per institution of the company, in document order.
        /// </summary>
        public List<Addressee> Addresses
        {
            get
            {
                if (addresses == null)
                {
                    addresses = new List<Addressee>();
                    institutionElements = new List<XmlElement>();
                    var company = GetVersion == Version.Unknown ? null : GetCompany();
                    var institutions = company == null ? null : company.GetElementsByTagName("Institutions", company.NamespaceURI)[0];
                    if (institutions != null)
                    {
                        foreach (var institution in institutions.ChildNodes.OfType<XmlElement>())
                        {
                            var processByDistributor = ChildText(institution, "ProcessByDistributor");
                            addresses.Add(new Addressee(institution.GetAttribute("institutionID"), institution.LocalName, processByDistributor != null && XmlConvert.ToBoolean(processByDistributor))
                            {
                                InsuranceId = ChildText(institution, "InsuranceID"),
                                InsuranceCompanyName = ChildText(institution, "InsuranceCompanyName"),
                                ContractIdentity = ChildText(institution, "ContractIdentity"),
                                CantonId = ChildText(institution, "CantonID")
                            });
                            institutionElements.Add(institution);
                        }
                    }
                }

                return addresses;
            }
        }

        /// <summary>
        /// Writes the addressees' ProcessByDistributor flags back into the document and its file.
        /// </summary>
        public void ChangeAddressees()
        {
            for (var i = 0; i < Addresses.Count; i++)
            {
                var flag = institutionElements[i].GetElementsByTagName("ProcessByDistributor", institutionElements[i].NamespaceURI)[0];
                flag.InnerText = XmlConvert.ToString(addresses[i].ProcessByDistributor);
            }

            Save(XmlFileName);
        }

        /// <summary>
        /// Gets the persons of the declaration, all chosen for reports at first.
        /// </summary>
        public SortableBindingList<Person> Staff
        {
            get
            {
                if (staff == null)
                {
                    var persons = GetVersion == Version.Unknown ? Enumerable.Empty<XmlElement>() : GetPersons().OfType<XmlElement>();
                    staff = new SortableBindingList<Person>(persons.Select(x => new Person
                    {
                        EmployeeNumber = DescendantText(x, "EmployeeNumber"),
                        LastName = DescendantText(x, "Lastname"),
                        FirstName = DescendantText(x, "Firstname"),
                        Street = DescendantText(x, "Street"),
                        City = DescendantText(x, "City"),
                        Canton = DescendantText(x, "ResidenceCanton"),
                        ProcessByDistributor = true
                    }));
                }

                return staff;
            }
        }

        /// <summary>
        /// Returns the document as indented XML text.
        /// </summary>
        public string XmlFormater()
        {
            var document = new XmlDocument();
            document.LoadXml(OuterXml);
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, settings))
                {
                    document.Save(writer);
                }

                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private bool HasSalaries(string localName)
        {
            return CountElements(localName, VersionUtils.GetSalaryDeclarationNS(GetVersion)) > 0;
        }

        private int CountElements(string localName, string namespaceUri)
        {
            return namespaceUri == null ? 0 : GetElementsByTagName(localName, namespaceUri).Count;
        }

        private static string ChildText(XmlElement element, string localName)
        {
            var child = Utils.GetChildNodeByName(element, localName);
            return child == null ? null : child.InnerText;
        }

        private static string DescendantText(XmlElement element, string localName)
        {
            var descendant = element.GetElementsByTagName(localName, element.NamespaceURI)[0];
            return descendant == null ? null : descendant.InnerText;
        }
    }
}
