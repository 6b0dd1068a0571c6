using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Wraps the InputField of the same object (one is added when missing) and passes on its events:
/// OnValueChanged while typing, OnEndEdit and SubmitEvent when editing ends.
/// </summary>
public class UIInputField : MonoBehaviour
{
    public event Action<string> OnEndEdit;
    public event Action<string> OnValueChanged;
    public UnityEvent<string> SubmitEvent = new UnityEvent<string>();

    InputField m_inputField;

    public InputField inputField {
        get {
            if (m_inputField == null) {
                m_inputField = GetComponent<InputField>();
                if (m_inputField == null)
                    m_inputField = gameObject.AddComponent<InputField>();
                m_inputField.onValueChanged.AddListener(s => { if (OnValueChanged != null) OnValueChanged(s); });
                m_inputField.onEndEdit.AddListener(s => {
                    if (OnEndEdit != null) OnEndEdit(s);
                    SubmitEvent.Invoke(s);
                });
            }
            return m_inputField;
        }
    }

    public string text {
        get { return inputField.text; }
        set { inputField.text = value; }
    }

    public bool interactable {
        get { return inputField.interactable; }
        set { inputField.interactable = value; }
    }

    void Awake() {
        var f = inputField;
    }
}
