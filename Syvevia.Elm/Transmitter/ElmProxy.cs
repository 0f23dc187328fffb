using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.ServiceModel;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Brirelio.Elm.Viewgen.Shared;
using Syvevia.Elm.Entities;

namespace Brirelio.Elm.Transmitter
{
    /// <summary>
    /// Client of the distributor's web service: each operation is sent as a SOAP 1.1 envelope over
    /// HTTP(S). With <see cref="System.Net.Security.ProtectionLevel.Sign"/> the body is signed with the
    /// client certificate (WS-Security: binary security token and XML signature), with
    /// EncryptAndSign it is then also encrypted for the service certificate (XML encryption, the
    /// key in an encrypted key block). Every call keeps its messages in files named after
    /// <see cref="RequestFilename"/> and <see cref="ResponseFilename"/> with the call's time stamp
    /// appended, so repeated calls never overwrite each other. The request file holds the message
    /// before encryption, the response file the answer after decryption (a SOAP fault is thrown
    /// as <see cref="FaultException"/> instead). Offline, the message as it would be sent is
    /// written beside the request file, under a name that ends in "_encrypted", and nothing is
    /// sent.
    /// </summary>
    public class ElmProxy
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string WsseNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string WsuNamespace = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string X509TokenType = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-x509-token-profile-1.0#X509v3";
        private const string Base64Encoding = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-soap-message-security-1.0#Base64Binary";

        private static readonly XmlSerializer errorResponseSerializer = new XmlSerializer(typeof(ErrorResponseType), new XmlRootAttribute("ErrorResponse") { Namespace = SalaryDeclarationNamespaces.ConsumerServiceTypes });

        private Func<X509Certificate2> findClientCertificate;
        private Func<X509Certificate2> findServiceCertificate;
        private X509Certificate2 clientCertificate;
        private X509Certificate2 serviceCertificate;

        public ElmProxy()
        {
            Online = true;
        }

        /// <summary>
        /// Gets or sets the proxy server every request goes through; null uses the system's.
        /// </summary>
        public static IWebProxy TransportProxy { get; set; }

        /// <summary>
        /// Gets or sets the address of the service.
        /// </summary>
        public Uri Uri { get; set; }

        public ProtectionLevel ProtectionLevel { get; set; }

        /// <summary>
        /// Gets or sets whether requests are sent; offline, the request files are written and every
        /// operation returns null.
        /// </summary>
        public bool Online { get; set; }

        public string RequestFilename { get; set; }

        public string ResponseFilename { get; set; }

        /// <summary>
        /// Gets or sets the handler that hears of every deviation of a request or a response from
        /// the schemas.
        /// </summary>
        public ValidationEventHandler ValidationHandler { get; set; }

        /// <summary>
        /// Names the certificate that signs requests and decrypts responses; it is looked up when it
        /// is first needed.
        /// </summary>
        public void SetClientCertificate(StoreLocation storeLocation, StoreName storeName, X509FindType findType, object findValue)
        {
            clientCertificate = null;
            findClientCertificate = () => FindCertificate(storeLocation, storeName, findType, findValue);
        }

        /// <summary>
        /// Names the service's certificate, for which requests are encrypted and against which
        /// signed responses are checked; it is looked up when it is first needed.
        /// </summary>
        public void SetServiceCertificate(StoreLocation storeLocation, StoreName storeName, X509FindType findType, object findValue)
        {
            serviceCertificate = null;
            findServiceCertificate = () => FindCertificate(storeLocation, storeName, findType, findValue);
        }

        public PingResponse Ping(PingRequest request)
        {
            return Invoke<PingResponse>("Ping", request);
        }

        public CheckInteroperabilityResponse CheckInteroperability(CheckInteroperabilityRequest request)
        {
            return Invoke<CheckInteroperabilityResponse>("CheckInteroperability", request);
        }

        public DeclareSalaryResponse DeclareSalary(DeclareSalaryRequest request)
        {
            return Invoke<DeclareSalaryResponse>("DeclareSalary", request);
        }

        public SynchronizeContractResponse SynchronizeContract(SynchronizeContractRequest request)
        {
            return Invoke<SynchronizeContractResponse>("SynchronizeContract", request);
        }

