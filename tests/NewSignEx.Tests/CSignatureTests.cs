/*
 * Drives CSignature directly against the stores Env builds. xUnit makes a new instance for each
 * test, so every test gets a fresh document and a freshly initialised object, and Dispose
 * uninitialises it. One test chains several steps on the same file: signing, checking, stripping,
 * a detached signature in memory, encryption, decryption and the certificate list. The other test
 * flips one bit in a signed file and expects the check to throw SignatureException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SgntrClass;
using SKZI;
using Xunit;

namespace NewSignEx.Tests
{
    /// <summary>
    /// The provider's COM front end, CSignature, as written.
    /// </summary>
    public class CSignatureTests : IDisposable
    {
        /// <summary>
        /// The first path is the PEM file holding all three certificates. The second is the user's
        /// PKCS#12 store, so this object can sign and decrypt only as the user.
        /// </summary>
        private CSignature sgntr = new CSignature("file://" + Env.sDict, "pse://signed/" + Env.sUserP12, "", "");
        private string sFile = Env.NewFile("doc.txt", "Платёжное поручение № 2");
        private byte[] aOriginal;

        public CSignatureTests()
        {
            // The bytes are read before any step runs, so later steps can be compared with the
            // unaltered document.
            aOriginal = File.ReadAllBytes(sFile);
            // Init must run before any call on the object. Uninit in Dispose pairs with it after
            // each test.
            sgntr.Init();
        }

        public void Dispose()
        {
            sgntr.Uninit();
        }

        [Fact]
        public void Signs_checks_strips_encrypts_decrypts_and_lists()
        {
            string sKeyId, sOwner;
            DateTime dt;
            sgntr.signFile(sFile, sFile + ".sig");
            // With false, the check must name the signer and still create no .out file.
            sgntr.xCheckFileCA(sFile + ".sig", sFile + ".out", false, out sKeyId, out sOwner, out dt);
            Assert.Equal(Env.sUser, sOwner);
            Assert.False(File.Exists(sFile + ".out"));
            // With true, the signature is stripped in place. Afterwards the .sig file holds
            // exactly the original bytes, so it can't be checked again.
            sgntr.CheckFileCA(sFile + ".sig", true, out sKeyId, out sOwner, out dt);
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile + ".sig"));

            byte[] sign;
            sgntr.SignMemSeparate(aOriginal, "", out sign);
            sgntr.CheckMemSignSeparate(aOriginal, sign, out sKeyId, out sOwner, out dt);
            Assert.Equal(Env.sUser, sOwner);

            // The recipient is the user because this object's private key is the user's. That is
            // what lets the next Decrypt succeed.
            sgntr.EncryptFile(sFile, sFile + ".enc", Env.sUser);
            sgntr.Decrypt(sFile + ".enc", sFile + ".dec");
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile + ".dec"));

            List<CCertificate> certs = new List<CCertificate>();
            sgntr.GetCertList(certs);
            // Ordinal order puts O=l.45.1 before O=org1 before O=org2, since 'l' (0x6C) sorts
            // below 'o' (0x6F). That is why the expected array reads bank, user, other.
            Assert.Equal(new[] { Env.sBank, Env.sUser, Env.sOther }, certs.Select(c => c.Certificate).OrderBy(c => c, StringComparer.Ordinal));
            // OwnerName comes out as the SURNAME part of the user's subject.
            Assert.Equal("Ivanov", certs.Single(c => c.Certificate == Env.sUser).OwnerName);
        }

        [Fact]
        public void Altered_file_fails_the_check()
        {
            sgntr.signFile(sFile, sFile + ".sig");
            byte[] signed = File.ReadAllBytes(sFile + ".sig");
            // This flips the lowest bit of the tenth byte from the end, so the signed data no
            // longer matches its signature.
            signed[signed.Length - 10] ^= 1;
            File.WriteAllBytes(sFile + ".sig", signed);
            string sKeyId, sOwner;
            DateTime dt;
            Assert.Throws<SignatureException>(() => sgntr.CheckFileCA(sFile + ".sig", false, out sKeyId, out sOwner, out dt));
        }
    }
}
