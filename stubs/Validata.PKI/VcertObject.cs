// Stand-in for the crypto provider's .NET library Validata.PKI, which no registry serves: the
// members ClsSignatureNew calls, doing the real work with BouncyCastle (CMS signed and enveloped
// data). It is also the engine underneath the VCERTCOMLib stand-in.
// Stores: "pse://signed/<file>" is the personal store, a PKCS#12 file opened with the PIN;
// "file://<file>" is the local dictionary, a PEM file of certificates; a bare name (a token:
// eToken, ruToken, vdToken, or "My") is the file <name>.p12 in the folder ~/.vcert, since tokens
// are devices this machine lacks. The directory address (ldap://...) is kept and never
// contacted: no directory server is part of this setup.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;

namespace Validata.PKI
{
    public class VcertObject
    {
        [Flags]
        public enum InitializeFlags
        {
            INIT_TYPE_MIN = 1,
            INIT_TYPE_MY_STORE_IO = 2,
            INIT_TYPE_MESSAGE_IO = 4,
            INIT_TYPE_REMOTE_BASE = 8
        }

        private AsymmetricKeyParameter oKey;
        internal X509Certificate oMyCert;
        private List<X509Certificate> lstCerts = new List<X509Certificate>();
        private string sLdap;

        /// <summary>
        /// Opens the personal store (its key too, unless INIT_TYPE_MIN) and the local dictionary.
        /// </summary>
        public void Initialize(string aPse, string aGdbm, string aLdap, string aPin, InitializeFlags aFlags)
        {
            UnInitialize();
            sLdap = aLdap;
            char[] pin = (aPin ?? "").ToCharArray();
            if ((aFlags & InitializeFlags.INIT_TYPE_MIN) == 0)
            {
                OpenStore(aPse, pin, true);
            }
            if (!String.IsNullOrEmpty(aGdbm))
            {
                OpenStore(aGdbm, pin, false);
            }
        }

        public void Initialize(string aName, InitializeFlags aFlags)
        {
            Initialize(aName, null, null, null, aFlags);
        }

        public void UnInitialize()
        {
            oKey = null;
            oMyCert = null;
            lstCerts.Clear();
        }

        private void OpenStore(string aStore, char[] aPin, bool aWithKey)
        {
            if (aStore.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                foreach (X509Certificate cert in new X509CertificateParser().ReadCertificates(File.ReadAllBytes(aStore.Substring(7))))
                {
                    AddCertificate(cert);
                }
                return;
            }
            string sPath = aStore.StartsWith("pse://signed/", StringComparison.OrdinalIgnoreCase)
                ? aStore.Substring(13)
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".vcert", aStore + ".p12");
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            using (FileStream fs = File.OpenRead(sPath))
            {
                store.Load(fs, aPin);
            }
            foreach (string alias in store.Aliases)
            {
                X509Certificate cert = store.GetCertificate(alias).Certificate;
                AddCertificate(cert);
                if (aWithKey && store.IsKeyEntry(alias))
                {
                    oKey = store.GetKey(alias).Key;
                    oMyCert = cert;
                }
            }
        }

        private void AddCertificate(X509Certificate aCert)
        {
            if (!lstCerts.Contains(aCert))
            {
                lstCerts.Add(aCert);
            }
        }

        internal List<X509Certificate> Certificates(bool aValidOnly)
        {
            return lstCerts.Where(c => !aValidOnly || c.IsValidNow).ToList();
        }

        /// <summary>
        /// Finds a receiver's full certificate in the stores by its subject and, when given, its
        /// serial number.
        /// </summary>
        internal X509Certificate Resolve(string aSubject, string aSerialNumber)
        {
            foreach (X509Certificate cert in lstCerts)
            {
                Certificate c = new Certificate(cert);
                if (String.Equals(c.Subject, aSubject, StringComparison.OrdinalIgnoreCase)
                    && (String.IsNullOrEmpty(aSerialNumber) || String.Equals(c.SerialNumber, aSerialNumber, StringComparison.OrdinalIgnoreCase)))
                {
                    return cert;
                }
            }
            throw new CmsException("Сертификат получателя не найден в справочниках: " + aSubject);
        }

        private void NeedKey()
        {
            if (oKey == null)
            {
                throw new CmsException("Закрытый ключ персонального справочника не загружен.");
            }
        }

        internal byte[] Sign(byte[] aData, bool aAttached)
        {
            NeedKey();
            CmsSignedDataGenerator gen = new CmsSignedDataGenerator();
            gen.AddSigner(oKey, oMyCert, CmsSignedGenerator.DigestSha256);
            gen.AddCertificate(oMyCert);
            return gen.Generate(new CmsProcessableByteArray(aData), aAttached).GetEncoded();
        }

