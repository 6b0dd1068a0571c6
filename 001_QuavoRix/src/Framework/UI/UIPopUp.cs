using UnityEngine;

/// <summary>
/// A popup window of a screen, opened and closed in place.
/// </summary>
public class UIPopUp : MonoBehaviour
{
    public void Open() {
        Open(true);
    }

    public void Open(bool animate) {
        gameObject.SetActive(true);
    }

    public void Close(bool animate) {
        gameObject.SetActive(false);
    }
}
