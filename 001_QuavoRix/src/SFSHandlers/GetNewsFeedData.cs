/*
 * Reads the news list as parallel arrays, one entry per news id. Unlike the single-item push, no
 * status flag is read.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetNewsFeedData
    {
        public const string Cmd = "GetNewsFeed";

        public string[] dates;
        public string[] fullDescriptions;
        public int[] ids;
        public string[] shortDescriptions;
        public int[] newsType;
        public string[] titles;
        public string[] thumbnails;
        public string[] banners;

        public GetNewsFeedData(SFSObject dataObject)
        {
            // ids comes first because its Length is passed to every later read; moving it down
            // would take .Length of a null array.
            ids = dataObject.GetIntArraySafe("newsId");
            // The wire keys "newsThumb" and "newsBanner" fill thumbnails and banners.
            thumbnails = dataObject.GetUtfStringArraySafe("newsThumb", ids.Length);
            banners = dataObject.GetUtfStringArraySafe("newsBanner", ids.Length);
            titles = dataObject.GetUtfStringArraySafe("newsTitle", ids.Length);
            shortDescriptions = dataObject.GetUtfStringArraySafe("shortDescription", ids.Length);
            fullDescriptions = dataObject.GetUtfStringArraySafe("newsDescription", ids.Length);
            dates = dataObject.GetUtfStringArraySafe("newsDate", ids.Length);
            newsType = dataObject.GetIntArraySafe("newsType", ids.Length);
        }
    }
}
