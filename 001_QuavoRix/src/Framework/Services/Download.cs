using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Pictures from the web: Image downloads one onto a UI image (on a later frame), SaveImage keeps a
/// downloaded picture on this machine so that a cached Image can read it again without the network.
/// </summary>
public static class Download
{
    public class Image
    {
        static Sprite m_transparentSprite;
        bool cancelled;

        /// <summary>An empty 1x1 sprite, shown where there is no picture.</summary>
        public static Sprite transparentSprite {
            get {
                if (m_transparentSprite == null)
                    m_transparentSprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
                return m_transparentSprite;
            }
        }

        /// <summary>
        /// Downloads url and sets it as image's sprite. With cache, a saved copy is used when there
        /// is one, and a new download is saved. done gets the sprite, failed the error.
        /// </summary>
        public Image(string url, UnityEngine.UI.Image image, bool cache = false, Action<Sprite> done = null, Action<string> failed = null) {
            ServiceRunner.Run(Load(url, image, cache, done, failed));
        }

        /// <summary>The picture is not set if it has not arrived yet.</summary>
        public void Cancel() {
            cancelled = true;
        }

        IEnumerator Load(string url, UnityEngine.UI.Image image, bool cache, Action<Sprite> done, Action<string> failed) {
            yield return null;
            if (cancelled || string.IsNullOrEmpty(url)) yield break;

            Texture2D tex = null;
            string saved = SavedPath(url);
            if (cache && File.Exists(saved)) {
                tex = new Texture2D(2, 2);
                if (!tex.LoadImage(File.ReadAllBytes(saved))) tex = null;
            }
            if (tex == null) {
                UnityWebRequest req = UnityWebRequestTexture.GetTexture(url);
                yield return req.SendWebRequest();
                if (cancelled) yield break;
                if (!string.IsNullOrEmpty(req.error)) {
                    Debug.Log("Download failed: " + url + " " + req.error);
                    if (failed != null) failed(req.error);
                    yield break;
                }
                tex = DownloadHandlerTexture.GetContent(req);
                if (cache) SaveImage(url, tex);
            }

            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            if (image != null) image.sprite = sprite;
            if (done != null) done(sprite);
        }
    }

    public static void SaveImage(string url, Texture2D tex) {
        byte[] bytes = tex == null ? null : tex.EncodeToPNG();
        if (bytes == null) return;
        string path = SavedPath(url);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, bytes);
    }

    static string SavedPath(string url) {
        return Path.Combine(Application.persistentDataPath, "Images", Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))) + ".png");
    }
}
