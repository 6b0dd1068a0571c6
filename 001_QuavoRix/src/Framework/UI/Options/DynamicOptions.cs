using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list of options with one selected (index 0 at first). Subclasses make the options in
/// GetAdditionalOptions, which is asked on enable while there are none, or every time while it
/// returns true (options that change). The options show in dropdown, when set; picking one there
/// selects it. SelectionChanged tells of a new selection.
/// </summary>
public class DynamicOptions : MonoBehaviour
{
    public Dropdown dropdown;
    public List<DynamicOption> options = new List<DynamicOption>();
    public int selectedIndex;

    public event Action SelectionChanged;

    bool optionsChange, filling;

    public DynamicOption selectedOption {
        get { return selectedIndex >= 0 && selectedIndex < options.Count ? options[selectedIndex] : null; }
    }

    protected void OnEnable() {
        if (dropdown != null)
            dropdown.onValueChanged.AddListener(OnDropdown);
        if (options.Count == 0 || optionsChange)
            optionsChange = GetAdditionalOptions();
    }

    protected void OnDisable() {
        if (dropdown != null)
            dropdown.onValueChanged.RemoveListener(OnDropdown);
    }

    protected virtual bool GetAdditionalOptions() {
        return false;
    }

    protected void SetAdditionalOptions(List<DynamicOption> additional) {
        options.Clear();
        options.AddRange(additional);
        FireOptionsUpdated();
    }

    protected void FireOptionsUpdated() {
        if (dropdown == null)
            return;
        var names = new List<string>();
        foreach (var o in options)
            names.Add(o.name);
        filling = true;
        dropdown.ClearOptions();
        dropdown.AddOptions(names);
        dropdown.value = selectedIndex;
        filling = false;
    }

    void OnDropdown(int index) {
        if (!filling)
            Select(index);
    }

    public void Select(int index) {
        if (index == selectedIndex)
            return;
        selectedIndex = index;
        if (dropdown != null)
            dropdown.value = index;
        if (SelectionChanged != null) SelectionChanged();
    }
}
