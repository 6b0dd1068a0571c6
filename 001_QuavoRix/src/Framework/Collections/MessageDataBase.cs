using System;

/// <summary>
/// One message of a MessageCollectionBase; index is its position in the collection's messages.
/// </summary>
[Serializable]
public class MessageDataBase
{
    public int index;
    public int id;
    public bool readStatus;
}
