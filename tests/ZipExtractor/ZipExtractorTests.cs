/*
 * Builds test zips in fresh temp folders, runs the compiled extractor on each through Run, and
 * checks the exit code and what landed on disk: both entries for a good zip, and exit 1 with no
 * target folder for a missing one.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace Tests.ZipExtractor {
    /// <summary>
    /// Runs the built ZipExtractor.exe under Mono in a virtual X display, as a user would start it.
    /// </summary>
    public class ZipExtractorTests {
        static string Exe() {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Games.sln"))) dir = Path.GetDirectoryName(dir);
            // Debug is tried first, so it wins when both builds exist.
            foreach (string config in new[] { "Debug", "Release" }) {
                string exe = Path.Combine(dir, "002_ZipExtractor", "bin", config, "net48", "ZipExtractor.exe");
                if (File.Exists(exe)) return exe;
            }
            throw new FileNotFoundException("ZipExtractor.exe is not built");
        }

        // Runs the program, pressing Return now and then to answer a message box; gives the exit code.
        static int Run(params string[] args) {
            // bash receives the exe as $0 and the test's arguments as $@; while mono runs, Return
            // is sent every half second for at most 120 rounds, and wait hands mono's exit code
            // back as the script's.
            string script = "mono \"$0\" \"$@\" & pid=$!\n" +
                "for i in $(seq 120); do kill -0 $pid 2>/dev/null || break; sleep 0.5; xdotool key Return 2>/dev/null; done\n" +
                "wait $pid";
            // -a lets xvfb-run pick a free display number.
            var info = new ProcessStartInfo("xvfb-run") { UseShellExecute = false };
            foreach (string a in new[] { "-a", "bash", "-c", script, Exe() }) info.ArgumentList.Add(a);
            foreach (string a in args) info.ArgumentList.Add(a);
            using (Process p = Process.Start(info)) {
                // The 90-second limit exceeds the script's roughly 60 seconds of key presses.
                Assert.True(p.WaitForExit(90000), "ZipExtractor did not close");
                return p.ExitCode;
            }
        }

        static string TempFolder() {
            // The GUID's N format gives 32 hex digits, so each test gets its own folder.
            string dir = Path.Combine(Path.GetTempPath(), "zipextractor-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void ExtractsEveryEntryIntoTheFolder() {
            string dir = TempFolder();
            string zip = Path.Combine(dir, "update.zip");
            using (ZipArchive archive = ZipFile.Open(zip, ZipArchiveMode.Create)) {
                using (var w = new StreamWriter(archive.CreateEntry("readme.txt").Open())) w.Write("first file");
                using (var w = new StreamWriter(archive.CreateEntry("data/values.txt").Open())) w.Write("second file");
            }
            string target = Path.Combine(dir, "out");

            Assert.Equal(0, Run(zip, target));
            Assert.Equal("first file", File.ReadAllText(Path.Combine(target, "readme.txt")));
            Assert.Equal("second file", File.ReadAllText(Path.Combine(target, "data", "values.txt")));
        }

        [Fact]
        public void MissingZipExitsWithOne() {
            string dir = TempFolder();
            Assert.Equal(1, Run(Path.Combine(dir, "missing.zip"), Path.Combine(dir, "out")));
            Assert.False(Directory.Exists(Path.Combine(dir, "out")));
        }
    }
}
