using UnityEngine;

/// <summary>
/// Shows one child of this object at a time.
/// </summary>
public class ChildToggler : MonoBehaviour
{
    public void ToggleAtIndex(int index) {
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i == index);
    }
}
