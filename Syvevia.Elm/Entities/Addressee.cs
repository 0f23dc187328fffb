using System;
using System.Xml.Serialization;
using System.Globalization;
using Syvevia.Elm.Properties;

namespace Syvevia.Elm.Entities
{
	/// <summary>
	/// Recipient of a declaration; identity for comparisons is the full field set checked in
	/// IsSameAddressee, not the reference.
	/// </summary>
	public class Addressee
	{
        InstitutionType type;
        string institutionId;
        bool processByDistributor;
        string insuranceId;
        string insuranceCompanyName;
        string contractIdentity;
        string cantonId;

        public Addressee()
        {
        }

        /// <summary>
        /// Both strings are required; an empty string is rejected like null, with
        /// ArgumentNullException in either case.
        /// </summary>
        public Addressee(string institutionId, string name, bool processByDistributor)
        {
            if (string.IsNullOrEmpty(institutionId))
            {
                throw new ArgumentNullException("institutionId");
            }

            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            this.institutionId = institutionId;
            // The name is not stored; only the InstitutionType parsed from it is kept, so an
            // unrecognised name becomes Unknown.
            this.type = ParseInstitutionType(name);
            this.processByDistributor = processByDistributor;
        }

        /// <summary>
        /// Gets or sets the name of the addressee.
        /// </summary>
        /// <example>
        ///     <RecipientId>public address 1</RecipientId>
        ///     <TransmitSalaryData>
        ///         <EmployeeSSN>999999991</EmployeeSSN>
        ///         <Contribution>
        ///             <EmployeeContributionGroup>
        ///                 <EmployeeContribution>
        ///                     <Amount>1000</Amount>
        ///                 </EmployeeContribution>
        ///             </EmployeeContributionGroup>
        ///         </Contribution>
        ///       </TransmitSalaryData>
        /// </example>
        public InstitutionType Name
        {
            get { return type; }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Gets the id of the institution.
        /// </summary>
        /// <example>
        ///     <RecipientId>public address 1</RecipientId>
        ///     <TransmitSalaryData>
        ///         <EmployeeSSN>999999991</EmployeeSSN>
        ///         <Contribution>
        ///             <EmployeeContributionGroup>
        ///                 <EmployeeContribution>
        ///                     <Amount>1000</Amount>
        ///                 </EmployeeContribution>
        ///             </EmployeeContributionGroup>
        ///         </Contribution>
        ///       </TransmitSalaryData>
        /// </example>
        public string InstitutionId
        {
            get { return institutionId; }
        }

		/// <summary>
		/// Gets a value indicating whether the addressee process his data internally by an intermediary or according to Brirelio.
		/// </summary>
        /// <example>
        ///     <RecipientId>public address 2</RecipientId>
        ///     <OutputSetting>
        ///         <ProcessedByDistributor>true</ProcessedByDistributor>
        ///         <Format>pdf</Format>
        ///     </OutputSetting>
        /// </example>
        public bool ProcessByDistributor
        {
            get { return processByDistributor; }
            set { processByDistributor = value; }
        }
        
        /// <summary>
        /// Gets or sets the id of the insurance.
        /// </summary>
        /// <example>
        ///     <RecipientId>public address 1</RecipientId>
        ///     <TransmitSalaryData>
        ///         <EmployeeSSN>999999991</EmployeeSSN>
        ///         <Uvg>
        ///             <InsuranceId>224</InsuranceId>
        ///             <InsuranceCompanyName>insurance</InsuranceCompanyName>
        ///             <ContractIdentity>contractIdentity</ContractIdentity>
        ///             <Contribution>
        ///                 <EmployeeContributionGroup>
        ///                     <EmployeeContribution>
        ///                         <Amount>1000</Amount>
        ///                     </EmployeeContribution>
        ///                 </EmployeeContributionGroup>
        ///             </Contribution>
        ///         </Uvg>
        ///       </TransmitSalaryData>
        /// </example>
        public string InsuranceId
        {
            get { return insuranceId; }
            set { insuranceId = value; }
        }

        /// <summary>
        /// Gets the name of the insurance company.
        /// </summary>
        public string InsuranceCompanyName
        {
            // Tax, Statistic and TaxAtSource always report a fixed name and ignore the stored
            // value; other types return what was set, possibly null.
            get
            {
                if (type == InstitutionType.Tax)
                    return "Kantonales Steueramt";
                
                if (type == InstitutionType.Statistic)
                    return "Eidgenössisches Statistikamt";

                if (type == InstitutionType.TaxAtSource)
                    return "Quellensteuer";

                return insuranceCompanyName;
            }
            set
            {
                insuranceCompanyName = value;
            }
        }

        /// <summary>
        /// Gets or sets the contract identity.
        /// </summary>
        /// <example>
        /// <RecipientId>public address 1</RecipientId>
        ///     <TransmitSalaryData> 
        ///         <EmployeeSSN>999999991</EmployeeSSN>
        ///         <Uvg>
        ///             <InsuranceId>224</InsuranceId>
        ///             <InsuranceCompanyName>insurance</InsuranceCompanyName>
        ///             <ContractIdentity>contractIdentity</ContractIdentity>
        ///             <Contribution>
        ///                 <EmployeeContributionGroup>
        ///                     <EmployeeContribution>
        ///                         <Amount>1000</Amount>
        ///           </EmployeeContribution>
        ///                 </EmployeeContributionGroup>
        ///             </Contribution>
        ///         </Uvg>
        ///       </TransmitSalaryData>
        /// </example>
        public string ContractIdentity
        {
            get { return contractIdentity; }
            set { contractIdentity = value; }
        }

        /// <summary>
        /// Gets or sets the id of the canton (use only to tax address 1, 2, 19, 25 or 26).
        /// </summary>
        /// <example>
        /// <RecipientId>public address 1</RecipientId>
        ///     <TransmitSalaryData> 
        ///         <EmployeeSSN>999999991</EmployeeSSN>
        ///         <Tax>
        ///             <CantonId>ZG</CantonId>
        ///             <Contribution>
        ///                 <EmployeeContributionGroup>
        ///                     <EmployeeContribution>
        ///                         <Amount>1000</Amount>
        ///           </EmployeeContribution>
        ///                 </EmployeeContributionGroup>
        ///             </Contribution>
        ///         </Tax>
        ///     </TransmitSalaryData>
        /// </example>
        public string CantonId
        {
            get { return cantonId; }
            set { cantonId = value; }
        }

        public override string ToString()
		{
			// Uses the stored company name, so for tax, statistic and tax-at-source addressees
			// this can differ from ToInstitutionDescription. Trim removes the trailing space when
			// cantonId is null or empty.
			return String.Format(CultureInfo.CurrentUICulture, "{0} - {1} {2}", institutionId, insuranceCompanyName, cantonId).Trim();
        }

        public string TypeDescription
        {
            get
            {
                // The text comes from the enum member's description via the converter, so renaming
                // a description changes the displayed text.
                var converter = new Utilities.EnumToStringUsingDescription();
                return converter.ConvertToString(type);
            }
        }

        public string ToInstitutionDescription()
		{
            // Unlike ToString, this goes through InsuranceCompanyName, so fixed office names
            // appear for tax, statistic and tax-at-source types.
            return String.Format(CultureInfo.CurrentUICulture, "{0} - {1} {2}", TypeDescription, InsuranceCompanyName, cantonId).Trim();
		}

        /// <summary>
        /// Matching is case-insensitive, so "AHV-AVS" and "ahv-avs" both give AhvAvg. A null name
        /// throws NullReferenceException, and any unmatched name gives Unknown rather than an
        /// error.
        /// </summary>
        public static InstitutionType ParseInstitutionType(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "ahv-avs":
                    return InstitutionType.AhvAvg;

                case "uvg-laa":
                    return InstitutionType.UvgLaa;

                case "uvgz-laac":
                    return InstitutionType.UvgzLaac;

                case "ktg-amc":
                    return InstitutionType.KtgAmc;

                case "bvg-lpp":
                    return InstitutionType.BvgLpp;

                case "fak-caf":
                    return InstitutionType.FakCaf;

                // Short and long spellings both map to one type.
                case "statistic":
                case "swissfederalstatisticaloffice":
                    return InstitutionType.Statistic;

                case "tax":
                case "cantonaltaxadministration":
                    return InstitutionType.Tax;

                case "taxatsource":
                    return InstitutionType.TaxAtSource;

                default:
                    return InstitutionType.Unknown;
            }
        }

        public bool IsSameAddressee(Addressee addressee)
        {
            return IsSameAddressee(this, addressee);
        }

        /// <summary>
        /// Compares the raw stored company name, not the InsuranceCompanyName getter, so two Tax
        /// addressees with different stored names are not the same. ProcessByDistributor is not
        /// part of the comparison, and a null argument throws.
        /// </summary>
        public static bool IsSameAddressee(Addressee x, Addressee y)
        {
            return
                x.type == y.type &&
                x.institutionId == y.institutionId &&
                x.insuranceId == y.insuranceId &&
                x.insuranceCompanyName == y.insuranceCompanyName &&
                x.contractIdentity == y.contractIdentity &&
                x.cantonId == y.cantonId;
        }
	}

    /// <summary>
    /// Information concerning a contact person inside an organisation (technical contact person or responsible person for release of the report) or in a software provider.
    /// </summary>
    public class PersonalInfo
    {
        /// <summary>
        /// Gets or sets the name of the person releasing the message.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the phone number of the person releasing the message.
        /// </summary>
        public string Phone { get; set; }

        /// <summary>
        /// Gets or sets the Email address (e-mail) of the person releasing the message.
        /// </summary>
        public string Mail { get; set; }
    }
}
