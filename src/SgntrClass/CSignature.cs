/*
 * Wraps a VCERTCOMLib certificate COM object to sign, verify, encrypt and decrypt both files and
 * in-memory byte arrays, as a concrete CSKZIAncestor. The constructor only stores key container
 * paths and the pincode. Init must run before any other member to create and initialize clsVCert,
 * and Uninit releases it. Each operation fills a parameter object with flags, calls the matching
 * clsVCert method and turns any exception into a SignatureException through
 * getPKIErrorTextFromText. The verify methods fill key id, subject and signing time from the first
 * signature status returned. Most overridden base members just forward to the public methods here.
 */
using NewSignEx;
using SKZI;
using System;
using System.Collections.Generic;
using VCERTCOMLib;
using System.IO;

namespace SgntrClass
{
    public class CSignature: SKZI.CSKZIAncestor
    {
        /// <summary>
        /// Null until Init succeeds; every operation below calls through it.
        /// </summary>
        VCERTClass clsVCert;


        string sOpenKeyPath; //Ключевой контейнер для проверки подписи
        string sOpenCryptKeyPath; // для шифрования и расшифровки
        string sSecretKeyPath; // для расшифровки
	    /// <summary>
	    /// Handed to InitializeEx only when non-empty; ignored when Init falls back to the "MY"
	    /// store.
	    /// </summary>
	    string  sPincode ;
        /// <summary>
        /// When true, Init adds INIT_MINIMUM to both flag sets before initializing.
        /// </summary>
        bool bInitMin;

        /// <summary>
        /// The base constructor receives the paths in a different order than this one takes them:
        /// an empty string first, then the secret, fax and crypt paths. The same values are also
        /// kept in the private fields that Init reads.
        /// </summary>
        public CSignature(string aOpenFaxKeyPath, string aOpenCryptKeyPath, string aSecretKeyPath, string aPincode,
            bool aInitMin = false)
            : base("", aSecretKeyPath, aOpenFaxKeyPath, aOpenCryptKeyPath)
        {
            this.sSecretKeyPath = aSecretKeyPath;
            this.sOpenKeyPath = aOpenFaxKeyPath;
            this.sOpenCryptKeyPath = aOpenCryptKeyPath;
            this.sPincode = aPincode;
            this.bInitMin = aInitMin;
        }



        /// <summary>
        /// Two failure stages are reported differently: if the COM object cannot be created, the
        /// result is an ScExceptions with ERROR_NO_VCERT_CLASS; if initialization fails, the result
        /// is a SignatureException whose text is prefixed with the initialization message.
        /// </summary>
        public override void Init()
        {
            try
            {
                clsVCert = new VCERTClass();
            }
            catch (System.Exception Ex)
            {
                throw new ScExceptions(Err.ERROR_NO_VCERT_CLASS, Ex.Message);
            }

            try
            {
                // localFlags apply to local-store initialization. ldapFlags are used instead when
                // a secret key path is set.
                VCERTCOMLib.Init_Flag_t localFlags = VCERTCOMLib.Init_Flag_t.INIT_FIND_CERT |
                    VCERTCOMLib.Init_Flag_t.INIT_ALL_EXPIRED_CERT | VCERTCOMLib.Init_Flag_t.INIT_ALL_OLD_CERT;
                VCERTCOMLib.Init_Flag_t ldapFlags = VCERTCOMLib.Init_Flag_t.INIT_LOAD_CRL_LDAP |
                    VCERTCOMLib.Init_Flag_t.INIT_PUT_CRL_LDAP | VCERTCOMLib.Init_Flag_t.INIT_LDAP_SIGN;

                if (bInitMin)
                {
                    localFlags |= VCERTCOMLib.Init_Flag_t.INIT_MINIMUM;
                    ldapFlags |= VCERTCOMLib.Init_Flag_t.INIT_MINIMUM;
                }


                // With a crypt key path, initialization goes through an explicit LocalParam.
                // Without one, it uses the named "MY" store and localFlags, and the other paths
                // are not used.
                if (!String.IsNullOrEmpty(sOpenCryptKeyPath))
                {

                    VCERTCOMLib.LocalParamClass lp = new LocalParamClass();
                    lp.pse = sOpenCryptKeyPath;
                    if (!String.IsNullOrEmpty(sPincode))
                    {
                        lp.pincode = sPincode;
                    }

                    // The secret key path field doubles as the ldap value here. For example, a
                    // crypt path with an empty secret path gives localFlags and no ldap, while a
                    // non-empty secret path selects ldapFlags and is copied into lp.ldap.
                    if (String.IsNullOrEmpty(sSecretKeyPath))
                    {
                        lp.flag = localFlags;
                    }
                    else
                    {
                        lp.flag = ldapFlags;
                        lp.ldap = sSecretKeyPath;
                    }
                    if (!String.IsNullOrEmpty(sOpenKeyPath))
                    {
                        lp.localstore = sOpenKeyPath;
                    }
                    clsVCert.InitializeEx(lp);
                }
                else
                {
                    clsVCert.Initialize("MY", localFlags);
                }
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                // The Int32 code is narrowed to Int16 in the default unchecked context, keeping
                // only the low 16 bits. For example, 0x80004005 parses to -2147467259 and becomes
                // 0x4005 = 16389.
                throw new SignatureException("Ошибка инициализации. " + "\r\n" + s, (Int16)nErr);
            }
        }

