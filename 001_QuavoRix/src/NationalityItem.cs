/*
 * Represents one selectable country row with a name label, a flag image and a toggle. The flag is
 * fetched lazily: each activation restarts a one-second delayed check. A download starts only if
 * the row's first child is still active, an image target exists and no download was started
 * before. Toggling a row on records it in a shared static.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NationalityItem : MonoBehaviour
{
    public int id;

    public string m_countryName;

    public Text countryNameText;

    public string countryName
    {
        set
        {
            m_countryName = value;

            if (countryNameText != null)
            {
                countryNameText.text = m_countryName;
            }
        }
        get
        {
            return m_countryName;
        }
    }

    public string m_flagUrl;

    public Image flagImage;
    public string flagUrl
    {
        set
        {
            m_flagUrl = value;
        }
        get
        {
            return m_flagUrl;
        }
    }

    private Download.Image dl;

    /// <summary>
    /// Shared by all rows; it is set when a row's toggle turns on and is not cleared when it turns
    /// off.
    /// </summary>
    public static NationalityItem lastToggledItem;

    void Awake()
    {
        this.toggle.onValueChanged.AddListener(ToggleValChanged);
    }

    public void OnContentActivated()
    {
        StopCoroutine("ddd");
        StartCoroutine("ddd");
    }

    IEnumerator ddd()
    {
        yield return new WaitForSeconds(1f);

        if (!transform.GetChild(0).gameObject.activeSelf)
        {
            yield break;
        }
        if (flagImage == null)
        {
            yield break;
        }
        if (dl != null)
        {
            yield break;
        }

        dl = new Download.Image(this.flagUrl, this.flagImage, true, null, null);
    }

    public Toggle toggle;
    void ToggleValChanged(bool isOn)
    {
        if (isOn)
        {
            lastToggledItem = this;
        }
    }
}
