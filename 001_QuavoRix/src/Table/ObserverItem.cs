using UnityEngine;

/// <summary>A row of the table's observers list.</summary>
public class ObserverItem : MonoBehaviour {
    public uString username;
}
