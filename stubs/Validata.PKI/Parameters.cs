// Stand-in for the crypto provider's .NET library Validata.PKI (see VcertObject.cs): the
// certificate, parameter and result types that ClsSignatureNew uses.
using System;
using System.Collections.Generic;
using System.Linq;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;

namespace Validata.PKI
{
    public class Certificate
    {
        private X509Certificate oCert;

        public Certificate()
        {
        }

        internal Certificate(X509Certificate aCert)
        {
            oCert = aCert;
            Subject = aCert.SubjectDN.ToString();
            SerialNumber = Hex(aCert.SerialNumber);
        }

        internal static string Hex(BigInteger aValue)
        {
            return aValue.ToString(16).ToUpperInvariant();
        }

        public string Subject { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// The subject key identifier in hex, derived from the public key when the certificate
        /// has no such extension.
        /// </summary>
        public string KeyIdentifier
        {
            get
            {
                Org.BouncyCastle.Asn1.Asn1OctetString ext = oCert.GetExtensionValue(X509Extensions.SubjectKeyIdentifier);
                SubjectKeyIdentifier ski = ext != null
                    ? SubjectKeyIdentifier.GetInstance(X509ExtensionUtilities.FromExtensionValue(ext))
                    : new SubjectKeyIdentifierStructure(oCert.GetPublicKey());
                return Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(ski.GetKeyIdentifier()).ToUpperInvariant();
            }
        }

        public AlternativeName SubjectAlternativeName
        {
            get { return new AlternativeName(oCert.SubjectDN); }
        }

        public DateTime NotBeforePrivate
        {
            get
            {
                PrivateKeyUsagePeriod period = Period();
                return period != null && period.NotBefore != null ? period.NotBefore.ToDateTime() : oCert.NotBefore;
            }
        }

        public DateTime NotAfterPrivate
        {
            get
            {
                PrivateKeyUsagePeriod period = Period();
                return period != null && period.NotAfter != null ? period.NotAfter.ToDateTime() : oCert.NotAfter;
            }
        }

        private PrivateKeyUsagePeriod Period()
        {
            Org.BouncyCastle.Asn1.Asn1OctetString ext = oCert.GetExtensionValue(X509Extensions.PrivateKeyUsagePeriod);
            return ext == null ? null : PrivateKeyUsagePeriod.GetInstance(X509ExtensionUtilities.FromExtensionValue(ext));
        }
    }

    /// <summary>
    /// The subject's surname (SURNAME) and organization (O).
    /// </summary>
    public class AlternativeName
    {
        private X509Name oName;

        internal AlternativeName(X509Name aName)
        {
            oName = aName;
        }

        public string Surname
        {
            get { return oName.GetValueList(X509Name.Surname).FirstOrDefault() ?? ""; }
        }

        public string OrganizationName
        {
            get { return oName.GetValueList(X509Name.O).FirstOrDefault() ?? ""; }
        }
    }

    public class CertificateCollection : List<Certificate>
    {
    }

    public class FindParameters
    {
        [Flags]
        public enum FindFlags
        {
            FLAGS_VALID_ONLY = 1
        }

        public FindFlags Flags { get; set; }
    }

    public class CmsSignParameters
    {
        /// <summary>
        /// True: the signed data holds the content (attached signature).
        /// </summary>
        public bool Envelope { get; set; }
    }

    public class CmsVerifyParameters
    {
        [Flags]
        public enum CmsVerifyFlags
        {
            VERIFY_DELETE = 1,
            VERIFY_CHECK_TIMESTAMP = 2
        }

        public CmsVerifyFlags Flags { get; set; }

        public int SignToDelete { get; set; }
    }

    public class VerifyResult
    {
        public Certificate SignerCertificate { get; set; }

        /// <summary>
        /// The signing time.
        /// </summary>
        public DateTime Time { get; set; }

        public string Description { get; set; }
    }

    public class VerifyResultCollection : List<VerifyResult>
    {
    }

    public class CmsEncryptParameters
    {
        [Flags]
        public enum CmsEncryptFlags
        {
            CMS_DETACHED = 1,
            CMS_BASE64_ENCODE = 2
        }

        internal List<Certificate> lstReceivers = new List<Certificate>();

        public CmsEncryptFlags Flags { get; set; }

        public void AddReceivers(Certificate[] aReceivers)
        {
            lstReceivers.AddRange(aReceivers);
        }
    }

    public class CmsDecryptParameters
    {
    }

    public class CmsMsgInfo
    {
        public CmsRecipientInfo[] Recipients { get; set; }
    }

    public class CmsRecipientInfo
    {
        public CmsRecipientId RecipientId { get; set; }
    }

    public class CmsRecipientId
    {
        /// <summary>
        /// The recipient certificate's serial number, in the form of Certificate.SerialNumber.
        /// </summary>
        public string SerialNum { get; set; }
    }
}