        public override void Uninit()
        {
            // Relies on Init having created clsVCert.
            clsVCert.Uninitialize();
        }




        public void signFile(string aSrcFile, string aDestFile) // подписать файл, результат в aDestFile
        {
            // SIGN_FLATTEN is used here with no mycert set, unlike the memory signing methods,
            // which can name the signer by key id.
            VCERTCOMLib.SignParam lSignPar = new SignParamClass();
            lSignPar.flag = SignParamFlag_t.SIGN_FLATTEN;

            try
            {
                clsVCert.SignFile(lSignPar, aSrcFile, "", aDestFile);
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }

        }

        public void EncryptFile(string aSrcFile, string aDestFile, string abonent)
        {

            // A single receiver is identified by the subject string abonent, and only the
            // INFO_KEYID field is requested. Every encrypt method here uses the same
            // ENCRYPT_TO_ISSUER_CERT | ENCRYPT_NO_PAYLOAD flags.
            EncryptParamClass lCPar = new EncryptParamClass();

            CertificateClass[] Receivers = new CertificateClass[1];
            Receivers[0] = new CertificateClass();

            Receivers[0].subject = abonent;
            Receivers[0].fields = VCERTCOMLib.Certinfo_t.INFO_KEYID;
            lCPar.Receivers = Receivers;

            lCPar.flag = EncryptParamFlag_t.ENCRYPT_TO_ISSUER_CERT | EncryptParamFlag_t.ENCRYPT_NO_PAYLOAD;

            try
            {
                clsVCert.EncryptFile(lCPar, aSrcFile, aDestFile);
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }

        }

        public void Decrypt(string aSrcFile, string aDestFile)
        {
            DecryptParamClass lDPar = new DecryptParamClass();
            // Passed by ref to DecryptFile, which can replace it; the certificate that comes back
            // is not read here, whereas DecryptMem reads its subject.
            Certificate lCert = new CertificateClass();

            lDPar.flag = DecryptParamFlag_t.DECRYPT_PAYLOAD;

            try
            {
                clsVCert.DecryptFile(lDPar, aSrcFile, aDestFile, ref lCert);
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }
        }

        // из памяти
        public void AddSignToMem(byte[] abBuffer, string abonentKeyId, out byte[] abBufferAndSign)
        {
            // Signs abBuffer and returns the data together with the signature in one array
            // (SIGN_FLATTEN); SignMemSeparate differs only in the flag.
            VCERTCOMLib.SignParam lSignPar = new SignParamClass();
            VCERTCOMLib.CertId lCertId = new CertIdClass();
            object ss = new object();

            lSignPar.flag = SignParamFlag_t.SIGN_FLATTEN;
            // An empty key id leaves mycert unset. A null key id throws NullReferenceException
            // here, before the try block, so it is not wrapped in a SignatureException.
            if (abonentKeyId.Length > 0)
            {
                lCertId.type = IdChoice_t.ID_KEYID;
                lCertId.keyId = abonentKeyId;
                lSignPar.mycert = lCertId;
            }

            try{
                clsVCert.SignMem(lSignPar, abBuffer, null, ref ss);
                // The COM call returns the result through a ref object, which is then cast to
                // byte[].
                abBufferAndSign = (byte[])ss;
            }
            catch(System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }

        }

