/*
 * Wraps a certificate context object so that files and memory blocks can be signed, verified,
 * encrypted and decrypted, and so that certificates can be listed, through the base class's
 * overridable methods. Init must run first, because it creates the ctx field that every operation
 * calls through; Uninit releases it. Each operation builds a parameters object, calls ctx, and
 * rethrows ScExceptions raised inside unchanged. Other failures are wrapped in ScExceptions with
 * an Err code and the inner message. Several overrides only reorder arguments and forward to
 * public methods, and CheckFileCA verifies into a temporary file that then replaces the input.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Validata.PKI;
using System.IO;
using NewSignEx;
using SKZI;

namespace SgntrClass2020
{
    public class ClsSignatureNew : CSKZIAncestor
    {
        /// <summary>
        /// Settings kept from the constructor for Init to pass to ctx.Initialize; the base
        /// constructor also receives aLdap, aGdbm and aPse, with an empty string as its first
        /// argument.
        /// </summary>
        string sGdbm;
        string sPse;
        string sLdap;
        string sPin;
        /// <summary>
        /// When true, Init adds INIT_TYPE_MIN to whichever flag set it chose.
        /// </summary>
        bool bInitMin;
        public ClsSignatureNew(string aGdbm, string aPse, string aLdap, string aPin, bool aInitMin = false)
            : base("", aLdap, aGdbm, aPse)
        {
            this.sGdbm = aGdbm;
            this.sPse = aPse;
            this.sLdap = aLdap;
            this.sPin = aPin;
            this.bInitMin = aInitMin;
        }

        /// <summary>
        /// Created by Init and shared by every operation, so it must be set by a successful Init
        /// before any of them runs.
        /// </summary>
        VcertObject ctx;
        override public void Init()
        {
            ctx = new VcertObject();
            VcertObject.InitializeFlags flags; 
            // The flag set depends only on whether sLdap is empty: null or "" gives REMOTE_BASE |
            // MESSAGE_IO | MY_STORE_IO, and any other value gives MY_STORE_IO alone.
            if (String.IsNullOrEmpty(this.sLdap)) 
            {
                flags = VcertObject.InitializeFlags.INIT_TYPE_REMOTE_BASE | VcertObject.InitializeFlags.INIT_TYPE_MESSAGE_IO | VcertObject.InitializeFlags.INIT_TYPE_MY_STORE_IO;
            }
            
            else
            {
                flags = VcertObject.InitializeFlags.INIT_TYPE_MY_STORE_IO; 
            }
            if (this.bInitMin)
            {
                flags |= VcertObject.InitializeFlags.INIT_TYPE_MIN;
            }
            
            try
            {
                
                
                // With a PSE value, all four settings go to Initialize; without one, the context
                // is opened on the store named "My" with only the flags.
                if (!String.IsNullOrEmpty(this.sPse))
                {
                    
                    ctx.Initialize(this.sPse, this.sGdbm, this.sLdap, this.sPin, flags);
                }
                else
                {
                    
                    
                    ctx.Initialize("My", flags);
                }
            }
            catch (Exception err)
            {
                // Resetting ctx to null makes Uninit skip UnInitialize for a context that never
                // initialized.
                ctx = null;
                throw new ScExceptions(Err.ERROR_INIT, err.Message);
            }
        }

        override public void Uninit() 
        {
            // Uninit does nothing if Init was never called or failed.
            if(ctx!=null)
            {
                ctx.UnInitialize();
            }
        }

        /// <summary>
        /// Получить информацию о получателях зашифрованного файла
        /// </summary>
        /// <param name="aFile"></param>
        /// <returns></returns>
        public string EncryptedInfoFile(string aFile)
        {
            // Builds one line per recipient, e.g. serials A1 and B2 give "<A1>\r\n<B2>\r\n".
            StringBuilder sb = new StringBuilder();
            
            try
            {
                CmsMsgInfo msgInfo = ctx.CmsBlkMsgInfFile(aFile);

                // A null message, null recipients or zero recipients all end as ERROR_ENCRYPT;
                // that exception passes the ScExceptions catch below unchanged.
                if (msgInfo == null || msgInfo.Recipients == null || msgInfo.Recipients.Length == 0)
                {
                    throw new ScExceptions(Err.ERROR_ENCRYPT, "Отсутствует информация об абонентах шифрования.");
                }

                foreach (CmsRecipientInfo r in msgInfo.Recipients)
                {
                    sb.Append("<");
                    sb.Append(r.RecipientId.SerialNum);
                    sb.Append(">\r\n");
                }                    
                
                return sb.ToString();
            }
            catch (ScExceptions e)
            {
                // Rethrown as is so the specific error code survives; only other exception types
                // are rewrapped by the next catch.
                throw e;
            }
            catch (Exception err)
            {
                throw new ScExceptions(Err.ERROR_ENCRYPT, "Ошибка проверки информации об абонентах для шифрования.\r\n" + err.Message);
            }
           
        }

        /// <summary>
        /// Отформировать КА
        /// </summary>
        /// <param name="aSrcFile"></param>
        /// <param name="aDestFile"></param>
        public void signFile(string aSrcFile, string aDestFile)
        {
            CmsSignParameters parms = new CmsSignParameters();
            // Envelope is the only parameter set before signing aSrcFile into aDestFile; any
            // exception, including ScExceptions, becomes ERROR_SIGN.
            parms.Envelope = true;
           
            try
            {
                ctx.CmsBlkAttSignFile(parms, aSrcFile, aDestFile);
            }
            catch (Exception e)
            {
                throw new ScExceptions(Err.ERROR_SIGN, "Ошибка установки КА.\r\n" + e.Message);            
            }
        }

        public void xCheckFileCA(string fileIn, string fileOut, bool deleteCA, out string sAbonCryptAddr, out string sKeyAlias, out DateTime adtSignForming)
        {
            CmsVerifyParameters parms = new CmsVerifyParameters();
            VerifyResultCollection result;
            
            // Flags start at 0, and VERIFY_DELETE is added only for deleteCA, while
            // VERIFY_CHECK_TIMESTAMP is always added; e.g. deleteCA false gives just
            // VERIFY_CHECK_TIMESTAMP. SignToDelete is 1 in both cases.
            CmsVerifyParameters.CmsVerifyFlags flags = 0;
            parms.SignToDelete = 1;
            if (deleteCA)
            {
                flags = CmsVerifyParameters.CmsVerifyFlags.VERIFY_DELETE;
            }
            flags |= CmsVerifyParameters.CmsVerifyFlags.VERIFY_CHECK_TIMESTAMP;// if signature contains timestamp, we wanna check it, too
            parms.Flags = flags;

            // Defaults let callers get "" and DateTime.MinValue when verification succeeds but
            // returns no results.
            sAbonCryptAddr = "";
            sKeyAlias = "";
            adtSignForming = DateTime.MinValue;
            
            try
            {
                // On a false return, only the first result's Description is added to the message,
                // or nothing if there are no results.
                if (!ctx.CmsBlkAttVerifyFile(parms, fileIn, fileOut, out result))
                {
                    string errorFormat="";
                    if (result != null && result.Count > 0)
                    {
                        errorFormat = result[0].Description;
                    }                    
                    throw new ScExceptions(Err.ERROR_CHECK_CA, "Ошибка проверки КА. " + errorFormat);
                }

                // Each pass overwrites the outputs, so the last signer's values are returned when
                // there are several.
                foreach (VerifyResult r in result)
                {
                    sAbonCryptAddr = r.SignerCertificate.KeyIdentifier;
                    sKeyAlias = r.SignerCertificate.Subject;
                    adtSignForming = r.Time;
                }
            }
            catch (ScExceptions e)
            {
                throw e;
            }
            catch (Exception err)
            {
                throw new ScExceptions(Err.ERROR_CHECK_CA, "Ошибка проверки КА.\r\n" + err.Message);
            }

        }

        /// <summary>
        /// Проверить  КА
        /// </summary>
        /// <param name="aFileIn"></param>
        /// <param name="deleteCA"></param>
        /// <param name="sAbonCryptAddr"></param>
        /// <param name="sKeyAlias"></param>
        /// <param name="adtSignForming"></param>
        override public void CheckFileCA(string aFileIn, bool deleteCA, out string sAbonCryptAddr, out string sKeyAlias, out DateTime adtSignForming)
        {
            // The output goes next to the input, e.g. "doc.sig" verifies into "doc.sig.tmp".
            string fileOut = aFileIn + ".tmp";

            xCheckFileCA(aFileIn, fileOut, deleteCA, out sAbonCryptAddr, out sKeyAlias, out adtSignForming);

            // Only when both files exist is the input deleted and replaced by the verified output,
            // so the caller's path then holds the result; if verification throws, this swap is
            // skipped.
            if (File.Exists(fileOut) && File.Exists(aFileIn))
            {
                File.Delete(aFileIn);
                File.Move(fileOut, aFileIn);
            }
        }

        // Оболочка-совместимость.
        /// <summary>
        /// SE NT: Стучится в метод SignMemSeparate(byte[] abBuffer, string abonentKeyId, out byte[] abSign)
        /// </summary>
        override public void SignMemSeparate(byte[] aSrc, out byte[] aCA, string aIDKey)
        {
            // Forwards with the key and output arguments in the other order.
            SignMemSeparate(aSrc, aIDKey, out aCA);            
        }
        public void SignMemSeparate(byte[] abBuffer, string abonentKeyId, out byte[] abSign)
        {
            // Default parameters are used here, unlike signFile, which sets Envelope.
            CmsSignParameters parms = new CmsSignParameters();

            try
            {
                abSign = ctx.CmsBlkDetSignMem(parms, abBuffer);

                // A null signature is turned into ERROR_SIGN rather than returned.
                if (abSign == null)
                {
                    throw new ScExceptions(Err.ERROR_SIGN, "Ошибка при создании подписи для файла.");
                }
            }
            catch (ScExceptions e)
            {
                throw e;
            }
            catch (Exception err)
            {
                throw new ScExceptions(Err.ERROR_SIGN, "Ошибка при создании подписи для файла.\r\n" + err.Message);
            }
        }

        override public void CheckMemSeparte(byte[] block, string sign_blockBase64, out string sAbonCryptAddr, out string sKeyAlias, out DateTime adtSignForming)
        {
            // Decoding runs outside any try, so invalid Base64 raises FormatException instead of
            // ScExceptions.
            byte[] sig = Convert.FromBase64String(sign_blockBase64);
            CheckMemSignSeparate(block, sig,out sAbonCryptAddr, out sKeyAlias, out adtSignForming);
        }
        public void CheckMemSignSeparate(byte[] aBuffer, byte[] abSign, out string sAbonCryptAddr, out string sKeyAlias, out DateTime dtSignDateTime)
        {
            sAbonCryptAddr = "";
            sKeyAlias = "";
            dtSignDateTime = DateTime.MinValue;

            CmsVerifyParameters parms = new CmsVerifyParameters();
            VerifyResultCollection result;
            
            try
            {
                // The out aBuffer only reassigns the local parameter; the caller's array reference
                // is not replaced.
                if (!ctx.CmsBlkDetVerifyMem(parms, aBuffer, abSign, out aBuffer, out result))
                {
                    string errorFormat = "";
                    if (result!=null && result.Count > 0)
                    {
                        errorFormat = result[0].Description;
                    }                    
                    throw new ScExceptions(Err.ERROR_CHECK_CA, "Ошибка проверки КА. "+errorFormat);                    
                }

                // The break keeps the first signer's values only, unlike xCheckFileCA, which keeps
                // the last.
                foreach (VerifyResult r in result)
                {
                    sAbonCryptAddr = r.SignerCertificate.KeyIdentifier;
                    sKeyAlias = r.SignerCertificate.Subject;
                    dtSignDateTime = r.Time;
                    break;
                }
            }
            catch (ScExceptions e)
            {
                throw e;
            }
            catch (Exception err)
            {
                throw new ScExceptions(Err.ERROR_CHECK_CA, "Ошибка проверки КА.\r\n" + err.Message);
            }
        }
          
        override public void EncryptFile(string aFileIn, string aFileOut, List<CCertificate> alstCertificats)
        {
            // Teilnehmer von Zertifikatsauswahlfenster in CmsEncryptParametes 
            Certificate[] r = new Certificate[alstCertificats.Count];
            // Each CCertificate is mapped to a Certificate with its Certificate value as Subject
            // and SerialNum as SerialNumber; an empty list gives an empty receiver array.
            for(int i = 0; i < alstCertificats.Count; i++)
            {
                r[i] = new Certificate();
                r[i].Subject = alstCertificats[i].Certificate;
                r[i].SerialNumber = alstCertificats[i].SerialNum;
            }

            CmsEncryptParameters parms = new CmsEncryptParameters();

            try
            {
                parms.AddReceivers(r);
                // The output is requested detached and Base64 encoded.
                parms.Flags = CmsEncryptParameters.CmsEncryptFlags.CMS_DETACHED | CmsEncryptParameters.CmsEncryptFlags.CMS_BASE64_ENCODE;
                ctx.CmsBlkEncryptFile(parms, aFileIn, aFileOut);
                // The file's existence is checked after the call, and a missing file becomes
                // ERROR_ENCRYPT even if the call did not throw.
                if (!File.Exists(aFileOut))
                {
                    throw new ScExceptions(Err.ERROR_ENCRYPT, "Ошибка при шифровании файла. Файл не создан.");
                }
            }
            catch (ScExceptions e)
            {
                throw e;
            }
            catch (Exception err)
            {
                throw new ScExceptions(Err.ERROR_ENCRYPT, "Ошибка при шифровании файла. Файл не создан.\r\n" + err.Message);
            }
            
        }
        
        //Расшифрование
        override public void DecryptFile(string aFileIn, string aFileOut)
        {
            // Forwards unchanged to Decrypt.
            Decrypt(aFileIn, aFileOut);
        }
        public void Decrypt(string aSrcFile, string aDestFile)
        {
            CmsDecryptParameters parms = new CmsDecryptParameters();
            try
            {
                ctx.CmsStrDecryptFile(parms, aSrcFile, aDestFile);

                // As with encryption, a missing output file counts as failure even without an
                // exception.
                if (!File.Exists(aDestFile))
                {
                    throw new ScExceptions(Err.ERROR_DECRYPT, "Ошибка при расшифровании файла.");
                }
            }
            catch (ScExceptions e)
            {
                throw e;
            }
            catch (Exception err)
            {
                throw new ScExceptions(Err.ERROR_DECRYPT, "Ошибка при расшифровании файла.\r\n" + err.Message);
            }
        }

        /// <summary>
        /// Получить список сертификатов
        /// </summary>
        /// <param name="alstCerts"></param>
        override public void GetCertList(List<CCertificate> alstCerts)
        {
            CCertificate cert;

            FindParameters parms = new FindParameters();
            // Only certificates matched with FLAGS_VALID_ONLY are returned.
            parms.Flags = FindParameters.FindFlags.FLAGS_VALID_ONLY; 

            try
            {
                CertificateCollection coll = ctx.FindCertificates(parms);
                foreach (Certificate certTmp in coll)
                {                    
                    // The second constructor argument is always empty, and the validity dates are
                    // formatted with ToLongDateString, so their text follows the current culture.
                    cert = new CCertificate(certTmp.Subject, "", certTmp.KeyIdentifier, certTmp.SubjectAlternativeName.Surname, certTmp.SubjectAlternativeName.OrganizationName, certTmp.NotBeforePrivate.ToLongDateString(), certTmp.NotAfterPrivate.ToLongDateString(), certTmp.SerialNumber);
                    // Results are appended to the caller's list without clearing it, so repeated
                    // calls accumulate entries.
                    alstCerts.Add(cert);
                }
            }
            catch (Exception err)
            {
                throw new ScExceptions(Err.ERROR_GETCERTS, "Ошибка получения списка сертификатов.\r\n" + err.Message);
            }

        }
    }
}
