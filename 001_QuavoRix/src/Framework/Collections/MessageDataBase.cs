using System;

/// <summary>
/// One message of a MessageCollectionBase; index is its position in the collection's messages.
/// It is also a collection entry, so a message can be shown by a UICollectionItemViewBase.
/// </summary>
[Serializable]
public class MessageDataBase : UICollectionItemDataBase
{
    public int id;
    public bool readStatus;
}
