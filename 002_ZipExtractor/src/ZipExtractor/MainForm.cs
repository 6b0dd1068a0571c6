/*
 * Extracts a zip archive into a folder on a background thread while the window shows progress,
 * then optionally starts a program and closes. OnShown starts a RepeatedAction that posts
 * ShowProgress to the UI thread, and a thread that runs Extract. Extract bumps the shared
 * extracted counter once per entry, keeps the message of the first failure in error, disposes the
 * archive and posts Finish. Finish either reports the error with exitCode 1, or posts
 * StartProgramAndClose through a DelayedAction. Program reads exitCode after the window has
 * closed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;

namespace ZipExtractor {
    public class MainForm : Form {
        ZipArchive zip;
        string targetFolder;
        string programToStart;

        NewProgressBar progressBar;
        RepeatedAction progressUpdater;
        int extracted;
        string error;
        public int exitCode;

        public MainForm(ZipArchive _zip, string _targetFolder, string _programToStart) {
            zip = _zip;
            targetFolder = _targetFolder;
            programToStart = _programToStart;

            Text = Config.windowTitle;
            ClientSize = new System.Drawing.Size(Config.windowWidth, Config.windowHeight);
            Icon = Config.icon;
            BackgroundImage = Config.background;
            BackgroundImageLayout = ImageLayout.Stretch;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            progressBar = new NewProgressBar();
            progressBar.ForeColor = Config.progressBarColor;
            // Kept at 1 or more, so an archive with no entries still gets a valid range;
            // ShowProgress clamps to it.
            progressBar.Maximum = Math.Max(zip.Entries.Count, 1);
            progressBar.SetBounds(20, Config.windowHeight - 50, Config.windowWidth - 40, 20);
            Controls.Add(progressBar);
        }

        protected override void OnShown(EventArgs e) {
            base.OnShown(e);
            // Created here rather than in the constructor so that the window handle BeginInvoke
            // needs exists; BeginInvoke runs each refresh on the UI thread, which owns
            // progressBar.
            progressUpdater = new RepeatedAction(() => BeginInvoke((Action)ShowProgress), 50);
            // A background thread, so it does not keep the process alive once the window is gone.
            new Thread(Extract) { IsBackground = true }.Start();
        }

        void ShowProgress() {
            progressBar.Value = Math.Min(extracted, progressBar.Maximum);
        }

        void Extract() {
            try {
                foreach (ZipArchiveEntry entry in zip.Entries) {
                    string path = Path.GetFullPath(Path.Combine(targetFolder, entry.FullName));
                    if (entry.FullName.EndsWith("/")) {
                        Directory.CreateDirectory(path);
                    } else {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        entry.ExtractToFile(path, true);
                    }
                    Interlocked.Increment(ref extracted);
                }
            } catch (Exception e) {
                error = e.Message;
            }
            zip.Dispose();
            BeginInvoke((Action)Finish);
        }

        void Finish() {
            progressUpdater.Stop();
            ShowProgress();
            if (error != null) {
                exitCode = 1;
                MessageBox.Show(this, "Cannot extract: " + error, Config.windowTitle);
                Close();
                return;
            }
            new DelayedAction(() => BeginInvoke((Action)StartProgramAndClose), 500);
        }

        void StartProgramAndClose() {
            if (!string.IsNullOrEmpty(programToStart))
                Process.Start(programToStart);
            Close();
        }
    }
}
