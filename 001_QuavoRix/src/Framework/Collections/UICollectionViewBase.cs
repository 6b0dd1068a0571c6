using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a collection: one view per entry, cloned from itemTemplate under content, kept in step
/// with the collection's events. The filters and sorts on this GameObject are applied after each
/// change, and the selected row is kept in selectedItem.
/// </summary>
public class UICollectionViewBase : MonoBehaviour
{
    public UICollectionBase collection;
    public UICollectionItemViewBase itemTemplate;
    public Transform content;

    public List<ListItem> items = new List<ListItem>();
    public ObservableVariable<ListItem> selectedItem = new ObservableVariable<ListItem>();

    void OnEnable() {
        if (itemTemplate != null) itemTemplate.gameObject.SetActive(false);
        if (collection == null) return;
        collection.Updated += Rebuild;
        collection.ItemAdded += OnItemAdded;
        collection.ItemRemoved += OnItemRemoved;
        collection.ItemUpdated += OnItemUpdated;
        Rebuild();
    }

    void OnDisable() {
        if (collection == null) return;
        collection.Updated -= Rebuild;
        collection.ItemAdded -= OnItemAdded;
        collection.ItemRemoved -= OnItemRemoved;
        collection.ItemUpdated -= OnItemUpdated;
    }

    /// <summary>
    /// Makes every view again. The selection stays, without a change, on the new entry that holds the same data: the
    /// same object, or one of its type with the same id (a reloaded list); else it is cleared.
    /// </summary>
    void Rebuild() {
        for (int i = 0; i < items.Count; i++) {
            Destroy(items[i].view.gameObject);
        }
        items.Clear();
        var selected = selectedItem.Value;
        for (int i = 0; i < collection.GetItemsCount(); i++) {
            var item = MakeItem(collection.GetItem(i));
            if (selected != null && SameData(selected.data, item.data)) {
                selected.data = item.data;
                selected.view = item.view;
                selected.view.isSelected.Value = true;
                item = selected;
                selected = null;
            }
            items.Add(item);
        }
        if (selected != null) selectedItem.Value = null;
        Refresh();
    }

    static bool SameData(UICollectionItemDataBase a, UICollectionItemDataBase b) {
        if (a == b) return true;
        var id = a.GetType().GetField("id");
        return id != null && a.GetType() == b.GetType() && Equals(id.GetValue(a), id.GetValue(b));
    }

    ListItem MakeItem(UICollectionItemDataBase data) {
        var view = Instantiate(itemTemplate, content != null ? content : transform);
        view.dataCollection = collection;
        view.collectionView = this;
        view.data = data;
        view.gameObject.SetActive(true);
        return new ListItem { data = data, view = view };
    }

    void OnItemAdded(int i, UICollectionItemDataBase data) {
        items.Insert(i, MakeItem(data));
        Refresh();
    }

    void OnItemRemoved(int i, UICollectionItemDataBase data) {
        var item = items[i];
        items.RemoveAt(i);
        if (selectedItem.Value == item) selectedItem.Value = null;
        Destroy(item.view.gameObject);
        Refresh();
    }

    void OnItemUpdated(int i, UICollectionItemDataBase data) {
        items[i].data = data;
        items[i].view.data = data;
        Refresh();
    }

    void Refresh() {
        ApplyFilters();
        foreach (var sort in GetComponents<UICollectionViewSortMethod>()) {
            if (sort.enabled) sort.Sort(this);
        }
    }

    /// <summary>
    /// Shows each item that no enabled filter hides. Without filters nothing is changed.
    /// </summary>
    public void ApplyFilters() {
        var filters = GetComponents<UICollectionViewFiterMethod>();
        if (filters.Length == 0) return;
        for (int i = 0; i < items.Count; i++) {
            bool hide = false;
            foreach (var filter in filters) {
                if (filter.enabled && filter.FilterItem(items[i].data, items[i].view)) hide = true;
            }
            items[i].view.gameObject.SetActive(!hide);
        }
    }

    internal void OnItemSelected(UICollectionItemViewBase view) {
        var item = items.Find(x => x.view == view);
        if (item == null || selectedItem.Value == item) return;
        var previous = selectedItem.Value;
        selectedItem.Value = item;
        if (previous != null) previous.view.Deselect();
    }

    internal void OnItemDeselected(UICollectionItemViewBase view) {
        if (selectedItem.Value != null && selectedItem.Value.view == view) selectedItem.Value = null;
    }
}
