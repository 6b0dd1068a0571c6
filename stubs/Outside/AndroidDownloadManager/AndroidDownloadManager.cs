// Stand-in for the Android download manager plugin (an OS service): downloads a URL over HTTP in the background into
// the app's data folder (UNITY_PERSISTENT_DATA_PATH, else LocalApplicationData/QuavoRix, as Application.persistentDataPath)
// and reports RUNNING, SUCCESSFUL, FAILED (UNKNOWN for an id it never gave); OpenFile prints the file it would install.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

public static class AndroidDownloadManager
{
    class Download { public string path, status = "RUNNING"; public long size = -1, done; }

    static readonly HttpClient http = new HttpClient();
    /// <summary>
    /// Downloads live only in this process's memory, so an id from an earlier run reports UNKNOWN;
    /// Android's system download manager keeps its records across app restarts.
    /// </summary>
    static readonly List<Download> downloads = new List<Download>();

    public static long StartDownload(string url, string name)
    {
        string dir = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QuavoRix");
        var d = new Download { path = Path.Combine(dir, name) };
        long id;
        lock (downloads) { downloads.Add(d); id = downloads.Count; }
        Task.Run(async () =>
        {
            try
            {
                Directory.CreateDirectory(dir);
                using var response = await http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);
                response.EnsureSuccessStatusCode();
                d.size = response.Content.Headers.ContentLength ?? -1;
                using (var from = await response.Content.ReadAsStreamAsync())
                using (var to = File.Create(d.path))
                {
                    var buffer = new byte[81920];
                    int n;
                    while ((n = await from.ReadAsync(buffer, 0, buffer.Length)) > 0) { await to.WriteAsync(buffer, 0, n); d.done += n; }
                }
                d.size = d.done;
                d.status = "SUCCESSFUL";
            }
            catch (Exception ex)
            {
                Console.WriteLine($"AndroidDownloadManager: {url} failed: {ex.Message}");
                d.status = "FAILED";
            }
        });
        return id;
    }

    static Download Get(long id) { lock (downloads) return id > 0 && id <= downloads.Count ? downloads[(int)id - 1] : null; }

    public static string GetStatus(long id) => Get(id)?.status ?? "UNKNOWN";

    public static long GetFileSize(long id) => Get(id)?.size ?? -1;

    public static long GetDownloadedSize(long id) => Get(id)?.done ?? 0;

    public static void OpenFile(long id) => Console.WriteLine($"AndroidDownloadManager: install {Get(id)?.path}");
}