        /// <summary>
        /// Checks every signer of the signed data (aDetached holds the content of a detached
        /// signature); with aCheck false the signatures are only read, not checked. The content is
        /// given back when all is well.
        /// </summary>
        internal bool Verify(byte[] aSigned, byte[] aDetached, bool aCheck, out byte[] aContent, out VerifyResultCollection aResults)
        {
            aContent = null;
            aResults = new VerifyResultCollection();
            CmsSignedData sd;
            List<SignerInformation> signers;
            try
            {
                sd = aDetached == null ? new CmsSignedData(aSigned) : new CmsSignedData(new CmsProcessableByteArray(aDetached), aSigned);
                signers = sd.GetSignerInfos().GetSigners().ToList();
            }
            catch (Exception e)
            {
                aResults.Add(new VerifyResult { Description = "Данные не являются подписанными. " + e.Message });
                return false;
            }
            if (signers.Count == 0)
            {
                aResults.Add(new VerifyResult { Description = "Данные не содержат подписей." });
                return false;
            }
            bool bValid = true;
            foreach (SignerInformation si in signers)
            {
                X509Certificate cert = sd.GetCertificates().EnumerateMatches(si.SignerID).FirstOrDefault();
                VerifyResult r = new VerifyResult { Description = "Подпись верна." };
                if (cert != null)
                {
                    r.SignerCertificate = new Certificate(cert);
                }
                Org.BouncyCastle.Asn1.Cms.Attribute time = si.SignedAttributes == null ? null : si.SignedAttributes[CmsAttributes.SigningTime];
                if (time != null)
                {
                    r.Time = Time.GetInstance(time.AttrValues[0]).ToDateTime().ToLocalTime();
                }
                try
                {
                    if (aCheck && (cert == null || !si.Verify(cert)))
                    {
                        r.Description = "Подпись неверна.";
                    }
                }
                catch (Exception e)
                {
                    r.Description = "Подпись неверна. " + e.Message;
                }
                if (r.Description != "Подпись верна.")
                {
                    bValid = false;
                    aResults.Insert(0, r);
                }
                else
                {
                    aResults.Add(r);
                }
            }
            if (bValid && sd.SignedContent != null)
            {
                MemoryStream ms = new MemoryStream();
                sd.SignedContent.Write(ms);
                aContent = ms.ToArray();
            }
            return bValid;
        }

        internal byte[] Encrypt(byte[] aData, IEnumerable<X509Certificate> aReceivers)
        {
            CmsEnvelopedDataGenerator gen = new CmsEnvelopedDataGenerator();
            foreach (X509Certificate cert in aReceivers)
            {
                gen.AddKeyTransRecipient(cert);
            }
            return gen.Generate(new CmsProcessableByteArray(aData), CmsEnvelopedGenerator.Aes256Cbc).GetEncoded();
        }

        /// <summary>
        /// Reads enveloped data, Base64 text or binary.
        /// </summary>
        private static CmsEnvelopedData Envelope(byte[] aData)
        {
            try
            {
                return new CmsEnvelopedData(Convert.FromBase64String(Encoding.ASCII.GetString(aData)));
            }
            catch (FormatException)
            {
                return new CmsEnvelopedData(aData);
            }
        }

        internal byte[] Decrypt(byte[] aData)
        {
            NeedKey();
            RecipientID rid = new RecipientID();
            rid.Issuer = oMyCert.IssuerDN;
            rid.SerialNumber = oMyCert.SerialNumber;
            RecipientInformation ri = Envelope(aData).GetRecipientInfos().GetFirstRecipient(rid);
            if (ri == null)
            {
                throw new CmsException("Данные зашифрованы не на ключ персонального справочника.");
            }
            return ri.GetContent(oKey);
        }

        public CertificateCollection FindCertificates(FindParameters aParms)
        {
            CertificateCollection coll = new CertificateCollection();
            foreach (X509Certificate cert in Certificates((aParms.Flags & FindParameters.FindFlags.FLAGS_VALID_ONLY) != 0))
            {
                coll.Add(new Certificate(cert));
            }
            return coll;
        }

        public void CmsBlkAttSignFile(CmsSignParameters aParms, string aSrcFile, string aDestFile)
        {
            File.WriteAllBytes(aDestFile, Sign(File.ReadAllBytes(aSrcFile), aParms.Envelope));
        }

        /// <summary>
        /// Checks an attached signature; with VERIFY_DELETE the content without the signature is
        /// written to aFileOut.
        /// </summary>
        public bool CmsBlkAttVerifyFile(CmsVerifyParameters aParms, string aFileIn, string aFileOut, out VerifyResultCollection aResults)
        {
            byte[] content;
            bool bValid = Verify(File.ReadAllBytes(aFileIn), null, true, out content, out aResults);
            if (bValid && (aParms.Flags & CmsVerifyParameters.CmsVerifyFlags.VERIFY_DELETE) != 0)
            {
                File.WriteAllBytes(aFileOut, content);
            }
            return bValid;
        }

        public byte[] CmsBlkDetSignMem(CmsSignParameters aParms, byte[] aData)
        {
            return Sign(aData, false);
        }

        public bool CmsBlkDetVerifyMem(CmsVerifyParameters aParms, byte[] aData, byte[] aSign, out byte[] aContent, out VerifyResultCollection aResults)
        {
            return Verify(aSign, aData, true, out aContent, out aResults);
        }

        public void CmsBlkEncryptFile(CmsEncryptParameters aParms, string aFileIn, string aFileOut)
        {
            byte[] data = Encrypt(File.ReadAllBytes(aFileIn), aParms.lstReceivers.Select(c => Resolve(c.Subject, c.SerialNumber)));
            if ((aParms.Flags & CmsEncryptParameters.CmsEncryptFlags.CMS_BASE64_ENCODE) != 0)
            {
                data = Encoding.ASCII.GetBytes(Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks));
            }
            File.WriteAllBytes(aFileOut, data);
        }

        public void CmsStrDecryptFile(CmsDecryptParameters aParms, string aFileIn, string aFileOut)
        {
            File.WriteAllBytes(aFileOut, Decrypt(File.ReadAllBytes(aFileIn)));
        }

        public CmsMsgInfo CmsBlkMsgInfFile(string aFile)
        {
            CmsMsgInfo info = new CmsMsgInfo();
            info.Recipients = Envelope(File.ReadAllBytes(aFile)).GetRecipientInfos().GetRecipients()
                .Select(r => new CmsRecipientInfo { RecipientId = new CmsRecipientId { SerialNum = Certificate.Hex(r.RecipientID.SerialNumber) } })
                .ToArray();
            return info;
        }
    }
}
