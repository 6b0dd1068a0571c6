using UnityEngine;
using Sfs2X.Entities.Data;
using SFSHandlers;

namespace JalraVo
{
    public class AdminMessageCollection : MessageCollectionBase
    {
        /// <summary>
        /// Subscribes only while enabled, so pushes received while disabled do not update the
        /// unread count.
        /// </summary>
        void OnEnable()
        {
            SFS.ExtensionResponseReceived+= OnExtensionResponseReceived;
        }

        void OnDisable()
        {
            SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
        }

        void OnExtensionResponseReceived(string cmd, SFSObject dataObject)
        {
            switch (cmd)
            {
                case "GetUnreadMsgCount":
                    var unreadMsgCountData = new GetUnreadMsgCountData(dataObject);
                    unreadCount.Value = unreadMsgCountData.unreadMsgCount;
                    break;

                case "AdminMessage":
                    var adminMessageData = new SFSHandlers.AdminMessageData(dataObject);
                    // Server pushes carry a delta, not a total, so this adds to the count set by
                    // GetUnreadMsgCount; a push arriving before that total is applied on top of
                    // zero.
                    unreadCount.Value += adminMessageData.countChange;
                    break;
            }
        }

        public override void GetMessages()
        {
            // Requests the first page of at most 100 messages, starting at offset 0.
            SFS.CallExtension("GetMessages", GetMessagesData.OutObject(0, 100), OnGetMessages, OnGetMessagesFail);
            isLoading.Value = true;
        }

        public void OnGetMessages(SFSObject dataObject)
        {
            isLoading.Value = false;

            var getMessagesData = new GetMessagesData(dataObject);

            // Replaces the list rather than appending, so each successful load shows only the
            // latest page.
            messages.Clear();
            for (int i = 0; i < getMessagesData.messageRowId.Length; i++)
            {
                messages.Add(new AdminMessageData()
                {
                    index = i,
                    id = getMessagesData.messageRowId[i],
                    senderId = getMessagesData.senderDBId[i],
                    senderName = getMessagesData.senderName[i],
                    sendTime = getMessagesData.messageCreationTime[i],
                    subject = getMessagesData.messageTitle[i],
                    body = getMessagesData.messageText[i],
                    thumbnailUrl = getMessagesData.senderImage[i],
                    imageUrl = getMessagesData.mainImage[i],
                    readStatus = getMessagesData.readStatus[i] == 1
                });
            }

            // Clearing status after success drops any error left by an earlier failed load.
            status = string.Empty;
            FireCollectionUpdated();
        }

        void OnGetMessagesFail(string error)
        {
            isLoading.Value = false;
            status = error;
            FireCollectionUpdated();
        }

        public override void PopulateItem(Transform t, int msgIndex)
        {
            var m = t.GetComponent<AdminMessageView>();
            AdminMessageData data = null;
            try
            {
                // Entries not of this collection's AdminMessageData type also leave data null.
                data = (AdminMessageData)messages[msgIndex];
            }
            catch
            {
            }

            // A missing view component or an out-of-range index leaves the view untouched, because
            // the failed cast or lookup above is swallowed and data stays null.
            if (m != null && data != null)
            {
                m.collection = this;
                m.index = data.index;
                m.id = data.id;
                m.senderId = data.senderId;
                m.senderName.Value = data.senderName;
                m.sendTime.stringValue = data.sendTime;
                m.subject.Value = data.subject;
                m.body.Value = data.body;
                m.thumbnail.url = GameStatics.BaseURLMsgImages + data.thumbnailUrl;
                m.mainImage.url = GameStatics.BaseURLMsgImages + data.imageUrl;
                m.readStatus.Value = data.readStatus;
            }
        }

        public override void DeleteMsg(int msgIndex)
        {
            // The id is read before base.DeleteMsg runs, since that call may remove the entry at
            // msgIndex.
            SFS.SendExtensionRequest("DeleteMessage", DeleteMessageData.OutObject(messages[msgIndex].id));
            base.DeleteMsg(msgIndex);
        }

        public void MarkRead(int msgIndex)
        {
            // Only the first read sends MarkReadMsg; later calls for the same message change
            // nothing.
            if (!messages[msgIndex].readStatus)
            {
                messages[msgIndex].readStatus = true;
                SFS.SendExtensionRequest("MarkReadMsg", MarkReadMsgData.OutObject(messages[msgIndex].id));
            }
        }
    }
}
