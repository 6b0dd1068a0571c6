using System;
using UnityEngine;

/// <summary>
/// The objects a uEnum shows while its value is this condition's value.
/// </summary>
[Serializable]
public class uEnumCond<T>
{
    public T value;
    public GameObject[] objects;
}
