using System;
using UnityEngine;

/// <summary>
/// A screen or section that is shown with Activate and hidden with Deactivate.
/// </summary>
public class Panel : MonoBehaviour
{
    public event Action Activated;

    public bool isActive { get { return gameObject.activeSelf; } }

    public void Activate() {
        gameObject.SetActive(true);
        if (Activated != null) Activated();
    }

    public void Deactivate() {
        gameObject.SetActive(false);
    }
}
