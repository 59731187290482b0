/*
 * Runs the console's one-file jobs through Env.Run and Env.RunAs on a fresh document, with the
 * registry settings cleared first. It checks the file's bytes, the exit code or the log after each
 * step. Signing is verified independently with BouncyCastle's CMS classes against the user's
 * certificate. Encryption is proven by decrypting with the other party's store. The store switches
 * decide who acts: the user signs and encrypts, and the bank checks, decrypts and strips.
 */
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Cms;
using Xunit;

namespace NewSignEx.Tests
{
    /// <summary>
    /// The console's jobs on one file, through ConsoleMet as Program.Main joins it.
    /// </summary>
    public class ConsoleJobsTests
    {
        private string sFile;
        private byte[] aOriginal;

        public ConsoleJobsTests()
        {
            Env.Settings();
            sFile = Env.NewFile("doc.txt", "Платёжное поручение № 1");
            aOriginal = File.ReadAllBytes(sFile);
        }

        [Fact]
        public void Compress_and_decompress_in_place()
        {
            // A stale .temp file beside the target makes the first compress run fail with 503 and
            // leave the file as it was. The test then expects a plain retry to succeed.
            File.WriteAllText(sFile + ".temp", "left by an earlier run");
            Assert.Equal(503, Env.Run("-y", "-f" + sFile));
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
            Assert.Equal(0, Env.Run("-y", "-f" + sFile));
            // 31 and 139 (0x1F 0x8B) are the gzip magic bytes, so the file is now gzip data.
            Assert.Equal(new byte[] { 31, 139 }, File.ReadAllBytes(sFile).Take(2));
            Assert.Equal(0, Env.Run("-x", "-f" + sFile));
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
        }

        [Fact]
        public void Sign_replaces_file_by_signed_data()
        {
            // In place, -s replaces the file with CMS signed data that carries the content inside
            // it. The lines below parse it, verify the single signer and extract the content.
            Assert.Equal(0, Env.RunAs(Env.User, "-s", "-f" + sFile));
            CmsSignedData sd = new CmsSignedData(File.ReadAllBytes(sFile));
            SignerInformation signer = sd.GetSignerInfos().GetSigners().Single();
            Assert.True(signer.Verify(Env.oUserCert));
            MemoryStream content = new MemoryStream();
            sd.SignedContent.Write(content);
            Assert.Equal(aOriginal, content.ToArray());
        }

        [Fact]
        public void Check_leaves_file_and_logs_key_id_and_owner()
        {
            string sLog = Path.Combine(Env.NewDir(), "log.txt");
            Env.RunAs(Env.User, "-s", "-f" + sFile);
            byte[] signed = File.ReadAllBytes(sFile);
            // The bank checks the user's signature. The signed file must stay byte for byte
            // unchanged.
            Assert.Equal(0, Env.RunAs(Env.Bank, "-c", "-f" + sFile, "-o" + sLog));
            Assert.Equal(signed, File.ReadAllBytes(sFile));
            // The log line is tab-separated and read in code page 1251. The key id must be 40
            // uppercase hex digits, followed by the signer's subject.
            Assert.Matches("КА верен\tИД КА:[0-9A-F]{40}\tОписание КА:" + Env.sUser, Env.ReadLog(sLog));
        }