        public void DelSignFromMem(byte[] abBufferAndSign, out byte[] abBuffer, out string sAbonCryptAddr, out string sKeyAlias, out DateTime dtSignDateTime)
        {
            // These defaults are what the caller gets when the first status carries no
            // certificate.
            sAbonCryptAddr = "";
            sKeyAlias = "";
            dtSignDateTime = DateTime.MinValue;


            VerifyParamClass vp = new VerifyParamClass();
            object obj = new object();
            object ss = new object();
            // VERIFY_NO_CHECK together with nSignToDelete = -1 is the same setting xCheckFileCA
            // uses when deleteCA is true. Here ss receives the data that comes back in place of
            // the signed buffer.
            vp.flag = VCERTCOMLib.VerifyParamFlag_t.VERIFY_NO_CHECK;
            vp.nSignToDelete = -1;
            vp.info = VCERTCOMLib.Certinfo_t.INFO_ALL;

            try
            {                
                clsVCert.VerifyMem(vp, null, abBufferAndSign, ref ss, ref obj);

                // obj comes back as an array of status objects, and only index 0 is read. An empty
                // array throws IndexOutOfRangeException inside the try, so it surfaces as a
                // SignatureException.
                object[] arrayStatus = (object[])obj;
                
                object objStatus = arrayStatus[0];
                VCERTCOMLib.SignStatus SignStat = (VCERTCOMLib.SignStatus)objStatus;
                VCERTCOMLib.Certificate cert = SignStat.cert;

                if (cert != null)
                {
                    sAbonCryptAddr = cert.keyId;
                    sKeyAlias = cert.subject;
                    dtSignDateTime = SignStat.time;
                }
                
                abBuffer = (byte[])(ss);
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }
        }

        //reloading 
        public override void SignMemSeparate(byte[] aSrc, out byte[] aCA, string aIDKey)
        {
            // Adapts the base signature (source, out, key id) to the public overload's order
            // (source, key id, out).
            SignMemSeparate(aSrc, aIDKey, out aCA);
        }
        //original
        public void SignMemSeparate(byte[] abBuffer, string abonentKeyId, out byte[] abSign)
        {
            VCERTCOMLib.SignParam lSignPar = new SignParamClass();
            VCERTCOMLib.CertId lCertId = new CertIdClass();
            object ss = new object();

            // SIGN_SEPARATED makes abSign hold only the signature, which is what
            // CheckMemSignSeparate expects along with the original buffer.
            lSignPar.flag = SignParamFlag_t.SIGN_SEPARATED;
            if (abonentKeyId.Length > 0)
            {
                lCertId.type = IdChoice_t.ID_KEYID;
                lCertId.keyId = abonentKeyId;
                lSignPar.mycert = lCertId;
            }

            try
            {
                clsVCert.SignMem(lSignPar, abBuffer, null, ref ss);
                abSign = (byte[])ss;
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }

        }
        public override void CheckMemSeparte(byte[] block, string sign_blockBase64, out string sAbonCryptAddr, out string sKeyAlias, out DateTime adtSignForming)
        {
            // Decoding happens outside any try, so malformed Base64 throws FormatException rather
            // than a SignatureException.
            byte[] sign_block = Convert.FromBase64String(sign_blockBase64);
            CheckMemSignSeparate(block,sign_block,out sAbonCryptAddr,out sKeyAlias, out adtSignForming);
        }
        //original
        public void CheckMemSignSeparate(byte[] aBuffer, byte[] abSign, out string sAbonCryptAddr, out string sKeyAlias, out DateTime dtSignDateTime)
        {

            sAbonCryptAddr = "";
            sKeyAlias = "";
            dtSignDateTime = System.DateTime.MinValue;


            object obj = new object();
            VerifyParamClass vp = new VerifyParamClass();
            // VERIFY_SEPARATED takes the original buffer and the detached signature as separate
            // arguments. Unlike DelSignFromMem, no nSignToDelete is set.
            vp.flag = VCERTCOMLib.VerifyParamFlag_t.VERIFY_SEPARATED;
            vp.info = VCERTCOMLib.Certinfo_t.INFO_ALL;

            try
            {
                // Receives the ref output of VerifyMem, which this method does not read.
                object vers = null;
                clsVCert.VerifyMem(vp, aBuffer, abSign, ref vers, ref obj);

                object[] arrayStatus = (object[])obj;
                object objStatus = arrayStatus[0];

                VCERTCOMLib.SignStatus SignStat = (VCERTCOMLib.SignStatus)objStatus;
                VCERTCOMLib.Certificate cert = SignStat.cert;

                if (cert != null)
                {
                    sAbonCryptAddr = cert.keyId;
                    sKeyAlias = cert.subject;
                    dtSignDateTime = SignStat.time;
                }

            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }
        }

