/*
 * Reads one page of inbox messages as parallel arrays and builds the paged request for it. The
 * messageRowId array sets the length passed to the per-message reads after it, while messageId and
 * noOfRec are read on their own. OutObject pages through records with a start index and a count,
 * and stamps each request with the current user's id.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class GetMessagesData
    {
        public const string Cmd = "GetMessages";

        public bool status;
        public string message;
        public int noOfRec;
        public int[] messageId;
        public int[] messageRowId;
        public int[] readStatus;
        public int[] senderDBId;
        public string[] senderName;
        public string[] messageText;
        public string[] messageTitle;
        public string[] messageCreationTime;
        public string[] thumbnailImage;
        public string[] senderImage;
        public string[] mainImage;

        public GetMessagesData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            message = dataObject.GetUtfStringSafe("message");
            // Read apart from the arrays, so nothing here ties it to their length.
            noOfRec = dataObject.GetIntSafe("noOfRec");
            messageId = dataObject.GetIntArraySafe("messageId");
            // Must stay before the reads below, since they use its Length.
            messageRowId = dataObject.GetIntArraySafe("messageRowId");
            readStatus = dataObject.GetIntArraySafe("readStatus", messageRowId.Length);
            senderDBId = dataObject.GetIntArraySafe("senderDBId", messageRowId.Length);
            senderName = dataObject.GetUtfStringArraySafe("senderName", messageRowId.Length);
            messageTitle = dataObject.GetUtfStringArraySafe("messageTitle", messageRowId.Length);
            messageText = dataObject.GetUtfStringArraySafe("messageText", messageRowId.Length);
            messageCreationTime = dataObject.GetUtfStringArraySafe("messageCreationTime", messageRowId.Length);
            thumbnailImage = dataObject.GetUtfStringArraySafe("thumbnailImage", messageRowId.Length);
            senderImage = dataObject.GetUtfStringArraySafe("senderImage", messageRowId.Length);
            mainImage = dataObject.GetUtfStringArraySafe("mainImage", messageRowId.Length);
        }

        /// <summary>
        /// The defaults request 100 records from index 0; the next page of that size would pass 100
        /// and 100.
        /// </summary>
        public static SFSObject OutObject(int recStartIdx = 0, int totalNoRecs = 100)
        {
            var outObject = new SFSObject();
            outObject.PutInt("userId", UserStatics.id);
            outObject.PutInt("recStartIdx", recStartIdx);
            outObject.PutInt("totalNoRecs", totalNoRecs);
            return outObject;
        }
    }
}
