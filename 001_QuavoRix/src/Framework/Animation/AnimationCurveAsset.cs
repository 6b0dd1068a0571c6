using UnityEngine;

/// <summary>
/// A time curve kept as an asset, so several tweens can share it.
/// </summary>
public class AnimationCurveAsset : ScriptableObject
{
    public AnimationCurve curve;
}
