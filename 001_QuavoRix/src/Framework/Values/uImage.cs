using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A sprite shown on its images. Setting url downloads the picture at that address into them;
/// an empty url clears them.
/// </summary>
[Serializable]
public class uImage : uValue<Sprite>
{
    public Image[] images;
    [SerializeField]
    string m_url;

    public string url {
        get { return m_url; }
        set {
            m_url = value;
            if (string.IsNullOrEmpty(value)) {
                Value = Download.Image.transparentSprite;
                return;
            }
            if (images != null)
                foreach (var i in images)
                    if (i != null) new Download.Image(value, i);
        }
    }

    protected override void Show() {
        if (images != null)
            foreach (var i in images)
                if (i != null) i.sprite = m_value;
    }
}
