/*
 * Covers the console's switch handling. That includes the help box, list files and logs in code
 * page 866, masks, the key device check, exit codes for missing or bad input, and the ARJ package
 * job. Settings are cleared before each test. The help test runs ConsoleMet without -b0 inside
 * Ui.Run, so its message box is captured; the rest go through Env.Run. The package test builds and
 * extracts real archives with /usr/bin/arj.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace NewSignEx.Tests
{
    /// <summary>
    /// The console's switches, exit codes and the package for transfer.
    /// </summary>
    public class ConsoleRulesTests
    {
        public ConsoleRulesTests()
        {
            Env.Settings();
        }

        [Fact]
        public void Help_box_lists_the_switches()
        {
            Ui.Run(ui =>
            {
                // -h is passed straight to ConsoleMet, without Env.Run's -b0, so the help text
                // appears in a message box. Ui closes that box and keeps its text.
                Assert.Equal(0, new ConsoleMet(new[] { "-h" }).StartProcess());
                Assert.Contains("-z - адрес Transfer.", ui.lstMessages.Single());
            });
        }

        [Fact]
        public void List_file_in_866_and_log_in_866()
        {
            string sDir = Env.NewDir();
            string sList = Path.Combine(sDir, "список.txt");
            string sLog = Path.Combine(sDir, "журнал.txt");
            string[] files = { Path.Combine(sDir, "файл1.txt"), Path.Combine(sDir, "файл2.txt") };
            foreach (string f in files)
                File.WriteAllText(f, "текст");
            // The list is written in 866, so the Cyrillic paths read back correctly only if -u866
            // is honoured.
            File.WriteAllLines(sList, files, Encoding.GetEncoding(866));

            Assert.Equal(0, Env.Run("-y", "-l" + sList, "-u866", "-o" + sLog));
            // 31 is the first gzip magic byte, so both listed files were compressed.
            Assert.All(files, f => Assert.Equal(31, File.ReadAllBytes(f)[0]));
            string[] lines = File.ReadAllLines(sLog, Encoding.GetEncoding(866));
            Assert.Equal(2, lines.Length);
            // The log holds one line per file, read back in 866. The second line ends with the
            // tab-separated code 0 and the message for the second file.
            Assert.EndsWith("\t0\tФайл " + files[1] + " Файл сжат", lines[1]);
        }

        [Fact]
        public void Mask_without_folder_is_read_in_the_current_folder()
        {
            string sFile = Env.NewFile("a.txt", "a");
            string sCurrent = Directory.GetCurrentDirectory();
            // The mask has no folder, so the current directory decides which files match. It is
            // restored in finally because every test shares it.
            Directory.SetCurrentDirectory(Path.GetDirectoryName(sFile));
            try
            {
                Assert.Equal(0, Env.Run("-y", "-f*.txt"));
            }
            finally
            {
                Directory.SetCurrentDirectory(sCurrent);
            }
            Assert.Equal(31, File.ReadAllBytes(sFile)[0]);
        }

        [Fact]
        public void Key_device_must_be_ready()
        {
            string sFile = Env.NewFile("a.txt", "a");
            // A -g folder that doesn't exist gives 412. An existing one lets the same job succeed.
            Assert.Equal(412, Env.Run("-y", "-f" + sFile, "-g" + Path.Combine(Env.NewDir(), "missing")));
            Assert.Equal(0, Env.Run("-y", "-f" + sFile, "-g" + Env.NewDir()));
        }

        [Fact]
        public void Exit_codes()
        {
            string sFile = Env.NewFile("a.txt", "plain text, not gzip");
            string sDir = Path.GetDirectoryName(sFile);
            // Three failures are shown: no -f gives 403, -f with no job gives 402, and -x on a
            // file that isn't gzip gives 503.
            Assert.Equal(403, Env.Run("-y"));
            Assert.Equal(402, Env.Run("-f" + sFile));
            Assert.Equal(503, Env.Run("-x", "-f" + sFile));
            File.WriteAllText(Path.Combine(sDir, "b.txt"), "b");
            Env.Run("-y", "-f" + Path.Combine(sDir, "b.txt"));
            // ?.txt matches both a.txt, which isn't gzip, and the compressed b.txt. The run exits
            // 404, yet b.txt is still restored, so one file's failure doesn't stop the others.
            Assert.Equal(404, Env.Run("-x", "-f" + Path.Combine(sDir, "?.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(sDir, "b.txt")));
        }

        private static void Arj(string aDir, params string[] aArgs)
        {
            // Each argument is wrapped in quotes and the arguments are joined with spaces, so
            // paths with spaces survive.
            ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/arj", string.Join(" ", aArgs.Select(a => "\"" + a + "\"")));
            psi.WorkingDirectory = aDir;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            using (Process p = Process.Start(psi))
            {
                // Standard output is drained before WaitForExit, so a full pipe buffer can't block
                // the child while the parent waits.
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        [Fact]
        public void Package_for_transfer()
        {
            // ArjPath tells the console where to find arj for the -z job.
            Env.Settings("ArjPath", "/usr/bin/arj");
            string sSrc = Env.NewDir();
            string sPkg = Path.Combine(Env.NewDir(), "pkg.arj");
            string[] names = { "one.txt", "two.txt", "заголовок.xml" };
            foreach (string n in names)
                File.WriteAllText(Path.Combine(sSrc, n), "<" + n + "/>");
            Arj(sSrc, new[] { "a", sPkg }.Concat(names).ToArray());

            // After -z by the user, the bank strips the signature from the whole package with -r.
            // Extraction then shows the header XML still plain, while each txt file is encrypted
            // and signed in its own right.
            Assert.Equal(0, Env.RunAs(Env.User, "-z", "-f" + sPkg));
            Assert.Equal(0, Env.RunAs(Env.Bank, "-r", "-f" + sPkg));
            string sOut = Env.NewDir();
            Arj(sOut, "e", sPkg);
            Assert.Equal("<заголовок.xml/>", File.ReadAllText(Path.Combine(sOut, "заголовок.xml")));
            foreach (string n in names.Take(2))
            {
                string sFile = Path.Combine(sOut, n);
                Assert.NotEqual("<" + n + "/>", File.ReadAllText(sFile));
                Assert.Equal(0, Env.RunAs(Env.Bank, "-d", "-f" + sFile));
                Assert.Equal(0, Env.RunAs(Env.Bank, "-r", "-f" + sFile));
                Assert.Equal("<" + n + "/>", File.ReadAllText(sFile));
            }
        }
    }
}