        [Fact]
        public void Remove_gives_the_original_back()
        {
            Env.RunAs(Env.User, "-s", "-f" + sFile);
            Assert.Equal(0, Env.RunAs(Env.User, "-r", "-f" + sFile));
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Detached_signature_goes_to_its_own_file_and_checks(bool bOwnFile)
        {
            // Without -k, the detached signature is expected next to the file as file.s. With -k,
            // it goes to the given path in another folder, and the check must be given the same
            // path.
            string sSign = bOwnFile ? Path.Combine(Env.NewDir(), "sign.bin") : sFile + ".s";
            string[] key = bOwnFile ? new[] { "-k" + sSign } : new string[0];
            Assert.Equal(0, Env.RunAs(Env.User, key.Concat(new[] { "-t", "-f" + sFile }).ToArray()));
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
            Assert.True(File.Exists(sSign));
            Assert.Equal(0, Env.RunAs(Env.Bank, key.Concat(new[] { "-p", "-f" + sFile }).ToArray()));
        }

        [Fact]
        public void Encrypt_for_two_recipients_each_decrypts()
        {
            // The -a value is a semicolon-separated list of O names, kept in quotes inside the
            // argument. l.45.1 is the bank and org1 is the user, so both can decrypt.
            Assert.Equal(0, Env.RunAs(Env.User, "-e", "-f" + sFile, "-a\"l.45.1;org1\""));
            Assert.NotEqual(aOriginal, File.ReadAllBytes(sFile));
            string sCopy = sFile + ".copy";
            // The copy is taken before the bank decrypts in place, so that the user has encrypted
            // bytes left to decrypt.
            File.Copy(sFile, sCopy);
            Assert.Equal(0, Env.RunAs(Env.Bank, "-d", "-f" + sFile));
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
            Assert.Equal(0, Env.RunAs(Env.User, "-d", "-f" + sCopy));
            Assert.Equal(aOriginal, File.ReadAllBytes(sCopy));
        }

        [Fact]
        public void Compress_and_encrypt_then_decrypt()
        {
            // A single -d run is expected to undo both the encryption and the compression of -j.
            Assert.Equal(0, Env.RunAs(Env.User, "-j", "-f" + sFile));
            Assert.Equal(0, Env.RunAs(Env.Bank, "-d", "-f" + sFile));
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
        }

        [Fact]
        public void Sign_compress_encrypt_for_the_bank()
        {
            // With no -a, -m is expected to encrypt for the bank. Decrypting leaves the signed
            // file, and -r then strips the signature.
            Assert.Equal(0, Env.RunAs(Env.User, "-m", "-f" + sFile));
            Assert.Equal(0, Env.RunAs(Env.Bank, "-d", "-f" + sFile));
            Assert.Equal(0, Env.RunAs(Env.Bank, "-r", "-f" + sFile));
            Assert.Equal(aOriginal, File.ReadAllBytes(sFile));
        }

        [Fact]
        public void Recipients_serial_numbers()
        {
            string sLog = Path.Combine(Env.NewDir(), "log.txt");
            Env.RunAs(Env.User, "-e", "-f" + sFile);
            Assert.Equal(0, Env.RunAs(Env.User, "-i", "-f" + sFile, "-o" + sLog));
            // BigInteger.ToString(16) gives lowercase hex without leading zeros, so ToUpper is
            // needed to match the uppercase serial in the log.
            Assert.Contains("Файл зашифрован на <" + Env.oBankCert.SerialNumber.ToString(16).ToUpper() + ">", Env.ReadLog(sLog));
        }

        [Fact]
        public void Crypto_errors_give_their_codes_and_leave_the_file()
        {
            Env.RunAs(Env.User, "-s", "-f" + sFile);
            byte[] altered = File.ReadAllBytes(sFile);
            Encoding latin1 = Encoding.GetEncoding(28591);
            // Latin-1 maps each byte to exactly one char, so the string index of the original text
            // equals its byte offset in the signed file. The bit flip therefore lands on the first
            // byte of the embedded content.
            altered[latin1.GetString(altered).IndexOf(latin1.GetString(aOriginal))] ^= 1;
            File.WriteAllBytes(sFile, altered);
            Assert.Equal(506, Env.RunAs(Env.User, "-c", "-f" + sFile));
            Assert.Equal(altered, File.ReadAllBytes(sFile));

            // An unknown recipient gives 401 for both -m and -e. A PIN the user's store doesn't
            // have gives 509.
            Assert.Equal(401, Env.RunAs(Env.User, "-m", "-f" + sFile, "-aorg1"));
            Assert.Equal(401, Env.RunAs(Env.User, "-e", "-f" + sFile, "-anobody"));
            Assert.Equal(509, Env.RunAs(Env.User, "-s", "-f" + sFile, "-q9999"));
            // None of the three failed runs may touch the altered file.
            Assert.Equal(altered, File.ReadAllBytes(sFile));
        }
    }
}
