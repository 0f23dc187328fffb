/*
 * Maps each Version member to its schema namespaces, its package name and the major version of the
 * standard. Every method switches on the same four members and returns null for any other value,
 * such as Version.Unknown, so callers must handle null.
 */
namespace Brirelio.Elm.Viewgen.Shared
{
    public class VersionUtils
    {
        public static string GetSalaryDeclarationServiceTypesNS(Version version)
        {
            switch (version)
            {
                case Version.NS20051002:
                    return "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclarationServiceTypes";
                case Version.NS20090803:
                    return "http://www.brirelio.ch/schema/sd/20090803/SalaryDeclarationServiceTypes";
                case Version.NS20130514:
                    return "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationServiceTypes";
                case Version.NS20200220:
                    return "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclarationServiceTypes";
                default:
                    return null;
            }
        }

        /// <summary>
        /// ViewgenDocument.GetVersion probes this namespace to detect a document's version, so a
        /// Version member without a case here can never be detected.
        /// </summary>
        public static string GetSalaryDeclarationContainerNS(Version version)
        {
            switch (version)
            {
                case Version.NS20051002:
                    return "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclarationContainer";
                case Version.NS20090803:
                    return "http://www.brirelio.ch/schema/sd/20090803/SalaryDeclarationContainer";
                case Version.NS20130514:
                    return "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclarationContainer";
                case Version.NS20200220:
                    return "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclarationContainer";
                default:
                    return null;
            }
        }

        /// <summary>
        /// ViewgenDocument looks up Company, TaxSalary and TaxAnnuity elements in this namespace.
        /// </summary>
        public static string GetSalaryDeclarationNS(Version version)
        {
            switch (version)
            {
                case Version.NS20051002:
                    return "http://www.brirelio.ch/schema/sd/20051002/SalaryDeclaration";
                case Version.NS20090803:
                    return "http://www.brirelio.ch/schema/sd/20090803/SalaryDeclaration";
                case Version.NS20130514:
                    return "http://www.brirelio.ch/schema/sd/20130514/SalaryDeclaration";
                case Version.NS20200220:
                    return "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclaration";
                default:
                    return null;
            }
        }

        /// <summary>
        /// The first three members share one TxAB namespace that differs from their own schema
        /// paths; only NS20200220 has a matching one.
        /// </summary>
        public static string GetSalaryDeclarationTxABNS(Version version)
        {
            switch (version)
            {
                case Version.NS20051002:
                case Version.NS20090803:
                case Version.NS20130514:
                    return "http://www.brirelio.ch/schema/sd/20060201/SalaryDeclarationTxAB";
                case Version.NS20200220:
                    return "http://www.brirelio.ch/schema/sd/20200220/SalaryDeclarationTxAB";
                default:
                    return null;
            }
        }
        /// <summary>
        /// For example, NS20130514 gives 'sd20130514'.
        /// </summary>
        public static string PackageFromVersion(Version version)
        {
            switch (version)
            {
                case Version.NS20051002:
                    return "sd20051002";
                case Version.NS20090803:
                    return "sd20090803";
                case Version.NS20130514:
                    return "sd20130514";
                case Version.NS20200220:
                    return "sd20200220";
                default:
                    return null;
            }
        }

        /// <summary>
        /// SignatureChecker.CheckVersion tests whether the version text in the certificate subject
        /// starts with this string; for example, NS20130514 gives '4'.
        /// </summary>
        public static string GetELMStandardMajorVersion(Version version)
        {
            switch (version)
            {
                case Version.NS20051002:
                    return "2";
                case Version.NS20090803:
                    return "3";
                case Version.NS20130514:
                    return "4";
                case Version.NS20200220:
                    return "5";
                default:
                    return null;
            }
        }
    }
}
