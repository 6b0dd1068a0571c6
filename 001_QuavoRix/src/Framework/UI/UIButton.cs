using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Passes on the clicks of the Button of the same object (one is added when missing).
/// </summary>
public class UIButton : MonoBehaviour
{
    public event Action Clicked;
    public event Action<UIButton> ThisClicked;

    Button m_button;

    public Button button {
        get {
            if (m_button == null) {
                m_button = GetComponent<Button>();
                if (m_button == null)
                    m_button = gameObject.AddComponent<Button>();
                m_button.onClick.AddListener(OnClicked);
            }
            return m_button;
        }
    }

    public bool interactable {
        get { return button.interactable; }
        set { button.interactable = value; }
    }

    protected virtual void OnClicked() {
        if (Clicked != null) Clicked();
        if (ThisClicked != null) ThisClicked(this);
    }

    void Awake() {
        var b = button;
    }
}
