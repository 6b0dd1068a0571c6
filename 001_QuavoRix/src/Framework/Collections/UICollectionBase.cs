using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds a list of item data and tells its listeners of every change. Each entry's index always
/// matches its position in the list.
/// </summary>
public class UICollectionBase : MonoBehaviour
{
    public List<UICollectionItemDataBase> list = new List<UICollectionItemDataBase>();
    public uString status;
    public ObservableVariable<bool> loadingData = new ObservableVariable<bool>();

    /// <summary>The whole list was replaced or cleared.</summary>
    public event Action Updated;
    /// <summary>Raised after every change of any kind.</summary>
    public event Action Modified;
    public event Action<int, UICollectionItemDataBase> ItemAdded;
    public event Action<int, UICollectionItemDataBase> ItemRemoved;
    public event Action<int, UICollectionItemDataBase> ItemUpdated;

    public virtual void LoadItems(object arg) {
    }

    public int GetItemsCount() {
        return list.Count;
    }

    public UICollectionItemDataBase GetItem(int i) {
        return list[i];
    }

    public T GetItem<T>(int i) where T : UICollectionItemDataBase {
        return (T)list[i];
    }

    public void AddItem(UICollectionItemDataBase data) {
        data.index = list.Count;
        list.Add(data);
        if (ItemAdded != null) ItemAdded(data.index, data);
        FireModified();
    }

    public void RemoveItem(int i) {
        var data = list[i];
        list.RemoveAt(i);
        Renumber(i);
        if (ItemRemoved != null) ItemRemoved(i, data);
        FireModified();
    }

    public void RemoveItem(UICollectionItemDataBase data) {
        int i = list.IndexOf(data);
        if (i >= 0) RemoveItem(i);
    }

    public void UpdateItem(UICollectionItemDataBase data, int i) {
        list[i] = data;
        data.index = i;
        FireItemUpdated(i);
        FireModified();
    }

    public void UpdateItem(int i, UICollectionItemDataBase data) {
        UpdateItem(data, i);
    }

    public void UpdateItem<T>(int i, Action<T> update) where T : UICollectionItemDataBase {
        update((T)list[i]);
        FireItemUpdated(i);
        FireModified();
    }

    public void UpdateAllItems<T>(Action<T> update) where T : UICollectionItemDataBase {
        for (int i = 0; i < list.Count; i++) {
            update((T)list[i]);
            FireItemUpdated(i);
        }
        FireModified();
    }

    /// <summary>
    /// Visits every entry by position, so the action may call UpdateItem on the entry it gets.
    /// </summary>
    public void IterateAllItems<T>(Action<T> action) where T : UICollectionItemDataBase {
        for (int i = 0; i < list.Count; i++) {
            action((T)list[i]);
        }
    }

    public void ClearList() {
        list.Clear();
        FireUpdated();
    }

    /// <summary>
    /// Copies the given entries, so the caller may reuse its list afterwards.
    /// </summary>
    public void UpdateList(List<UICollectionItemDataBase> items) {
        list = new List<UICollectionItemDataBase>(items);
        Renumber(0);
        FireUpdated();
    }

    void Renumber(int from) {
        for (int i = from; i < list.Count; i++) {
            list[i].index = i;
        }
    }

    void FireItemUpdated(int i) {
        if (ItemUpdated != null) ItemUpdated(i, list[i]);
    }

    void FireUpdated() {
        if (Updated != null) Updated();
        FireModified();
    }

    void FireModified() {
        if (Modified != null) Modified();
    }
}
