using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Tells when this object has been enabled, one frame later, so that listeners enabled in the same
/// frame hear it too.
/// </summary>
public class GameObjectEvents : MonoBehaviour
{
    public event Action DelayedEnableEvent;

    void OnEnable() {
        StartCoroutine(DelayedEnable());
    }

    IEnumerator DelayedEnable() {
        yield return null;
        if (DelayedEnableEvent != null) DelayedEnableEvent();
    }
}
