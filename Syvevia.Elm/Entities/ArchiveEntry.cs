using System;
using System.Xml.Serialization;
using Syvevia.Elm.BusinessLogic;

namespace Syvevia.Elm.Entities
{
    /// <summary>
    /// One transmitted declaration in the archive. The serialized fields are stored in the entry
    /// file of its archive folder; the declaration, the request files and the dates are read from
    /// the folder itself.
    /// </summary>
    public class ArchiveEntry
    {
        public string DeclarationId { get; set; }

        public string JobKey { get; set; }

        public DateTime TransmissionDate { get; set; }

        public SubmissionMode SubmissionMode { get; set; }

        public bool TestCase { get; set; }

        /// <summary>
        /// Gets or sets the declaration this one replaces, or null.
        /// </summary>
        public string SubstitutedDeclarationId { get; set; }

        /// <summary>
        /// Gets or sets whether no further feedback is expected.
        /// </summary>
        public bool FullyConfirmed { get; set; }

        /// <summary>
        /// Gets or sets the file of the latest institution states.
        /// </summary>
        public string LatestInstitutionFile { get; set; }

        [XmlIgnore]
        public InstitutionStates LatestInstitutionStates { get; set; }

        /// <summary>
        /// Gets or sets the declaration as it was transmitted (ELM.xml).
        /// </summary>
        [XmlIgnore]
        public TransmissionDocument ElmXml { get; set; }

        [XmlIgnore]
        public string ElmXmlSigned { get; set; }

        [XmlIgnore]
        public string ElmXmlEncrypted { get; set; }

        [XmlIgnore]
        public DateTime DateCreated { get; set; }

        [XmlIgnore]
        public DateTime DateChanged { get; set; }

        /// <summary>
        /// Gets the company name of the declaration, or an empty string.
        /// </summary>
        public string Company
        {
            get
            {
                if (ElmXml == null || ElmXml.GetVersion == Brirelio.Elm.Viewgen.Shared.Version.Unknown)
                {
                    return string.Empty;
                }

                var company = ElmXml.GetCompany();
                var name = company == null ? null : company.GetElementsByTagName("HR-RC-Name", company.NamespaceURI)[0];
                return name == null ? string.Empty : name.InnerText;
            }
        }

        public bool IsSubstitution
        {
            get { return !string.IsNullOrEmpty(SubstitutedDeclarationId); }
        }

        public DeclarationType DeclarationType
        {
            get { return ElmXml == null ? DeclarationType.Unknown : ElmXml.DeclarationType; }
        }
    }
}
