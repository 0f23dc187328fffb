/*
 * Verifies the XML digital signature in a ViewgenDocument and classifies it by the certificate
 * that signed it. CheckSignature takes the first dsig Signature and follows its WS-Security
 * SecurityTokenReference to the BinarySecurityToken with the matching wsu:Id. It puts that
 * certificate into the signature's KeyInfo and checks the signature. It then builds a chain with
 * two embedded CA certificates and compares the chain root's thumbprint with two constants. Only a
 * production root, a verifying signature and a certificate subject naming the document's major
 * version give Valid; CheckVersion does the subject test and StripReferenceMarker prepares the
 * reference URI.
 */
using System;
using System.Reflection;
using System.Resources;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Xsl;

namespace Brirelio.Elm.Viewgen.Shared
{
    public class SignatureChecker
    {
        private const string NS_DSIG = "http://www.w3.org/2000/09/xmldsig#";
        private const string NS_SECEXT = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        /// <summary>
        /// Namespace of the BinarySecurityToken elements and of the SecurityTokenReference and
        /// Reference elements inside KeyInfo.
        /// </summary>
        private const string NS_WSSE = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private const string NS_WSU = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private const string SECURITYTOKEN_ELEMENT = "BinarySecurityToken";
        private const string SIGNATURE_ELEMENT = "Signature";
        private const string SECURITYTOKENREFERENCE_ELEMENT = "SecurityTokenReference";
        private const string REFERENCE_ELEMENT = "Reference";
        /// <summary>
        /// Compared with the chain root's Thumbprint by case-sensitive Equals, so the value must
        /// stay as uppercase hex without separators.
        /// </summary>
        private const string THUMBPRINT_ROOTCERT_PROD = "9BD295D3FD221045B473B5348B87BC408FCC0FDE";
        private const string THUMBPRINT_ROOTCERT_TEST = "4595BFE7796CC70F8924D893E42D3F70FCF9122A";
            
