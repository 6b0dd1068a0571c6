/*
 * Checks the installed app version against a web service and, on Android, downloads and opens a
 * newer package. Check runs each time the app regains focus. Before any download exists it fetches
 * apk_version and compares it with Application.version, and a newer server version leads through a
 * popup to DownloadUpdate. CheckDownload then polls the system download once a second until it
 * reports success (install prompt) or failure (retry prompt). The checkingVersion and
 * downloadingUpdate flags stop overlapping requests, and the static upToDate ends all checking
 * once the version is confirmed.
 */
using System.Collections;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class AutoUpdate : MonoBehaviour
{
    /// <summary>
    /// Static, so once set it holds for every instance and every scene until the process ends.
    /// </summary>
    public static bool upToDate;

    public string fileUrl;
    public string fileName;
    /// <summary>
    /// Zero means no download has been started; any other value is the handle passed to each
    /// AndroidDownloadManager call.
    /// </summary>
    long downloadId;
    int downloadStatus;
    internal bool checkingVersion;
    internal bool downloadingUpdate;
    internal bool updateFailed;

    string requestUrl = "http://"+ServerConfig.webServicesAddress+"/index.php/Web_service/get_version";

    void Start()
    {

    }

    private void OnApplicationFocus(bool focus)
    {
        if(focus)
        {
            Check();
        }
    }

    public void Check()
    {
        if(upToDate)
        {
            return;
        }

        // Once a download exists, focus goes to DownloadUpdate instead of a new version check, and
        // that returns at once while downloadingUpdate is set.
        if (downloadId != 0)
        {
            DownloadUpdate();
        }
        else if (!checkingVersion)
        {
            StartCoroutine(CheckVersion());
        }
    }

    IEnumerator CheckVersion()
    {
        // Stays true until a popup button or a false result clears it, so focus changes while a
        // popup is open start no second request.
        checkingVersion = true;
        UnityWebRequest request = UnityWebRequest.Get(requestUrl);
        Debug.Log(requestUrl);
        yield return request.SendWebRequest();

        if (request.isNetworkError || request.isHttpError)
        {
            Debug.Log(request.error);
            Popup.Show("Oops!", "Connection to server failed.\nPlease check your connection or try again later.", "Retry", () =>
            {
                checkingVersion = false;
                Check();
                Popup.Dismiss();
            });
        }
        else
        {
            Debug.Log(request.downloadHandler.text);
            var jSONNode = JSON.Parse(request.downloadHandler.text);

            if (jSONNode["result"].AsBool)
            {
                string apkVersion = (string)jSONNode["apk_version"];
                // System.Version compares component by component as numbers, so 1.2.10 counts as
                // newer than 1.2.9 even though it sorts lower as text.
                System.Version versionNo = new System.Version(apkVersion);

                System.Version localAppVersion = new System.Version(Application.version);

                print(string.Format("response version {0}, app version {1}", versionNo, localAppVersion));

                if (localAppVersion < versionNo)
                {
                    Popup.Show("Update Available!", "Please download the latest version to continue enjoying the best of the game!", "Download", () =>
                    {
                        checkingVersion = false;
                        DownloadUpdate();
                        Popup.Dismiss();
                    });
                }
                else
                {
                    OnVersionVerified();
                }
            }
            else
            {
                // Clearing the flag while upToDate stays false lets the next focus ask the server
                // again.
                checkingVersion = false;
            }
        }
    }

    void DownloadUpdate()
    {
        if (downloadingUpdate)
        {
            return;
        }

        downloadId = AndroidDownloadManager.StartDownload (fileUrl, fileName);
        StartCoroutine (CheckDownload ());
    }

    IEnumerator CheckDownload()
    {
        downloadingUpdate = true;
        // Evaluates to false, clearing the failure flag for the new attempt.
        updateFailed = !downloadingUpdate;

        while (true)
        {
            int downloadStatus = GetDownloadStatus();
            if (downloadStatus == 2)
            {
                Popup.Show("Download Complete!", "Please install to continue.", "Install", () =>
                {
                    OpenFile();
                });
                // The package opens right away, and again each time the popup's Install button is
                // pressed; downloadingUpdate stays true, so no further download starts.
                OpenFile();

                yield break;
            }
            else if (downloadStatus == 3)
            {
                updateFailed = true;

                Popup.Show("Download Failed!", "Please Retry!", "Retry", () =>
                {
                    downloadingUpdate = false;
                    DownloadUpdate();
                    Popup.Dismiss();
                });

                yield break;
            }

            yield return new WaitForSeconds(1);
        }
    }

    public double GetFileSize()
    {
        long size = AndroidDownloadManager.GetFileSize(downloadId);

        // Divides bytes by 1048576 (1024 × 1024) in floating point, so 5,242,880 bytes reads as
        // 5.0.
        return size / 1048576.0;
    }

    public double GetDownloadedSize()
    {
        long size = AndroidDownloadManager.GetDownloadedSize(downloadId);

        return size / 1048576.0;
    }

    /// <summary>
    /// Maps the status text, matched case-insensitively, to 0 nothing started, 2 success, 3 failure
    /// (an UNKNOWN status counts as failure), or 1 still running.
    /// </summary>
    int GetDownloadStatus()
    {
        if(downloadId == 0)
        {
            return 0;
        }

        if(AndroidDownloadManager.GetStatus(downloadId).ToUpper().Contains("SUCCESS"))
        {
            return 2;
        }
        else if(AndroidDownloadManager.GetStatus(downloadId).ToUpper().Contains("FAIL"))
        {
            return 3;
        }
        else if(AndroidDownloadManager.GetStatus(downloadId).ToUpper().Contains("UNKNOWN"))
        {
            return 3;
        }

        return 1;
    }

    void OpenFile()
    {
        AndroidDownloadManager.OpenFile(downloadId);
    }

    void OnVersionVerified()
    {
        upToDate = true;
    }
}
