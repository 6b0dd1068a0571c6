/*
 * Checks for two or three arguments, opens the zip read-only and runs MainForm on it, returning
 * the form's exitCode; a wrong argument count or an unreadable zip shows a message and returns 1
 * without opening the window.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace ZipExtractor {
    static class Program {
        /// <summary>
        /// ZipExtractor.exe &lt;zip file&gt; &lt;target folder&gt; [program to start]
        /// </summary>
        [STAThread]
        static int Main(string[] args) {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            if (args.Length < 2 || args.Length > 3) {
                MessageBox.Show("Usage: ZipExtractor.exe <zip file> <target folder> [program to start]", Config.windowTitle);
                return 1;
            }

            ZipArchive zip;
            try {
                zip = ZipFile.OpenRead(args[0]);
            } catch (Exception e) {
                MessageBox.Show("Cannot read " + args[0] + ": " + e.Message, Config.windowTitle);
                return 1;
            }

            // Without a third argument, no program is started after extraction.
            MainForm form = new MainForm(zip, args[1], args.Length > 2 ? args[2] : null);
            Application.Run(form);
            return form.exitCode;
        }
    }
}
