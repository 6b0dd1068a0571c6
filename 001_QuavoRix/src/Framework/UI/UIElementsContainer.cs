using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the parts of a spawned UI element for the code that fills and moves it.
/// </summary>
public class UIElementsContainer : MonoBehaviour
{
    public Text[] textComps;
    public CurveTween[] transformTweenComps;
}
