using UnityEngine;

/// <summary>
/// An in-game test of one component. The target is this object's T, else the scene's; Init runs
/// at Start and Test whenever it is called.
/// </summary>
public abstract class ComponentTestBase<T> : MonoBehaviour where T : Object
{
    public T target;

    void Start() {
        if (target == null) target = GetComponent<T>();
        if (target == null) target = FindObjectOfType<T>();
        Init();
    }

    public abstract void Init();

    public abstract void Test();
}
