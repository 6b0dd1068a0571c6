using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One avatar in the edit-profile list: the server's image id and file names; the thumbnail is shown.
/// </summary>
public class AvatarItem : MonoBehaviour
{
    public int id;
    public string url;
    public Toggle toggle;
    public uImage thumbnail;

    public string thumbnailUrl
    {
        get { return m_thumbnailUrl; }
        set { m_thumbnailUrl = value; thumbnail.url = GameStatics.BaseURLAvatar + value; }
    }
    string m_thumbnailUrl;
}
