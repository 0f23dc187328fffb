using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Syvevia.Elm.Entities;

namespace Brirelio.Elm.Transmitter
{
    /// <summary>
    /// Reads the distributor's requests from files and makes request IDs.
    /// </summary>
    public static class ElmUtils
    {
        /// <summary>
        /// Reads the salary declaration request from a declaration file or from a request file
        /// written by <see cref="ElmProxy"/> (a SOAP envelope, signed or not).
        /// </summary>
        public static DeclareSalaryRequest DeclareSalaryRequestFromFile(string fileName)
        {
            return RequestFromFile<DeclareSalaryRequest>(fileName);
        }

        /// <summary>
        /// Reads the contract synchronisation request from a declaration file or from a request
        /// file written by <see cref="ElmProxy"/>.
        /// </summary>
        public static SynchronizeContractRequest SynchronizeContractRequestFromFile(string fileName)
        {
            return RequestFromFile<SynchronizeContractRequest>(fileName);
        }

        /// <summary>
        /// Gets a new, unique request ID.
        /// </summary>
        public static string GetRandomRequestID()
        {
            return Guid.NewGuid().ToString();
        }

        private static T RequestFromFile<T>(string fileName)
        {
            var document = new XmlDocument();
            document.Load(fileName);

            // The request is the root of a declaration file and the body of a request file.
            var name = typeof(T).Name;
            var request = document.GetElementsByTagName(name, SalaryDeclarationNamespaces.ServiceTypes).OfType<XmlElement>().FirstOrDefault();
            if (request == null)
            {
                throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, "Die Datei '{0}' enthält kein Element '{1}'.", fileName, name));
            }

            return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(request));
        }
    }
}
