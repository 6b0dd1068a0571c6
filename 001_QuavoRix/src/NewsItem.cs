/*
 * Displays one news entry from a NewsItemData and reports taps through a static event that carries
 * the tapped view, so one subscriber hears taps from every item.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewsItem : UICollectionItemViewBase
{
    public int id;
    public bool showInLobby;
    public uString title;
    public uImage thumbnail, banner;
    public uDateTime date;
    public uString description;

    public Button tapButton;

    private void Awake()
    {
        if (tapButton != null)
        {
            tapButton.onClick.AddListener(OnTap);
        }
    }

    public static event System.Action<NewsItem> OnTapped;

    private void OnTap()
    {
        OnTapped?.Invoke(this);
    }


    protected override void PopulateData()
    {
        var item = (NewsItemData)data;
        id = item.newsId;
        showInLobby = item.showInLobby;
        title.Value = item.newsTitle;
        date.stringValue = item.newsDate;
        // HTML tags are stripped from the full description before display. The image names in the
        // data are relative, so the shared news image base is put in front of each.
        description.Value = item.newsDescription.RemoveHTMLTags();
        thumbnail.url = GameStatics.BaseURLNewsImages + item.newsThumbnail;
        banner.url = GameStatics.BaseURLNewsImages + item.newsBanner;
    }
}
