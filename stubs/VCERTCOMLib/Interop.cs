// Stand-in for the crypto provider's COM library VCERTCOMLib (its interop types), which can't be
// had here: just the types and members CSignature uses. VCERTClass hands the work on to the
// Validata.PKI stand-in's engine, so both front ends read the same stores.
using System;

namespace VCERTCOMLib
{
    [Flags]
    public enum Init_Flag_t
    {
        INIT_FIND_CERT = 1,
        INIT_ALL_EXPIRED_CERT = 2,
        INIT_ALL_OLD_CERT = 4,
        INIT_LOAD_CRL_LDAP = 8,
        INIT_PUT_CRL_LDAP = 16,
        INIT_LDAP_SIGN = 32,
        INIT_MINIMUM = 64
    }

    public enum SignParamFlag_t
    {
        SIGN_FLATTEN = 1,
        SIGN_SEPARATED = 2
    }

    public enum VerifyParamFlag_t
    {
        VERIFY_FLATTEN = 1,
        VERIFY_SEPARATED = 2,
        VERIFY_NO_CHECK = 4
    }

    [Flags]
    public enum EncryptParamFlag_t
    {
        ENCRYPT_TO_ISSUER_CERT = 1,
        ENCRYPT_NO_PAYLOAD = 2
    }

    public enum DecryptParamFlag_t
    {
        DECRYPT_PAYLOAD = 1
    }

    [Flags]
    public enum FindParamFlag_t
    {
        FIND_BY_SUBJECT = 1,
        FIND_NO_CHECK = 2
    }

    public enum Certinfo_t
    {
        INFO_KEYID = 1,
        INFO_ALL = 255
    }

    public enum IdChoice_t
    {
        ID_KEYID = 1
    }

    public class LocalParamClass
    {
        public string pse;
        public string pincode;
        public string ldap;
        public string localstore;
        public Init_Flag_t flag;
    }

    public interface CertId
    {
        IdChoice_t type { get; set; }
        string keyId { get; set; }
    }

    public class CertIdClass : CertId
    {
        public IdChoice_t type { get; set; }
        public string keyId { get; set; }
    }

    public interface SignParam
    {
        SignParamFlag_t flag { get; set; }
        CertId mycert { get; set; }
    }

    public class SignParamClass : SignParam
    {
        public SignParamFlag_t flag { get; set; }
        public CertId mycert { get; set; }
    }

    public class VerifyParamClass
    {
        public VerifyParamFlag_t flag;
        public int nSignToDelete;
        public Certinfo_t info;
    }

    public class EncryptParamClass
    {
        public Certificate[] Receivers;
        public EncryptParamFlag_t flag;
    }

    public class DecryptParamClass
    {
        public DecryptParamFlag_t flag;
        public Certinfo_t info;
    }

    public class FindParamClass
    {
        public FindParamFlag_t flag;
        public Certinfo_t info;
        public Certificate certTemplate;
    }

    public interface IAltName
    {
        string surname { get; }
        string organizationName { get; }
    }

    public interface ICertificate
    {
        string subject { get; set; }
        string keyId { get; }
        IAltName subjectAltName { get; }
        Certinfo_t fields { get; set; }
    }

    public interface Certificate : ICertificate
    {
    }

    public class CertificateClass : Certificate, IAltName
    {
        internal Validata.PKI.Certificate oCert;

        public CertificateClass()
        {
        }

        internal CertificateClass(Validata.PKI.Certificate aCert)
        {
            oCert = aCert;
            subject = aCert.Subject;
        }

        public string subject { get; set; }
        public Certinfo_t fields { get; set; }

        public string keyId
        {
            get { return oCert == null ? null : oCert.KeyIdentifier; }
        }

        public IAltName subjectAltName
        {
            get { return this; }
        }

        string IAltName.surname
        {
            get { return oCert.SubjectAlternativeName.Surname; }
        }

        string IAltName.organizationName
        {
            get { return oCert.SubjectAlternativeName.OrganizationName; }
        }
    }

    public class SignStatus
    {
        public Certificate cert;
        public DateTime time;
    }
}