        public GetStatusFromDeclareSalaryResponse GetStatusFromDeclareSalary(GetStatusFromDeclareSalaryRequest request)
        {
            return Invoke<GetStatusFromDeclareSalaryResponse>("GetStatusFromDeclareSalary", request);
        }

        public GetStatusFromSynchronizeContractResponse GetStatusFromSynchronizeContract(GetStatusFromSynchronizeContractRequest request)
        {
            return Invoke<GetStatusFromSynchronizeContractResponse>("GetStatusFromSynchronizeContract", request);
        }

        public GetResultFromDeclareSalaryResponse GetResultFromDeclareSalary(GetResultFromDeclareSalaryRequest request)
        {
            return Invoke<GetResultFromDeclareSalaryResponse>("GetResultFromDeclareSalary", request);
        }

        public GetResultFromSynchronizeContractResponse GetResultFromSynchronizeContract(GetResultFromSynchronizeContractRequest request)
        {
            return Invoke<GetResultFromSynchronizeContractResponse>("GetResultFromSynchronizeContract", request);
        }

        private X509Certificate2 ClientCertificate
        {
            get { return clientCertificate ?? (clientCertificate = Find(findClientCertificate)); }
        }

        private X509Certificate2 ServiceCertificate
        {
            get { return serviceCertificate ?? (serviceCertificate = Find(findServiceCertificate)); }
        }

        private T Invoke<T>(string action, object request) where T : class
        {
            var envelope = CreateEnvelope(request);
            ElmValidator.Validate(Message(envelope), ValidationHandler);

            if (ProtectionLevel != ProtectionLevel.None)
            {
                Sign(envelope);
            }

            var stamp = "_" + DateTime.Now.ToString("yyyyMMddHHmmssfffffff", CultureInfo.InvariantCulture);
            Save(envelope, RequestFilename, stamp);

            if (ProtectionLevel == ProtectionLevel.EncryptAndSign)
            {
                Encrypt(envelope);
            }

            if (!Online)
            {
                Save(envelope, RequestFilename, stamp + "_encrypted");
                return null;
            }

            var answer = Send(action, envelope);
            Decrypt(answer);
            var message = Message(answer);
            if (message == null)
            {
                throw new CommunicationException("Die Antwort des Dienstes enthält keine Nachricht.");
            }

            if (message.LocalName == "Fault" && message.NamespaceURI == SoapNamespace)
            {
                throw ToFaultException(message);
            }

            CheckSignature(answer);
            Save(answer, ResponseFilename, stamp);
            ElmValidator.Validate(message, ValidationHandler);
            return (T)new XmlSerializer(typeof(T)).Deserialize(new XmlNodeReader(message));
        }

        /// <summary>
        /// Puts the request into a SOAP body. The envelope is indented once, before any signature,
        /// and from then on kept as it is, so the files are readable and signatures stay valid.
        /// </summary>
        private static XmlDocument CreateEnvelope(object request)
        {
            var payload = new XmlDocument();
            using (var writer = payload.CreateNavigator().AppendChild())
            {
                new XmlSerializer(request.GetType()).Serialize(writer, request);
            }

            var envelope = new XmlDocument();
            var body = envelope.AppendChild(envelope.CreateElement("s", "Envelope", SoapNamespace)).AppendChild(envelope.CreateElement("s", "Body", SoapNamespace));
            body.AppendChild(envelope.ImportNode(payload.DocumentElement, true));

            using (var text = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                {
                    envelope.Save(writer);
                }

                text.Position = 0;
                var result = new XmlDocument { PreserveWhitespace = true };
                result.Load(text);
                return result;
            }
        }

