using System.Security.Cryptography.X509Certificates;
using Syvevia.Elm.Entities;
using log4net;

namespace Syvevia.Elm.BusinessLogic
{
    /// <summary>
    /// Provides access to the certifictates that are located in the operating system.
    /// </summary>
    public static class CertificateProvider
    {
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Finds the certificate represented by name within the specified store.
        /// </summary>
        /// <param name="storeName"></param>
        /// <param name="certificateThumbprint"></param>
        /// <exception cref="ElmException">Certificate not found</exception>
        /// <returns></returns>
        public static X509Certificate2 FindCertificate(StoreName storeName, string certificateThumbprint)
        {
            try
            {
                // Only the current user's store is searched. Passing true to Find returns only
                // certificates that pass chain validation.
                var store = new X509Store(storeName, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                // No match makes the indexer throw, which is reported as certificate not found.
                var cert = store.Certificates.Find(X509FindType.FindByThumbprint, certificateThumbprint, true)[0];
                // Not reached on failure, so the store is then left open.
                store.Close();

                return cert;
            }
            catch (System.Exception ex)
            {
                logger.Error("Unable to find certificate", ex);
                throw new ElmException("Das Zertifikat wurde nicht gefunden", ex);
            }
        }
    }
}
