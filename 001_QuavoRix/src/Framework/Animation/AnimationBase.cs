using UnityEngine;

/// <summary>
/// An animation that other components start, stop and reset without knowing what it moves.
/// </summary>
public abstract class AnimationBase : MonoBehaviour
{
    public abstract void StartAnim();

    public abstract void StopAnim();

    public abstract void ResetAnim();

    public virtual float Duration { get { return 0; } }
}
