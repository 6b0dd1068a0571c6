using System;

/// <summary>
/// One entry of a UICollectionBase. The collection keeps index equal to the entry's position.
/// </summary>
[Serializable]
public class UICollectionItemDataBase
{
    public int index;
    public bool isRead;

    public virtual string GetDumpString() {
        return index.ToString();
    }
}
