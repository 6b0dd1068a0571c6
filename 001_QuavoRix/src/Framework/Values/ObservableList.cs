using System;
using System.Collections.Generic;

/// <summary>
/// A list that raises Updated each time it is replaced.
/// </summary>
public class ObservableList<T>
{
    public event Action Updated;

    List<T> items = new List<T>();

    public int GetItemsCount() {
        return items.Count;
    }

    public T GetItem(int index) {
        return items[index];
    }

    public void UpdateList(List<T> list) {
        items = new List<T>(list);
        if (Updated != null) Updated();
    }
}
