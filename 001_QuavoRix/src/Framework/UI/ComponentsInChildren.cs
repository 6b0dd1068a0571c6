using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The components of a type on an object and all its children, inactive ones too.
/// </summary>
public class ComponentsInChildren<T> where T : Component
{
    public List<T> comps;

    public ComponentsInChildren(Transform root) {
        comps = new List<T>(root.GetComponentsInChildren<T>(true));
    }
}