        /// <summary>
        /// Main outcomes: NoSignature when there is no Signature or the token reference has no
        /// Reference. InvalidCertificates when the chain cannot be built, the root is the test root
        /// or neither constant, or the version does not match. Broken when a production-rooted
        /// signature fails. Valid only for a production root with a verified signature and matching
        /// version. It throws when no token was matched.
        /// </summary>
        public static SignatureCheckerResult CheckSignature(ViewgenDocument xmlDocument)
        {
            // Only the first Signature in document order is checked; any further ones are ignored.
            var sigElemList = xmlDocument.GetElementsByTagName(SIGNATURE_ELEMENT, NS_DSIG);
            if (sigElemList.Count == 0)
            {
                return new SignatureCheckerResult(SignatureCheckerResult.Status.NoSignature);
            }
            var securitytokenElemList = xmlDocument.GetElementsByTagName(SECURITYTOKEN_ELEMENT, NS_WSSE);
            var signedXml = new CustomIdSignedXml(xmlDocument);
            signedXml.LoadXml((XmlElement)sigElemList[0]);
            X509Certificate2 x509Certificate = null;
            // Only raw XML clauses (KeyInfoNode) are inspected; other clause types are skipped.
            var keyInfoEnumerator = signedXml.KeyInfo.GetEnumerator();
            while (keyInfoEnumerator.MoveNext())
            {                
                var keyInfo = keyInfoEnumerator.Current as System.Security.Cryptography.Xml.KeyInfoNode;
                if (keyInfo != null)
                {
                    var keyInfoElem =keyInfo.Value;
                    // Both local name and namespace must match, so a SecurityTokenReference in
                    // another namespace is ignored.
                    if (keyInfoElem.LocalName.Equals(SECURITYTOKENREFERENCE_ELEMENT) && keyInfoElem.NamespaceURI.Equals(NS_WSSE))
                    {
                        var refElemList = keyInfoElem.GetElementsByTagName(REFERENCE_ELEMENT, NS_WSSE);
                        if (refElemList.Count == 0)
                        {
                            return new SignatureCheckerResult(SignatureCheckerResult.Status.NoSignature);
                        }
                        // Only the first Reference counts; a URI such as '#tok1' becomes 'tok1'
                        // for comparison with each token's wsu:Id.
                        String targetSecurityTokenId = StripReferenceMarker(((XmlElement)refElemList[0]).GetAttribute("URI"));

                        var securityTokenEnumerator = securitytokenElemList.GetEnumerator();
                        if (securityTokenEnumerator != null)
                        {
                            // The first token whose Id matches wins and ends this loop. The outer
                            // loop still walks the original KeyInfo clauses, so a later matching
                            // reference would replace the certificate again.
                            while (securityTokenEnumerator.MoveNext())
                            {
                                var securityToken = securityTokenEnumerator.Current as XmlElement;
                                if (securityToken != null)
                                {
                                    String sourceId = securityToken.GetAttribute("Id", NS_WSU);
                                    if (targetSecurityTokenId.Equals(sourceId))
                                    {
                                        //Found securityToken to verify
                                        x509Certificate =new X509Certificate2(Convert.FromBase64String(securityToken.InnerText));
                                        // The token text has been Base64-decoded into the
                                        // certificate. KeyInfo is replaced by an X509Data clause
                                        // holding it, so the check below uses this certificate's
                                        // public key.
                                        var txSigdata = new System.Security.Cryptography.Xml.KeyInfoX509Data(x509Certificate);
                                        var newKeyInfo = new System.Security.Cryptography.Xml.KeyInfo();
                                        newKeyInfo.AddClause(txSigdata);
                                        signedXml.KeyInfo = newKeyInfo;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            return new SignatureCheckerResult(SignatureCheckerResult.Status.Broken);
                        }
                    }
                }
            }

            AsymmetricAlgorithm key;
            // The result is kept and only consulted after the certificate's root has been
            // classified.
            bool signatureResult = signedXml.CheckSignatureReturningKey(out key);

            X509Chain x509Chain = new X509Chain();

            // This GetManifestResourceStream overload resolves the resource names relative to
            // SignatureChecker's namespace.
            Byte[] buffTest = Utils.ReadToEnd(Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(SignatureChecker), "Security.test-ca.crt"));
            Byte[] buffProd = Utils.ReadToEnd(Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(SignatureChecker), "Security.brirelio-ca.crt"));

            x509Chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(buffTest));
            x509Chain.ChainPolicy.ExtraStore.Add(new X509Certificate2(buffProd));

            // With these settings Build tolerates a root that is not in a trusted store and
            // certificates outside their validity period, and revocation is not checked.
            // Acceptance therefore rests on the thumbprint comparison below.
            x509Chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority | X509VerificationFlags.IgnoreNotTimeValid;
            x509Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                
            // Null when no SecurityTokenReference matched a BinarySecurityToken Id, including a
            // signature with no such KeyInfo clause.
            if (x509Certificate == null)
            {
                throw new java.lang.NullPointerException("x509Certificate was NULL!");
            }

            if (!x509Chain.Build(x509Certificate))
            {
                return new SignatureCheckerResult(SignatureCheckerResult.Status.InvalidCertificates, x509Certificate.Issuer, x509Certificate.Subject);
            }

            // Chain elements run from the signer to the root, so the last one is the topmost
            // certificate Build reached.
            X509Certificate2 rootCert = x509Chain.ChainElements[x509Chain.ChainElements.Count - 1].Certificate;
            if (rootCert.Thumbprint == null)
            {
                throw new Exception("No Thumbprint found!");
            }

            // A root matching neither constant ends in InvalidCertificates with empty issuer and
            // subject.
            bool testCert = rootCert.Thumbprint.Equals(THUMBPRINT_ROOTCERT_TEST);
            bool prodCert = rootCert.Thumbprint.Equals(THUMBPRINT_ROOTCERT_PROD);

            // A test root never yields Valid: both branches return InvalidCertificates, and only
            // the subject text tells whether the signature verified.
            if (testCert)
            {
                if (signatureResult)
                {
                    return new SignatureCheckerResult(SignatureCheckerResult.Status.InvalidCertificates, "TEST-CERTIFICATE!   ." + x509Certificate.Issuer, "TEST-CERTIFICATE OKAY!   ." + x509Certificate.Subject);
                }
                else
                {
                    return new SignatureCheckerResult(SignatureCheckerResult.Status.InvalidCertificates, "TEST-CERTIFICATE!   ." + x509Certificate.Issuer, "TEST-CERTIFICATE but signature is invalid!   ." + x509Certificate.Subject);
                }
            }
            else if (prodCert)
            {
                SignatureCheckerResult retVal = null;
                // A verified production signature is Valid only when the certificate subject
                // carries the document's major version; a failing one is Broken.
                if (signatureResult)
                {
                    if (CheckVersion(x509Certificate.Subject, xmlDocument.GetVersion))
                        retVal = new SignatureCheckerResult(SignatureCheckerResult.Status.Valid, x509Certificate.Issuer, x509Certificate.Subject);
                    else
                        retVal = new SignatureCheckerResult(SignatureCheckerResult.Status.InvalidCertificates, "PRODUCTIVE CERTIFICATE: ." + x509Certificate.Issuer, " *** VERSION MISMATCH ERROR! *** ." + x509Certificate.Subject);
                }
                else
                {
                    retVal = new SignatureCheckerResult(SignatureCheckerResult.Status.Broken, x509Certificate.Issuer, x509Certificate.Subject);
                }
                return retVal;
            } else 
                return new SignatureCheckerResult(SignatureCheckerResult.Status.InvalidCertificates, "", "");
        }


        /// <summary>
        /// Takes the text after the first '=' that follows the first 'OID' in the subject and
        /// checks that it starts with the major version string. For example, with '4.00,...' after
        /// '=' and a version mapping to '4', the result is true. A subject without 'OID', or
        /// without a later '=', gives false.
        /// </summary>
        private static bool CheckVersion(string subject, Version version)
        {
            //subject name should be in the formar: OID.2.16.756.1.1.1.9.2.0=4.00
            //Character '=' is important for the statement:  .StartsWith("="+versionMajor)  as a terminator!!!
            int foundIndex = subject.IndexOf("OID");
            if (foundIndex < 0)
            {
                return false;
            }
            String subs = subject.Substring(foundIndex);
            int foundIndex2 = subs.IndexOf("=");
            if (foundIndex2 < 0)
            {
                return false;
            }
            var versionMajor = VersionUtils.GetELMStandardMajorVersion(version);
            var untilEol = subs.Substring(foundIndex2 + 1);
            return untilEol.StartsWith(versionMajor);
        }


        /// <summary>
        /// Removes a single leading '#' from a same-document reference URI; any other value is
        /// returned as is.
        /// </summary>
        private static String StripReferenceMarker(String str)
        {
            if (str.StartsWith("#"))
            {
                str = str.Substring(1);
            }
            return str;
        }    

    }
}
