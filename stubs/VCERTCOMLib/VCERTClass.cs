// Stand-in for the crypto provider's COM library VCERTCOMLib (see Interop.cs): the COM front
// end, handing each call to the Validata.PKI stand-in's engine. Failures come back as COM
// errors "HRESULT: <code>", and GetPKIErrorText gives the provider's text for the code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Org.BouncyCastle.X509;
using Validata.PKI;

namespace VCERTCOMLib
{
    public class VCERTClass
    {
        private const int ERR_INIT = 1;
        private const int ERR_SIGN = 2;
        private const int ERR_VERIFY = 3;
        private const int ERR_ENCRYPT = 4;
        private const int ERR_DECRYPT = 5;
        private const int ERR_FIND = 6;

        private static readonly Dictionary<int, string> dicErrors = new Dictionary<int, string>
        {
            { ERR_INIT, "Ошибка открытия справочников сертификатов или ключевого носителя." },
            { ERR_SIGN, "Ошибка формирования подписи." },
            { ERR_VERIFY, "Подпись неверна или данные не подписаны." },
            { ERR_ENCRYPT, "Ошибка зашифрования." },
            { ERR_DECRYPT, "Ошибка расшифрования." },
            { ERR_FIND, "Ошибка поиска сертификатов." }
        };

        private VcertObject oCtx = new VcertObject();

        private static void Call(int aCode, Action aAction)
        {
            try
            {
                aAction();
            }
            catch (Exception e)
            {
                // The codes passed here run from 1 to 6, so every error this stub raises has a
                // positive ErrorCode. A COMException raised by a real COM call is different: it
                // carries a failure HRESULT, which has the high bit set and so is negative as an
                // int.
                throw new COMException(e.Message + " HRESULT: " + aCode.ToString("X"), aCode);
            }
        }

        private static VcertObject.InitializeFlags Flags(Init_Flag_t aFlag)
        {
            return (aFlag & Init_Flag_t.INIT_MINIMUM) != 0 ? VcertObject.InitializeFlags.INIT_TYPE_MIN : VcertObject.InitializeFlags.INIT_TYPE_MY_STORE_IO;
        }

        public void Initialize(string aName, Init_Flag_t aFlag)
        {
            Call(ERR_INIT, () => oCtx.Initialize(aName, Flags(aFlag)));
        }

        public void InitializeEx(LocalParamClass aParam)
        {
            Call(ERR_INIT, () => oCtx.Initialize(aParam.pse, aParam.localstore, aParam.ldap, aParam.pincode, Flags(aParam.flag)));
        }

        public void Uninitialize()
        {
            oCtx.UnInitialize();
        }

        public void GetPKIErrorText(int aCode, ref string aText)
        {
            aText = dicErrors[aCode];
        }

        public void SignFile(SignParam aParam, string aSrcFile, string aSignFile, string aDestFile)
        {
            Call(ERR_SIGN, () => File.WriteAllBytes(aDestFile, oCtx.Sign(File.ReadAllBytes(aSrcFile), aParam.flag != SignParamFlag_t.SIGN_SEPARATED)));
        }

        public void SignMem(SignParam aParam, object aData, object aSign, ref object aResult)
        {
            byte[] result = null;
            Call(ERR_SIGN, () => result = oCtx.Sign((byte[])aData, aParam.flag != SignParamFlag_t.SIGN_SEPARATED));
            aResult = result;
        }

        /// <summary>
        /// VERIFY_SEPARATED checks a detached signature of aData, VERIFY_FLATTEN an attached one;
        /// VERIFY_NO_CHECK reads the signatures without checking them and gives the content back.
        /// </summary>
        private byte[] Verify(VerifyParamClass aParam, byte[] aData, byte[] aSigned, out object aStatus)
        {
            byte[] content = null;
            VerifyResultCollection results = null;
            bool bCheck = aParam.flag != VerifyParamFlag_t.VERIFY_NO_CHECK;
            Call(ERR_VERIFY, () =>
            {
                if (!oCtx.Verify(aSigned, aParam.flag == VerifyParamFlag_t.VERIFY_SEPARATED ? aData : null, bCheck, out content, out results))
                {
                    throw new InvalidDataException(results[0].Description);
                }
            });
            aStatus = results.Select(r => (object)new SignStatus
            {
                cert = r.SignerCertificate == null ? null : new CertificateClass(r.SignerCertificate),
                time = r.Time
            }).ToArray();
            return content;
        }

        public void VerifyMem(VerifyParamClass aParam, object aData, object aSigned, ref object aContent, ref object aStatus)
        {
            aContent = Verify(aParam, (byte[])aData, (byte[])aSigned, out aStatus);
        }

        /// <summary>
        /// Checks an attached signature in aFileIn; with VERIFY_NO_CHECK writes the content
        /// without the signatures to aFileOut.
        /// </summary>
        public void VerifyFile(VerifyParamClass aParam, string aSignFile, string aFileIn, string aFileOut, ref object aStatus)
        {
            byte[] content = Verify(aParam, null, File.ReadAllBytes(aFileIn), out aStatus);
            if (aParam.flag == VerifyParamFlag_t.VERIFY_NO_CHECK)
            {
                File.WriteAllBytes(aFileOut, content);
            }
        }

        private byte[] Encrypt(EncryptParamClass aParam, byte[] aData)
        {
            byte[] result = null;
            Call(ERR_ENCRYPT, () => result = oCtx.Encrypt(aData, aParam.Receivers.Select(r => oCtx.Resolve(r.subject, null)).ToList()));
            return result;
        }

        public void EncryptFile(EncryptParamClass aParam, string aFileIn, string aFileOut)
        {
            File.WriteAllBytes(aFileOut, Encrypt(aParam, File.ReadAllBytes(aFileIn)));
        }

        public void EncryptMem(EncryptParamClass aParam, object aData, ref object aResult)
        {
            aResult = Encrypt(aParam, (byte[])aData);
        }

        /// <summary>
        /// Decrypts with the personal store's key; aCert becomes that key's certificate.
        /// </summary>
        public void DecryptMem(DecryptParamClass aParam, object aData, ref object aResult, ref Certificate aCert)
        {
            byte[] result = null;
            Call(ERR_DECRYPT, () => result = oCtx.Decrypt((byte[])aData));
            aResult = result;
            aCert = new CertificateClass(new Validata.PKI.Certificate(oCtx.oMyCert));
        }

        public void DecryptFile(DecryptParamClass aParam, string aFileIn, string aFileOut, ref Certificate aCert)
        {
            object result = null;
            DecryptMem(aParam, File.ReadAllBytes(aFileIn), ref result, ref aCert);
            File.WriteAllBytes(aFileOut, (byte[])result);
        }

        /// <summary>
        /// The certificates of the stores as an object[]; FIND_NO_CHECK includes those not
        /// valid now.
        /// </summary>
        public void FindCert(FindParamClass aParam, ref object aCerts)
        {
            List<X509Certificate> lst = null;
            Call(ERR_FIND, () => lst = oCtx.Certificates((aParam.flag & FindParamFlag_t.FIND_NO_CHECK) == 0));
            aCerts = lst.Select(c => (object)new CertificateClass(new Validata.PKI.Certificate(c))).ToArray();
        }
    }
}
