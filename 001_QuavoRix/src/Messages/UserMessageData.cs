using System;

/// <summary>
/// A message from another user, held by UserMessageCollection.
/// </summary>
[Serializable]
public class UserMessageData : MessageDataBase
{
    public string thumbnailUrl;
    public string senderName;
    public string body;
    public string sendTime;
}