        public void EncryptMem(byte[] abBuffer, string abonent, out byte[] abCryptedBuffer)
        {

            EncryptParamClass lCPar = new EncryptParamClass();
            object ss = new object();

            // Same receiver setup as EncryptFile, but the encrypted result comes back as a byte
            // array.
            CertificateClass[] Receivers = new CertificateClass[1];
            Receivers[0] = new CertificateClass();

            Receivers[0].subject = abonent;
            Receivers[0].fields = VCERTCOMLib.Certinfo_t.INFO_KEYID;
            lCPar.Receivers = Receivers;

            lCPar.flag = EncryptParamFlag_t.ENCRYPT_TO_ISSUER_CERT | EncryptParamFlag_t.ENCRYPT_NO_PAYLOAD;

            try
            {
                clsVCert.EncryptMem(lCPar, abBuffer, ref ss);
                abCryptedBuffer = (byte[])ss;
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }
        }

        public void EncryptMem(byte[] abBuffer, List<string> abonents, out byte[] abCryptedBuffer)
        {
            int i;

            EncryptParamClass lCPar = new EncryptParamClass();
            object ss = new object();

            // One receiver per list entry, in list order. An empty list yields a zero-length
            // receiver array, and a null list throws before the try.
            CertificateClass[] Receivers = new CertificateClass[abonents.Count];
            for (i = 0; i < abonents.Count; i++)
            {
                Receivers[i] = new CertificateClass();
                Receivers[i].subject = abonents[i];
                Receivers[i].fields = VCERTCOMLib.Certinfo_t.INFO_KEYID;
            }
            lCPar.Receivers = Receivers;
            lCPar.flag = EncryptParamFlag_t.ENCRYPT_TO_ISSUER_CERT | EncryptParamFlag_t.ENCRYPT_NO_PAYLOAD;

            try
            {
                clsVCert.EncryptMem(lCPar, abBuffer, ref ss);
                abCryptedBuffer = (byte[])ss;
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }
        }

        public void DecryptMem(byte[] abCryptedBuffer, out byte[] abBuffer, out string sAbonent)
        {
            DecryptParamClass lDPar = new DecryptParamClass();
            Certificate lCert = new CertificateClass();
            object obj = new object();

            lDPar.flag = DecryptParamFlag_t.DECRYPT_PAYLOAD;
            // INFO_KEYID is requested so that lCert comes back filled in; its subject is returned
            // as sAbonent.
            lDPar.info = Certinfo_t.INFO_KEYID;
            try
            {
                clsVCert.DecryptMem(lDPar, abCryptedBuffer, ref obj, ref lCert);
                
                sAbonent = lCert.subject;
                abBuffer = (byte[])(obj);
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }
        }


