/*
 * Holds the outcome of a signature check: a status plus the signer certificate's issuer and
 * subject texts, with a display string attached to each Status member through
 * StringValueAttribute.
 */
using System;

namespace Brirelio.Elm.Viewgen.Shared
{
    public class SignatureCheckerResult
    {
        public enum Status
        {
            [StringValue("VALID")]
            Valid,
            [StringValue("BROKEN")]
            Broken,
            [StringValue("NOSIGNATURE")]
            NoSignature,
            [StringValue("INVALIDCERTIFICATES")]
            InvalidCertificates
        }; 

        /// <summary>
        /// Empty by default, so the status-only constructor leaves both as empty strings rather
        /// than null.
        /// </summary>
        public readonly String Issuer = String.Empty;
        public readonly String Subject = String.Empty;
        public readonly Status SignatureStatus;

        public SignatureCheckerResult(Status status, String issuer, String subject)
        {
            this.SignatureStatus = status;
            this.Issuer = issuer;
            this.Subject = subject;
        }

        public SignatureCheckerResult(Status status)
        {
            this.SignatureStatus = status;
        }

        public override string ToString()
        {
            // The subject is printed under the label 'Company'.
            return "Status: " + StringEnum.GetStringValue(SignatureStatus) + "   Company: " + Subject + "    Issuer: " + Issuer;
        }
    }

    public class StringValueAttribute : Attribute
    {
        private readonly String value;

        public StringValueAttribute(String value)
        {
            this.value = value;
        }

        public string Value
        {
            get { return value; }
        }
    }
}
