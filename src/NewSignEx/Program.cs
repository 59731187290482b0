/*
 * Chooses between command-line and windowed operation. With arguments, it runs
 * ConsoleMet.StartProcess and returns that value as the exit code. Without arguments, it starts
 * MainForm. In either mode, an exception is shown in an error dialog with its stack trace, and the
 * exit code becomes 1.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace NewSignEx
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 0)
            {
                ConsoleMet cMet = new ConsoleMet(args);
                try
                {
                    return cMet.StartProcess();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace + "\r\n" + ex.Message, "Ошибка", MessageBoxButtons.OK,
                                                                          MessageBoxIcon.Error);
                    return 1;
                }

            }
            else
                try
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // The args passed to MainForm are always empty here.
                    Application.Run(new MainForm(args));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.StackTrace + "\r\n" + ex.Message, "Ошибка", MessageBoxButtons.OK,
                                                                          MessageBoxIcon.Error);
                    return 1;
                }

            // Only the windowed branch reaches this line, once the form closes without an
            // exception.
            return 0;
        }
    }
}