        //из файла
        public void xCheckFileCA(string fileIn, string fileOut, bool deleteCA, out string sAbonCryptAddr, out string sKeyAlias, out DateTime adtSignForming)
        {
            VerifyParamClass vp = new VerifyParamClass();
            object obj = new object();
            // deleteCA selects VERIFY_NO_CHECK, which is also what DelSignFromMem uses; otherwise
            // VERIFY_FLATTEN is used. Both pass nSignToDelete = -1, and VerifyFile writes fileOut.
            if (deleteCA)
            {
                vp.flag = VCERTCOMLib.VerifyParamFlag_t.VERIFY_NO_CHECK;
            }
            else
            {
                vp.flag = VCERTCOMLib.VerifyParamFlag_t.VERIFY_FLATTEN;
            }
            vp.nSignToDelete = -1;
            vp.info = VCERTCOMLib.Certinfo_t.INFO_ALL;
            sAbonCryptAddr = "";
            sKeyAlias = "";
            adtSignForming = System.DateTime.MinValue;
            try
            {
                clsVCert.VerifyFile(vp, "", fileIn, fileOut, ref obj);

                // As in the memory verifiers, only the first status is read. When it has no
                // certificate, the out values keep the defaults set above.
                object[] arrayStatus = (object[])obj;
                object objStatus = arrayStatus[0];
                VCERTCOMLib.SignStatus SignStat = (VCERTCOMLib.SignStatus)objStatus;
                if (SignStat.cert != null)
                {
                    VCERTCOMLib.ICertificate cert = SignStat.cert;
                    sAbonCryptAddr = cert.keyId;
                    sKeyAlias = cert.subject;
                    adtSignForming = SignStat.time;
                }
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }

        }

        /// <summary>
        /// Pulls a hex code from the text after "HRESULT:" and asks clsVCert for its message. For
        /// example, "... HRESULT: 80004005" gives lErr = -2147467259. If the marker is absent, lErr
        /// stays 1. Any failure returns the raw text: if parsing fails, lErr is still 1; if
        /// GetPKIErrorText fails, lErr keeps the parsed value.
        /// </summary>
        private string getPKIErrorTextFromText(string aText, out Int32 lErr)
        {
            string lErrorBuf = "";
            string lErrTest = "HRESULT:";
            lErr = 1;
            try
            {
                if (aText.IndexOf(lErrTest) >= 0)
                {
                    string lErrString = aText.Substring(aText.IndexOf(lErrTest) + lErrTest.Length);
                    // Everything after the marker must be a hex number once trimmed. Any trailing
                    // text makes Convert throw, which leads to the raw-text return.
                    lErr = System.Convert.ToInt32(lErrString.Trim(), 16);
                }
                clsVCert.GetPKIErrorText(lErr, ref lErrorBuf);

            }
            catch (System.Exception)
            {
                return aText;
            }
            return lErrorBuf;
        }

        public override void SetFileCA(string aFileIn, string aFileOut, string aCertificate)
        {
            // Forwards to signFile, so the result is a flattened signature written to aFileOut.
            signFile(aFileIn, aFileOut);
        }

        public override void CheckFileCA(string aFileIn, string aFileOut, bool deleteCA, out string aCertificate, out string aKeyAlias, out DateTime adt)
        {
            xCheckFileCA(aFileIn, aFileOut, deleteCA, out aCertificate, out aKeyAlias, out adt);
        }

        public override void CheckFileCA(string aFileIn, bool deleteCA, out string sAbonCryptAddr, out string sKeyAlias, out DateTime adtSignForming)
        {
            // Verifies into a sibling file, for example "a.sig" into "a.sig.tmp", then swaps it
            // over the input. The swap happens only when both files exist after the call, so a
            // failed verify throws before anything is touched.
            string sTmp = aFileIn + ".tmp";
            xCheckFileCA(aFileIn, sTmp, deleteCA, out sAbonCryptAddr, out sKeyAlias, out adtSignForming);
            if (File.Exists(sTmp) && File.Exists(aFileIn))
            {
                // Delete-then-Move is needed because File.Move does not overwrite an existing
                // target.
                File.Delete(aFileIn);
                File.Move(sTmp, aFileIn);
            }
        }

        public override void DecryptFile(string aFileIn, string aFileOut)
        {
            Decrypt(aFileIn, aFileOut);
        }

        public override void Decrypt(string aFileIn, string aFileOut, ushort abonent)
        {
            bool bMem = false;
            // Decrypting a file onto itself goes through aFileIn + ".tmp". File.Replace then moves
            // the result over the input while keeping the old file as ".bac", and that backup is
            // deleted right after.
            if (aFileIn == aFileOut)
            {
                aFileOut = aFileIn + ".tmp";
                bMem = true;
            }
            Decrypt(aFileIn, aFileOut);
            if (bMem)
            {
                File.Replace(aFileOut, aFileIn, aFileIn + ".bac");
                File.Delete(aFileIn + ".bac");
            }
        }

