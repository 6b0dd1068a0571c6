using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A sprite shown on its images. Setting url downloads the picture at that address into them
/// (a later url wins over an earlier one still on its way); an empty url clears them.
/// </summary>
[Serializable]
public class uImage : uValue<Sprite>
{
    public Image[] images;
    [SerializeField]
    string m_url;
    [NonSerialized]
    Download.Image download;

    public string url {
        get { return m_url; }
        set {
            m_url = value;
            if (download != null) download.Cancel();
            download = null;
            if (string.IsNullOrEmpty(value)) {
                Value = Download.Image.transparentSprite;
                return;
            }
            download = new Download.Image(value, null, false, s => Value = s);
        }
    }

    protected override void Show() {
        if (images != null)
            foreach (var i in images)
                if (i != null) i.sprite = m_value;
    }
}