        private static XmlElement Body(XmlDocument envelope)
        {
            return envelope.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "Body" && x.NamespaceURI == SoapNamespace);
        }

        private static XmlElement Message(XmlDocument envelope)
        {
            var body = Body(envelope);
            return body == null ? null : body.ChildNodes.OfType<XmlElement>().FirstOrDefault();
        }

        /// <summary>
        /// Adds a WS-Security header with the client certificate as binary security token and an
        /// XML signature over the body (exclusive canonicalisation, RSA-SHA256).
        /// </summary>
        private void Sign(XmlDocument envelope)
        {
            var certificate = ClientCertificate;
            var body = Body(envelope);
            var bodyId = "Body-" + Guid.NewGuid().ToString("N");
            var tokenId = "X509-" + Guid.NewGuid().ToString("N");
            body.SetAttributeNode(envelope.CreateAttribute("wsu", "Id", WsuNamespace)).Value = bodyId;

            var security = envelope.CreateElement("wsse", "Security", WsseNamespace);
            security.SetAttributeNode(envelope.CreateAttribute("s", "mustUnderstand", SoapNamespace)).Value = "1";
            var token = (XmlElement)security.AppendChild(envelope.CreateElement("wsse", "BinarySecurityToken", WsseNamespace));
            token.SetAttributeNode(envelope.CreateAttribute("wsu", "Id", WsuNamespace)).Value = tokenId;
            token.SetAttribute("ValueType", X509TokenType);
            token.SetAttribute("EncodingType", Base64Encoding);
            token.InnerText = Convert.ToBase64String(certificate.RawData);
            var header = envelope.CreateElement("s", "Header", SoapNamespace);
            header.AppendChild(security);
            envelope.DocumentElement.InsertBefore(header, body);

            var signedXml = new CustomIdSignedXml(envelope) { SigningKey = certificate.GetRSAPrivateKey() };
            signedXml.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigExcC14NTransformUrl;
            signedXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA256Url;
            var reference = new Reference("#" + bodyId) { DigestMethod = SignedXml.XmlDsigSHA256Url };
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);

            var tokenReference = envelope.CreateElement("wsse", "SecurityTokenReference", WsseNamespace);
            var tokenLink = (XmlElement)tokenReference.AppendChild(envelope.CreateElement("wsse", "Reference", WsseNamespace));
            tokenLink.SetAttribute("URI", "#" + tokenId);
            tokenLink.SetAttribute("ValueType", X509TokenType);
            signedXml.KeyInfo.AddClause(new KeyInfoNode(tokenReference));

            signedXml.ComputeSignature();
            security.AppendChild(envelope.ImportNode(signedXml.GetXml(), true));
        }

        /// <summary>
        /// Replaces the body's content by its encryption (AES-256) and puts the key, encrypted for
        /// the service certificate (RSA-OAEP), in front of the security header.
        /// </summary>
        private void Encrypt(XmlDocument envelope)
        {
            var certificate = ServiceCertificate;
            var body = Body(envelope);
            var dataId = "ED-" + Guid.NewGuid().ToString("N");
            using (var aes = new AesManaged { KeySize = 256 })
            {
                var data = new EncryptedData { Id = dataId, Type = EncryptedXml.XmlEncElementContentUrl, EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url) };
                data.CipherData.CipherValue = new EncryptedXml().EncryptData(body, aes, true);

                var key = new EncryptedKey { EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncRSAOAEPUrl) };
                key.CipherData.CipherValue = EncryptedXml.EncryptKey(aes.Key, certificate.GetRSAPublicKey(), true);
                key.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
                key.AddReference(new DataReference("#" + dataId));

                EncryptedXml.ReplaceElement(body, data, true);
                var security = envelope.GetElementsByTagName("Security", WsseNamespace).OfType<XmlElement>().First();
                security.InsertAfter(envelope.ImportNode(key.GetXml(), true), security.FirstChild);
            }
        }

        /// <summary>
        /// Decrypts what the service encrypted for the client certificate.
        /// </summary>
        private void Decrypt(XmlDocument envelope)
        {
            foreach (var keyElement in envelope.GetElementsByTagName("EncryptedKey", EncryptedXml.XmlEncNamespaceUrl).OfType<XmlElement>().ToList())
            {
                var key = new EncryptedKey();
                key.LoadXml(keyElement);
                using (var aes = new AesManaged { Key = EncryptedXml.DecryptKey(key.CipherData.CipherValue, ClientCertificate.GetRSAPrivateKey(), true) })
                {
                    foreach (var reference in key.ReferenceList.OfType<DataReference>())
                    {
                        var element = new CustomIdSignedXml(envelope).GetIdElement(envelope, reference.Uri.TrimStart('#'));
                        var data = new EncryptedData();
                        data.LoadXml(element);
                        var encryptedXml = new EncryptedXml();
                        encryptedXml.ReplaceData(element, encryptedXml.DecryptData(data, aes));
                    }
                }

                keyElement.ParentNode.RemoveChild(keyElement);
            }
        }

        /// <summary>
        /// A signed response must carry a valid signature of the service certificate.
        /// </summary>
        private void CheckSignature(XmlDocument envelope)
        {
            var signature = envelope.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl).OfType<XmlElement>().FirstOrDefault();
            if (signature == null)
            {
                return;
            }

            var signedXml = new CustomIdSignedXml(envelope);
            signedXml.LoadXml(signature);
            if (!signedXml.CheckSignature(ServiceCertificate, true))
            {
                throw new CryptographicException("Die Signatur der Antwort des Dienstes ist ungültig.");
            }
        }

        private XmlDocument Send(string action, XmlDocument envelope)
        {
            var request = (HttpWebRequest)WebRequest.Create(Uri);
            request.Method = "POST";
            request.ContentType = "text/xml; charset=utf-8";
            request.Headers.Add("SOAPAction", "\"" + SalaryDeclarationNamespaces.ServiceTypes + "/" + action + "\"");
            if (TransportProxy != null)
            {
                request.Proxy = TransportProxy;
            }

            var bytes = ToBytes(envelope);
            request.ContentLength = bytes.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(bytes, 0, bytes.Length);
            }

            try
            {
                using (var response = request.GetResponse())
                {
                    return Load(response);
                }
            }
            catch (WebException ex)
            {
                // A SOAP fault comes with an error status; its envelope is the answer.
                if (ex.Response == null || ex.Response.ContentType == null || !ex.Response.ContentType.Contains("xml"))
                {
                    throw;
                }

                using (ex.Response)
                {
                    return Load(ex.Response);
                }
            }
        }

        private static XmlDocument Load(WebResponse response)
        {
            var answer = new XmlDocument { PreserveWhitespace = true };
            using (var stream = response.GetResponseStream())
            {
                answer.Load(stream);
            }

            return answer;
        }

        /// <summary>
        /// A fault whose detail holds an error response gives a FaultException of that response;
        /// any other gives a plain FaultException with the fault's reason.
        /// </summary>
        private static FaultException ToFaultException(XmlElement fault)
        {
            var faultCode = fault["faultcode"] == null ? "Server" : fault["faultcode"].InnerText;
            var code = new FaultCode(faultCode.Substring(faultCode.IndexOf(':') + 1));
            var reason = new FaultReason(fault["faultstring"] == null ? string.Empty : fault["faultstring"].InnerText);
            var detail = fault["detail"] == null ? null : fault["detail"].ChildNodes.OfType<XmlElement>().FirstOrDefault(x => x.LocalName == "ErrorResponse" && x.NamespaceURI == SalaryDeclarationNamespaces.ConsumerServiceTypes);
            if (detail == null)
            {
                return new FaultException(reason, code);
            }

            return new FaultException<ErrorResponseType>((ErrorResponseType)errorResponseSerializer.Deserialize(new XmlNodeReader(detail)), reason, code);
        }

        private static void Save(XmlDocument document, string fileName, string suffix)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }

            var stamped = Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + suffix + Path.GetExtension(fileName));
            File.WriteAllBytes(stamped, ToBytes(document));
        }

        private static byte[] ToBytes(XmlDocument document)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
                {
                    document.Save(writer);
                }

                return stream.ToArray();
            }
        }

        private static X509Certificate2 Find(Func<X509Certificate2> find)
        {
            if (find == null)
            {
                throw new InvalidOperationException("Es ist kein Zertifikat angegeben.");
            }

            return find();
        }

        private static X509Certificate2 FindCertificate(StoreLocation storeLocation, StoreName storeName, X509FindType findType, object findValue)
        {
            var store = new X509Store(storeName, storeLocation);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                var found = store.Certificates.Find(findType, findValue, false);
                if (found.Count == 0)
                {
                    throw new CryptographicException(string.Format(CultureInfo.CurrentCulture, "Das Zertifikat '{0}' wurde im Zertifikatspeicher {1} ({2}) nicht gefunden.", findValue, storeName, storeLocation));
                }

                return found[0];
            }
            finally
            {
                store.Close();
            }
        }
    }
}