        public override void EncryptFile(string aFileIn, string aFileOut, List<CCertificate> alstCertificats)
        {
            EncryptParamClass lCPar = new EncryptParamClass();

            // Each receiver's subject comes from the Certificate string of one CCertificate, in
            // list order.
            CertificateClass[] Receivers = new CertificateClass[alstCertificats.Count];
            for (int i = 0; i < alstCertificats.Count; i++)
            {
                Receivers[i] = new CertificateClass();
                Receivers[i].subject = alstCertificats[i].Certificate;
                Receivers[i].fields = VCERTCOMLib.Certinfo_t.INFO_KEYID;
            }
            lCPar.Receivers = Receivers;
            lCPar.flag = EncryptParamFlag_t.ENCRYPT_TO_ISSUER_CERT | EncryptParamFlag_t.ENCRYPT_NO_PAYLOAD;

            try
            {
                clsVCert.EncryptFile(lCPar, aFileIn, aFileOut);
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException(s, (Int16)nErr);
            }
        }

        public override ushort GetCryptKey(string fileName, IntPtr block, int len, out ushort abonent, out string Seria)
        {
            abonent = 0;
            Seria = "";
            return abonent;
        }

        public override void GetCertList(List<CCertificate> alstCerts)
        {
            // FIND_BY_SUBJECT with an empty template requests INFO_ALL, and FIND_NO_CHECK is set
            // as well.
            VCERTCOMLib.FindParamClass FindPar = new FindParamClass();
            object FoundCerts = null;
            FindPar.flag = FindParamFlag_t.FIND_BY_SUBJECT | FindParamFlag_t.FIND_NO_CHECK;
            FindPar.info = Certinfo_t.INFO_ALL;
            FindPar.certTemplate = new CertificateClass();
            FindPar.certTemplate.fields = Certinfo_t.INFO_ALL;

            try
            {
                clsVCert.FindCert(FindPar, ref FoundCerts);
            }
            catch (System.Exception Err)
            {
                Int32 nErr;
                string s = getPKIErrorTextFromText(Err.Message, out nErr);
                throw new SignatureException("Ошибка получения списка сертификатов." + "\r\n" + s, (Int16)nErr);
            }

            // This cast and the loop run outside the try, so a null or unexpected result throws a
            // plain runtime exception rather than a SignatureException.
            object[] CertArray = (object[])FoundCerts;
            CCertificate oCert;
            foreach (object v in CertArray)
            {
                VCERTCOMLib.ICertificate cert = (VCERTCOMLib.ICertificate)v;
                VCERTCOMLib.IAltName altName = cert.subjectAltName;
                // Found certificates are appended to the caller's list without clearing it first,
                // so calling twice adds duplicates. The second constructor argument is always an
                // empty string.
                oCert = new CCertificate(cert.subject, "", cert.keyId,altName.surname,altName.organizationName);
                alstCerts.Add(oCert);
            }

        }

        public override string GetRegNumFromCert(CCertificate aCertificate)
        {
            string sRegNum = "";

            // Takes the first "O=" value, matched case-insensitively, made of word characters,
            // dots and hyphens. With no match, Groups[1].Value is an empty string, and that is
            // returned.
            System.Text.RegularExpressions.Match matches = System.Text.RegularExpressions.Regex.Match(aCertificate.Certificate, @"O=([\w.-]+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            sRegNum = matches.Groups[1].Value;

            // The prefix check is case-insensitive. For example, "O=UBR5" gives "5", then 5, then
            // "7705", and "O=ubr123" gives "77123". Values without the prefix are returned
            // unchanged. A non-numeric suffix, or nothing after the prefix, makes Convert.ToInt16
            // throw.
            if (sRegNum.ToUpper().StartsWith("UBR"))
            {
                Int32 lrCode = Convert.ToInt16(sRegNum.Substring(3));
                sRegNum = "77" + lrCode.ToString("00");
            }
            return sRegNum;
        }
    }
}
