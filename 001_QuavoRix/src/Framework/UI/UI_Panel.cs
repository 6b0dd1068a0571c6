using UnityEngine;

/// <summary>
/// A menu of screens, one child each; opening an item shows this panel and that child only.
/// </summary>
public class UI_Panel : MonoBehaviour
{
    public void ActivateMenuItem(int index) {
        gameObject.SetActive(true);
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i == index);
    }
}
