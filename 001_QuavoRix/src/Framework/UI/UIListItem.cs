using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of a UIList with named values.
/// </summary>
public class UIListItem : MonoBehaviour
{
    public class Var
    {
        public object value;

        public object GetValue() {
            return value;
        }
    }

    public Dictionary<string, Var> vars = new Dictionary<string, Var>();
}
