/*
 * Two payload readers for news feed pushes: one fills a whole news item from an SFSObject, the
 * other takes only the id of an item to remove. Each reads its keys once in its constructor and
 * keeps no state beyond its public fields.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class AddUpdateNewsFeedData
    {
        public const string Cmd = "AddUpdateNewsFeed";
        public bool status;
        public bool isNew;
        public int newsId;
        public int newsLangId;
        public string newsTitle;
        public string shortDescription;
        public string newsDescription;
        public string newsThumbnail;
        public string newsBanner;
        public string newsDate;
        public int newsType;

        public AddUpdateNewsFeedData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            isNew = dataObject.GetBoolSafe("isNew");
            newsId = dataObject.GetIntSafe("newsId");
            newsTitle = dataObject.GetUtfStringSafe("newsTitle");
            shortDescription = dataObject.GetUtfStringSafe("shortDescription");
            newsDescription = dataObject.GetUtfStringSafe("newsDescription");
            // The wire key is the shorter "newsThumb", not the field name.
            newsThumbnail = dataObject.GetUtfStringSafe("newsThumb");
            newsBanner = dataObject.GetUtfStringSafe("newsBanner");
            newsDate = dataObject.GetUtfStringSafe("newsDate");
            newsType = dataObject.GetIntSafe("newsType");
            newsLangId = dataObject.GetIntSafe("newsLangId");
        }
    }

    public class RemoveNewsFeedData
    {
        public const string Cmd = "RemoveNewsFeed";

        public int newsId;

        public RemoveNewsFeedData(SFSObject dataObject)
        {
            // Only the id is read; any other keys in the payload are ignored.
            newsId = dataObject.GetIntSafe("newsId");
        }
    }
}
