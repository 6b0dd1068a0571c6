using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that adds its amount; clicks of the Button of the same object (one is added when
/// missing) raise ThisClicked.
/// </summary>
public class AmountButton : MonoBehaviour
{
    public double amount;
    public event Action<AmountButton> ThisClicked;

    Button m_button;

    public Button button {
        get {
            if (m_button == null) {
                m_button = GetComponent<Button>();
                if (m_button == null)
                    m_button = gameObject.AddComponent<Button>();
                m_button.onClick.AddListener(() => { if (ThisClicked != null) ThisClicked(this); });
            }
            return m_button;
        }
    }

    public bool interactable {
        get { return button.interactable; }
        set { button.interactable = value; }
    }

    void Awake() {
        var b = button;
    }
}
