/// <summary>
/// Holds one news entry's fields for a collection; GetDumpString writes the index, the news id in
/// parentheses, then the date and lobby flag.
/// </summary>
public class NewsItemData : UICollectionItemDataBase
{
    public int newsId;
    public string newsTitle;
    public string shortDescription;
    public string newsDescription;
    public string newsThumbnail;
    public string newsBanner;
    public string newsDate;
    public bool showInLobby;

    public override string GetDumpString()
    {
        return string.Format("{0} ({3}) {1} {2}", this.index, this.newsDate, this.showInLobby, this.newsId);
    }
}
