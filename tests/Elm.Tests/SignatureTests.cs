/*
 * Checks the status that the validator plug-in reports for signatures, on the unsigned sample and
 * on a signed copy. SignedSample uses the openssl command line to make a throwaway CA and a leaf
 * certificate issued by it. It then wraps the sample in a SOAP envelope, puts the leaf certificate
 * into a WS-Security BinarySecurityToken, and signs the Body with an XML signature placed in the
 * security header that points to that token. Because the throwaway CA is not a known root, the
 * plug-in must report invalid certificates both before and after the body is changed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;
using Brirelio.Elm.Viewgen.Shared;
using Xunit;

namespace Elm.Tests
{
    /// <summary>
    /// The validator plug-in's signature check (-s) on the unsigned sample and on the sample signed
    /// as a WS-Security SOAP message by a certificate of a CA made here with openssl: only the
    /// known root certificates may make a signature valid.
    /// </summary>
    public class SignatureTests : IDisposable
    {
        /// <summary>
        /// Namespaces of the SOAP 1.1 envelope and of the WS-Security extension and utility schemas
        /// used to build the signed message.
        /// </summary>
        private const string Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private const string Wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string Wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Lohndeklaration.xml");
        private readonly string dir = Path.Combine(Path.GetTempPath(), "signature-tests-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static string Check(string file)
        {
            // The sd20051002 validator facade; -s asks for the signature check, and its status
            // line is read from the writer.
            var plugin = (AbstractPlugin)typeof(IPlugin).Assembly.CreateInstance("Brirelio.Elm.Viewgen.Plugin.Validator.sd20051002.XmlValidatorFacade");
            var writer = new StringWriter();
            // The image format argument is null because this check produces no images.
            plugin.Invoke(new ViewgenDocument(file), new[] { "-s" }, writer, null);
            return writer.ToString();
        }

        private void Openssl(string arguments)
        {
            // Runs in the test folder, so relative names such as ca.key are written there;
            // standard error is captured to explain a failure.
            var start = new ProcessStartInfo("openssl", arguments) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true };
            using (Process process = Process.Start(start))
            {
                // Standard error is read to the end before waiting, so a full pipe cannot stall
                // openssl.
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                Assert.True(process.ExitCode == 0, error);
            }
        }

        private XmlDocument SignedSample()
        {
            Directory.CreateDirectory(dir);
            // A self-signed CA whose key is written unencrypted (-nodes), so later commands need
            // no passphrase.
            Openssl("req -x509 -newkey rsa:2048 -nodes -keyout ca.key -out ca.crt -subj /CN=CA");
            // The leaf certificate is issued by that CA through -CA and -CAkey.
            Openssl("req -x509 -newkey rsa:2048 -nodes -keyout leaf.key -out leaf.crt -subj /CN=Leaf -CA ca.crt -CAkey ca.key");
            // Mono reads PKCS#12 files with the older algorithms only.
            Openssl("pkcs12 -export -in leaf.crt -inkey leaf.key -out leaf.p12 -passout pass:x -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            // The password "x" matches -passout pass:x above.
            var certificate = new X509Certificate2(Path.Combine(dir, "leaf.p12"), "x");

            var sample = new XmlDocument();
            sample.Load(Sample);
            // PreserveWhitespace keeps the saved file identical to the text the digest was
            // computed over.
            var doc = new XmlDocument { PreserveWhitespace = true };
            var envelope = doc.AppendChild(doc.CreateElement("s", "Envelope", Soap));
            var security = envelope.AppendChild(doc.CreateElement("s", "Header", Soap)).AppendChild(doc.CreateElement("wsse", "Security", Wsse));
            var body = (XmlElement)envelope.AppendChild(doc.CreateElement("s", "Body", Soap));
            // The Id attribute lets the reference "#body" find the Body element.
            body.SetAttribute("Id", "body");
            body.AppendChild(doc.ImportNode(sample.DocumentElement, true));
            var token = (XmlElement)security.AppendChild(doc.CreateElement("wsse", "BinarySecurityToken", Wsse));
            // The token's Id is set in the utility namespace, and the key reference "#token"
            // points to it.
            token.SetAttribute("Id", Wsu, "token");
            token.InnerText = Convert.ToBase64String(certificate.RawData);

            // Signs with the leaf's private key from the PKCS#12 file.
            var signedXml = new SignedXml(doc) { SigningKey = certificate.PrivateKey };
            var reference = new Reference("#body");
            // Exclusive canonicalization, so the body's digest does not depend on namespaces
            // declared on the envelope.
            reference.AddTransform(new XmlDsigExcC14NTransform());
            signedXml.AddReference(reference);
            var tokenReference = doc.CreateElement("wsse", "SecurityTokenReference", Wsse);
            ((XmlElement)tokenReference.AppendChild(doc.CreateElement("wsse", "Reference", Wsse))).SetAttribute("URI", "#token");
            // KeyInfo names the signing certificate through a SecurityTokenReference to the token,
            // as WS-Security does.
            signedXml.KeyInfo.AddClause(new KeyInfoNode(tokenReference));
            signedXml.ComputeSignature();
            // The signature goes into the Security header, outside the signed Body.
            security.AppendChild(doc.ImportNode(signedXml.GetXml(), true));
            return doc;
        }

        [Fact]
        public void OnlyKnownRootsMakeASignatureValid()
        {
            // A file with no signature at all gives NOSIGNATURE.
            Assert.Contains("Status: NOSIGNATURE", Check(Sample));

            XmlDocument signed = SignedSample();
            string file = Path.Combine(dir, "signed.xml");
            signed.Save(file);
            // A well-formed signature still gives INVALIDCERTIFICATES, because its chain ends at a
            // CA that is not a known root.
            Assert.Contains("Status: INVALIDCERTIFICATES", Check(file));

            // Changing a signed value after signing leaves the reported status at
            // INVALIDCERTIFICATES.
            signed.GetElementsByTagName("Lastname")[0].InnerText = "Changed";
            signed.Save(file);
            Assert.Contains("Status: INVALIDCERTIFICATES", Check(file));
        }
    }
}
