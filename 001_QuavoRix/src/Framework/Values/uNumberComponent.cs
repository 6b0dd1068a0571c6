using UnityEngine;

/// <summary>
/// A component that a uNumber hands its value to each time the value is set.
/// </summary>
public abstract class uNumberComponent : MonoBehaviour
{
    public abstract void Handle(ref double s);
}
