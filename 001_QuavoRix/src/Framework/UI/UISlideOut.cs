using UnityEngine;

/// <summary>
/// A view that slides in over the screen; open tells whether it is out.
/// </summary>
public class UISlideOut : MonoBehaviour
{
    public bool open;

    public void Open(bool animate) {
        open = true;
        gameObject.SetActive(true);
    }

    public void Close(bool animate) {
        open = false;
    }
}
