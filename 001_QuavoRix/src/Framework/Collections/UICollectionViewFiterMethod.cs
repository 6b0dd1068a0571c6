using UnityEngine;

/// <summary>
/// A filter on the GameObject of a UICollectionViewBase. FilterItem returning true hides the item.
/// </summary>
public abstract class UICollectionViewFiterMethod : MonoBehaviour
{
    public abstract bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view);

    /// <summary>
    /// Re-applies the filters of this object's view to all its items.
    /// </summary>
    public virtual void Filter() {
        var view = GetComponent<UICollectionViewBase>();
        if (view != null) view.ApplyFilters();
    }
}
