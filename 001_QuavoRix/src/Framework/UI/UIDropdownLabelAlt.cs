using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A second label of the Dropdown of the same object, showing the chosen option's text.
/// </summary>
public class UIDropdownLabelAlt : MonoBehaviour
{
    public Text label;

    Dropdown dropdown;

    void Awake() {
        dropdown = GetComponent<Dropdown>();
        dropdown.onValueChanged.AddListener(UpdateLabel);
    }

    public void UpdateLabel(int index) {
        if (dropdown == null)
            dropdown = GetComponent<Dropdown>();
        label.text = index >= 0 && index < dropdown.options.Count ? dropdown.options[index].text : string.Empty;
    }
}
