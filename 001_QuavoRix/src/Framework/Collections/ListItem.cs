/// <summary>
/// One row of a UICollectionViewBase: the entry and the view made for it.
/// </summary>
public class ListItem
{
    public UICollectionItemDataBase data;
    public UICollectionItemViewBase view;
}
