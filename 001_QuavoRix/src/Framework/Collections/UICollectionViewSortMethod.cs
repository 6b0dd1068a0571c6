using UnityEngine;

/// <summary>
/// A sort on the GameObject of a UICollectionViewBase: orders the item views' siblings.
/// </summary>
public abstract class UICollectionViewSortMethod : MonoBehaviour
{
    public abstract void Sort(UICollectionViewBase view);
}
