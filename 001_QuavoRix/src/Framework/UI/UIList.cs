using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of rows made from template, which stays hidden. New rows go beside the template (under
/// this list when the template has no parent).
/// </summary>
public class UIList : MonoBehaviour
{
    public Transform template;
    public List<GameObject> items = new List<GameObject>();

    void Awake() {
        if (template != null)
            template.gameObject.SetActive(false);
    }

    public GameObject AddNewItem() {
        var parent = template.parent != null ? template.parent : transform;
        var item = Instantiate(template.gameObject, parent);
        item.SetActive(true);
        items.Add(item);
        return item;
    }

    public void ClearItems() {
        foreach (var item in items)
            if (item != null)
                Destroy(item);
        items.Clear();
    }
}
