/*
 * Keeps a UI list of news items in step with the game server for the current language. A full
 * reload is requested on login, on language change or through LoadItems. Server responses are
 * routed by command name to handlers that replace the whole list, add or update one entry, or
 * remove entries by news id. Entries from a full load are marked read, while pushed additions and
 * updates are marked unread. NewsFilterLobby lets a collection view filter on the lobby flag.
 */
using Sfs2X.Entities.Data;
using System.Collections.Generic;
using UnityEngine;


public class NewsCollection : UICollectionBase
{
    private void OnEnable()
    {
        SFS.ExtensionResponseReceived += OnExtensionResponse;
        LobbyMain.LoggedIn += LoadItems;
        Localization.CurrentLanguageUpdated += LoadItems;
    }

    private void OnDisable()
    {
        SFS.ExtensionResponseReceived -= OnExtensionResponse;
        LobbyMain.LoggedIn -= LoadItems;
        Localization.CurrentLanguageUpdated -= LoadItems;
    }

    private void LoadItems()
    {
        LoadItems(null);
    }

    public override void LoadItems(object arg)
    {
        ISFSObject reqObj = new SFSObject();
        reqObj.PutInt("languageId", Localization.CurrentLanguage.Id);
        SFS.SendExtensionRequest("GetNewsFeed", reqObj);
        // Cleared in OnGetFeed when the feed response arrives.
        loadingData.Value = true;
    }



    void OnExtensionResponse(string cmd, SFSObject responseParams)
    {
        if (cmd.Equals("GetNewsFeed"))
        {
            OnGetFeed(responseParams);
        }
        else if (cmd.Equals("AddUpdateNewsFeed"))
        {
            OnAddToFeed(responseParams);
        }
        else if (cmd.Equals("RemoveNewsFeed"))
        {
            OnRemoveFromFeed(responseParams);
        }


    }

    void OnGetFeed(SFSObject dataObject)
    {
        loadingData.Value = false;
        SFSHandlers.GetNewsFeedData data = new SFSHandlers.GetNewsFeedData(dataObject);
        List<UICollectionItemDataBase> items = new List<UICollectionItemDataBase>();
        // The response holds parallel arrays read together, and the ids array sets the count;
        // entry i of each array belongs to the same news item.
        for (int i = 0; i < data.ids.Length; i++)
        {
            items.Add(new NewsItemData
            {
                newsId = data.ids[i],
                newsTitle = data.titles[i],
                shortDescription = data.shortDescriptions[i],
                newsDescription = data.fullDescriptions[i],
                newsThumbnail = data.thumbnails[i],
                newsBanner = data.banners[i],
                newsDate = data.dates[i],
                showInLobby = data.newsType[i] == 1,
                isRead = true
            });
        }

        UpdateList(items);
    }

    void OnAddToFeed(SFSObject dataObject)
    {
        SFSHandlers.AddUpdateNewsFeedData data = new SFSHandlers.AddUpdateNewsFeedData(dataObject);
        // Pushed changes for another language are ignored, since the list holds only the current
        // language's news.
        if (data.newsLangId != Localization.CurrentLanguage.Id)
        {
            return;
        }

        if (data.isNew)
        {
            AddItem(new NewsItemData
            {
                newsId = data.newsId,
                newsTitle = data.newsTitle,
                shortDescription = data.shortDescription,
                newsDescription = data.newsDescription,
                newsThumbnail = data.newsThumbnail,
                newsBanner = data.newsBanner,
                newsDate = data.newsDate,
                showInLobby = data.newsType == 1,
                isRead = false
            });
        }
        else
        {
            // The loop does not stop at the first match, so every entry with this news id is
            // overwritten and redrawn.
            for (int i = 0; i < GetItemsCount(); i++)
            {
                var item = (NewsItemData)list[i];
                if (item.newsId == data.newsId)
                {
                    item.newsId = data.newsId;
                    item.newsTitle = data.newsTitle;
                    item.shortDescription = data.shortDescription;
                    item.newsDescription = data.newsDescription;
                    item.newsThumbnail = data.newsThumbnail;
                    item.newsBanner = data.newsBanner;
                    item.newsDate = data.newsDate;
                    item.showInLobby = data.newsType == 1;
                    item.isRead = false;
                    UpdateItem(item, i);
                }
            }
        }
    }


    void OnRemoveFromFeed(SFSObject dataObject)
    {
        SFSHandlers.RemoveNewsFeedData data = new SFSHandlers.RemoveNewsFeedData(dataObject);
        for (int i = 0; i < GetItemsCount(); i++)
        {
            if (((NewsItemData)list[i]).newsId == data.newsId)
            {
                RemoveItem(i);
                // Stepping back re-checks position i, which now holds the item that followed the
                // removed one. With matches at 2 and 3, removing 2 moves the second match into 2,
                // and without the decrement it would be skipped.
                i--;
            }
        }
    }

}

public class NewsFilterLobby : UICollectionViewFiterMethod
{
    /// <summary>
    /// Returns true for items whose news type was not 1, that is, those not flagged for the lobby.
    /// </summary>
    public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view)
    {
        var item = (NewsItemData)data;
        return !item.showInLobby;
    }
}
