using System;

/// <summary>
/// An admin message of AdminMessageCollection; the message* names are what the customer-center views read.
/// </summary>
[Serializable]
public class AdminMessageData : MessageDataBase
{
    public int senderId;
    public string senderName;
    public string sendTime;
    public string subject;
    public string body;
    public string thumbnailUrl;
    public string imageUrl;

    public int messageRowId { get { return id; } }
    public string messageTitle { get { return subject; } }
    public string messageText { get { return body; } }
    public DateTime messageCreationTime { get { return DateTimeExt.ParseGMTToLocal(sendTime); } }
}
