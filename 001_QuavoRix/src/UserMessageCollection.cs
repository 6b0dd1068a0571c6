/*
 * Keeps the user's inbox in step with the server. While enabled, it listens for extension
 * responses and either rebuilds the whole message list from a GetUserMessages reply or appends one
 * NewUserMessage push, raising the collection-updated event after each change. Delete and
 * mark-read actions send the matching extension request with the message id. PopulateItem copies
 * one stored entry into a UserMessageView.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

/*
根据 ExtensionResponseReceived 事件，分发消息数据包 到响应函数

*/

public class UserMessageCollection : MessageCollectionBase
{

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed component from
    /// receiving responses.
    /// </summary>
    void OnEnable()
    {
        SFS.ExtensionResponseReceived += OnExtensionResponseReceived;
    }

    void OnDisable()
    {
        SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
    }

    public override void GetMessages()
    {
        // do nothing
    }

    /// <summary>
    /// Any command other than the two message commands is ignored.
    /// </summary>
    void OnExtensionResponseReceived(string cmd, SFSObject dataObject)
    {
        switch (cmd)
        {
            case "GetUserMessages":
                OnGetMessages(dataObject);
                break;
            case "NewUserMessage":
                OnGetNewMessage(dataObject);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the list from parallel arrays, read by position up to the length of messageId, so
    /// each entry's index equals its list position.
    /// </summary>
    public void OnGetMessages(SFSObject dataObject)
    {
        var data = new SFSHandlers.GetUserMessagesData(dataObject);
        messages.Clear();
        for (int i = 0; i < data.messageId.Length; i++)
        {
            messages.Add(new UserMessageData
            {
                index = i,
                id = data.messageId[i],
                thumbnailUrl = GameStatics.BaseURLAvatar + data.senderAvatar[i],
                senderName = data.senderName[i],
                body = data.messageText[i],
                sendTime = data.msgDateTime[i],
                readStatus = data.readStatus[i]
            });
        }

        status = string.Empty;
        FireCollectionUpdated();
    }

    public void OnGetNewMessage(SFSObject dataObject)
    {
        var data = new SFSHandlers.NewUserMessageData(dataObject);
        messages.Add(new UserMessageData
        {
            index = messages.Count,
            id = data.messageId,
            thumbnailUrl = GameStatics.BaseURLAvatar + data.senderAvatar,
            senderName = data.senderName,
            body = data.messageText,
            sendTime = data.msgDateTime,
            readStatus = data.readStatus
        });

        FireCollectionUpdated();
        unreadCount.Value++;
    }

    public override void DeleteMsg(int msgIndex)
    {
        // The id is read from the list before base.DeleteMsg runs with the same index.
        SFS.SendExtensionRequest("DeleteUserMessage", SFSHandlers.DeleteUserMessageData.OutObject(messages[msgIndex].id));
        base.DeleteMsg(msgIndex);
    }

    public void MarkRead(int msgIndex)
    {
        // Only an unread message changes state, so repeated calls neither lower unreadCount twice
        // nor resend the request.
        if (!messages[msgIndex].readStatus)
        {
            messages[msgIndex].readStatus = true;
            unreadCount.Value--;
            FireCollectionUpdated();
            SFS.SendExtensionRequest("ReadUserMessage", SFSHandlers.ReadUserMessageData.OutObject(messages[msgIndex].id));
        }
    }

    public override void PopulateItem(Transform t, int msgIndex)
    {
        var uv = t.GetComponent<UserMessageView>();
        // The cast needs the stored entry to be a UserMessageData, as both handlers above create.
        UserMessageData data = (UserMessageData)messages[msgIndex];

        uv.collection = this;
        uv.index = msgIndex;
        uv.readStatus.Value = data.readStatus;
        uv.sender.Value = data.senderName;
        uv.message.Value = data.body;
        uv.avatar.url = data.thumbnailUrl;
        uv.sendTime.stringValue = data.sendTime;
    }
}
