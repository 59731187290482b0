/*
 * Builds everything the tests share once, in the static constructor: three self-signed RSA
 * certificates, PKCS#12 stores for the user and the bank, and a PEM dictionary holding all three
 * certificates, all in one temp folder. Helpers make fresh folders and files, reset the registry
 * settings, and run ConsoleMet the same way every time. RunAs appends one party's store switches
 * to the job switches, so a test picks who acts by passing User or Bank.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using NewSignEx;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Xunit;

// The tests share the settings in the registry, the ARJ work folder and the windows.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NewSignEx.Tests
{
    /// <summary>
    /// Keys, certificates and stores made at run time, the settings, and a run of the console as
    /// Program.Main joins it. The user's store has no PIN (the window passes none), the bank's has
    /// the PIN 5678.
    /// </summary>
    static class Env
    {
        /// <summary>
        /// The O values double as recipient names for -a: org1 is the user and l.45.1 is the bank.
        /// SURNAME supplies the user's OwnerName.
        /// </summary>
        public const string sUser = "C=RU,O=org1,SURNAME=Ivanov,CN=User";
        public const string sBank = "C=RU,O=l.45.1,CN=Bank";
        public const string sOther = "C=RU,O=org2,CN=Other";
        /// <summary>
        /// Static field initialisers run in textual order before the static constructor. sStores
        /// must therefore stay above the paths built from it.
        /// </summary>
        public static readonly string sStores = NewDir();
        public static readonly string sUserP12 = Path.Combine(sStores, "user.p12");
        public static readonly string sBankP12 = Path.Combine(sStores, "bank.p12");
        public static readonly string sDict = Path.Combine(sStores, "dict.pem");
        public static readonly X509Certificate oUserCert;
        public static readonly X509Certificate oBankCert;

        static Env()
        {
            AsymmetricKeyParameter userKey, bankKey, otherKey;
            oUserCert = MakeCert(sUser, out userKey);
            oBankCert = MakeCert(sBank, out bankKey);
            // The other certificate goes only into the dictionary and gets no store, so nobody can
            // act as it.
            X509Certificate otherCert = MakeCert(sOther, out otherKey);
            SaveP12(sUserP12, oUserCert, userKey, "");
            SaveP12(sBankP12, oBankCert, bankKey, "5678");
            using (StreamWriter sw = new StreamWriter(sDict))
            {
                PemWriter pw = new PemWriter(sw);
                // The PEM order is bank, user, other. Tests sort before they compare.
                pw.WriteObject(oBankCert);
                pw.WriteObject(oUserCert);
                pw.WriteObject(otherCert);
            }
        }

        private static X509Certificate MakeCert(string aSubject, out AsymmetricKeyParameter aKey)
        {
            SecureRandom random = new SecureRandom();
            RsaKeyPairGenerator kpg = new RsaKeyPairGenerator();
            kpg.Init(new KeyGenerationParameters(random, 1024));
            AsymmetricCipherKeyPair kp = kpg.GenerateKeyPair();
            X509V3CertificateGenerator gen = new X509V3CertificateGenerator();
            // 64 random bits give a value from 0 up to 2^64 − 1. Adding one keeps the serial in
            // 1..2^64, so it is never zero.
            gen.SetSerialNumber(new BigInteger(64, random).Add(BigInteger.One));
            // Issuer and subject are the same and the certificate is signed with its own key, so
            // each certificate is self-signed.
            gen.SetIssuerDN(new X509Name(aSubject));
            gen.SetSubjectDN(new X509Name(aSubject));
            // The validity window runs from one day back to thirty days ahead, so the certificate
            // is valid at run time.
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddDays(30));
            gen.SetPublicKey(kp.Public);
            aKey = kp.Private;
            return gen.Generate(new Asn1SignatureFactory("SHA256WithRSA", kp.Private));
        }

        private static void SaveP12(string aPath, X509Certificate aCert, AsymmetricKeyParameter aKey, string aPin)
        {
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            // Each store holds a single entry under the alias "key", with a chain of one
            // certificate.
            store.SetKeyEntry("key", new AsymmetricKeyEntry(aKey), new[] { new X509CertificateEntry(aCert) });
            using (FileStream fs = File.Create(aPath))
            {
                store.Save(fs, aPin.ToCharArray(), new SecureRandom());
            }
        }

        /// <summary>
        /// A new folder without '-' in its path (the switch parser splits on it).
        /// </summary>
        public static string NewDir()
        {
            // The "N" format writes the GUID as 32 hex digits with no hyphens.
            string sDir = Path.Combine(Path.GetTempPath(), "nsx" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        public static string NewFile(string aName, string aText)
        {
            string sPath = Path.Combine(NewDir(), aName);
            File.WriteAllText(sPath, aText);
            return sPath;
        }

        /// <summary>
        /// Clears HKCU\software\NewSignEx and writes the given values.
        /// </summary>
        public static void Settings(params string[] aNameValues)
        {
            // With false, a missing key is not an error. Each test therefore starts from the given
            // values only.
            Registry.CurrentUser.DeleteSubKeyTree(@"software\NewSignEx", false);
            // Values come in name, value pairs. An odd count leaves the last name without a value,
            // and indexing it throws IndexOutOfRangeException.
            for (int i = 0; i < aNameValues.Length; i += 2)
                Registry.SetValue(@"HKEY_CURRENT_USER\software\NewSignEx", aNameValues[i], aNameValues[i + 1]);
        }

        /// <summary>
        /// Runs the console as Program.Main does, without message boxes.
        /// </summary>
        public static int Run(params string[] aArgs)
        {
            // -b0 is always appended last, after any store switches from RunAs.
            return new ConsoleMet(aArgs.Concat(new[] { "-b0" }).ToArray()).StartProcess();
        }

        public static string[] User
        {
            // Each get returns a new array, so callers can't change the shared switches.
            get { return new[] { "-v" + sUserP12, "-w" + sDict }; }
        }

        public static string[] Bank
        {
            get { return new[] { "-v" + sBankP12, "-w" + sDict, "-q5678" }; }
        }

        public static int RunAs(string[] aStore, params string[] aArgs)
        {
            return Run(aArgs.Concat(aStore).ToArray());
        }

        public static string ReadLog(string aPath)
        {
            // Logs default to code page 1251. A run with -u writes another code page and must be
            // read with it.
            return File.ReadAllText(aPath, Encoding.GetEncoding(1251));
        }
    }
}
