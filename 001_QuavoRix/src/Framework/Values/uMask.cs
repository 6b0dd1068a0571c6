using System;
using UnityEngine.UI;

/// <summary>
/// The graphic that marks a choice (shown or hidden by its owner).
/// </summary>
[Serializable]
public class uMask
{
    public Graphic targetGraphic;
}
