using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Object pools by name. Each OPool component is one pool of prefabs; Spawn reuses a despawned copy of
/// the prefab of that name, else clones the prefab (a bare object of that name when the pool has none).
/// </summary>
public class OPool : MonoBehaviour
{
    public string poolName;
    public Transform[] prefabs;

    static readonly Dictionary<string, OPool> pools = new Dictionary<string, OPool>();
    readonly Dictionary<string, Stack<Transform>> despawned = new Dictionary<string, Stack<Transform>>();

    void Awake()
    {
        if (!string.IsNullOrEmpty(poolName))
            pools[poolName] = this;
    }

    static OPool Get(string pool)
    {
        OPool p;
        if (!pools.TryGetValue(pool, out p) || p == null)
        {
            p = new GameObject("OPool " + pool).AddComponent<OPool>();
            pools[pool] = p;
            p.poolName = pool;
        }
        return p;
    }

    // The position is local to the parent; keepWorldScale keeps the object's world scale when parented.
    public static Transform Spawn(string pool, string prefabName, Vector3 position, Transform parent, bool keepWorldScale = false)
    {
        OPool p = Get(pool);
        Stack<Transform> free;
        Transform t = null;
        if (p.despawned.TryGetValue(prefabName, out free) && free.Count > 0)
        {
            t = free.Pop();
        }
        else
        {
            Transform prefab = p.prefabs == null ? null : System.Array.Find(p.prefabs, x => x != null && x.name == prefabName);
            t = prefab != null ? Instantiate(prefab) : new GameObject(prefabName).transform;
            t.name = prefabName;
        }
        t.SetParent(parent, keepWorldScale);
        t.localPosition = position;
        t.gameObject.SetActive(true);
        return t;
    }

    public static void Despawn(string pool, Transform t)
    {
        OPool p = Get(pool);
        t.gameObject.SetActive(false);
        t.SetParent(p.transform, false);
        Stack<Transform> free;
        if (!p.despawned.TryGetValue(t.name, out free))
            p.despawned[t.name] = free = new Stack<Transform>();
        free.Push(t);
    }
}
