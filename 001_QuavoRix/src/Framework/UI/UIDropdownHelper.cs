using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps every value the Dropdown of the same object has taken, so a change can be undone.
/// </summary>
public class UIDropdownHelper : MonoBehaviour
{
    public Dropdown dropdown;
    public List<int> valuesHistory = new List<int>();

    void Awake() {
        if (dropdown == null)
            dropdown = GetComponent<Dropdown>();
        valuesHistory.Add(dropdown.value);
        dropdown.onValueChanged.AddListener(valuesHistory.Add);
    }
}
