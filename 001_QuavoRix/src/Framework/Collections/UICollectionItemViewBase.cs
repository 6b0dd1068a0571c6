using System;
using UnityEngine;

/// <summary>
/// Shows one entry of a collection. Setting data fills the view; a view made by a
/// UICollectionViewBase also knows its collection and reports its selection to that view.
/// </summary>
public class UICollectionItemViewBase : MonoBehaviour
{
    [NonSerialized] public UICollectionBase dataCollection;
    internal UICollectionViewBase collectionView;
    public uBool isSelected;

    UICollectionItemDataBase m_data;

    public UICollectionItemDataBase data {
        get { return m_data; }
        set {
            m_data = value;
            Populate();
        }
    }

    protected virtual void OnEnable() {
    }

    /// <summary>
    /// Fills the view from its data; a view without data is left as it is.
    /// </summary>
    public void Populate() {
        if (m_data != null) PopulateData();
    }

    protected virtual void PopulateData() {
    }

    public T GetData<T>() where T : UICollectionItemDataBase {
        return (T)m_data;
    }

    public virtual bool IsSelectable() {
        return true;
    }

    public void Select() {
        if (!IsSelectable()) return;
        isSelected.Value = true;
        OnSelect();
        if (collectionView != null) collectionView.OnItemSelected(this);
    }

    public void Deselect() {
        isSelected.Value = false;
        if (collectionView != null) collectionView.OnItemDeselected(this);
    }

    public virtual void OnSelect() {
    }

    /// <summary>
    /// Removes this view's entry from its collection; the collection's view then drops this view.
    /// </summary>
    public virtual void Delete() {
        if (dataCollection != null) dataCollection.RemoveItem(m_data);
    }
}
