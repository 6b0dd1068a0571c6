using UnityEngine;

/// <summary>
/// Hidden object, made on first use and kept across scenes, whose coroutines run the delayed
/// actions and the value animations.
/// </summary>
public class DelayedRunner : MonoBehaviour
{
    static DelayedRunner m_instance;

    public static DelayedRunner instance {
        get {
            if (m_instance == null) {
                var go = new GameObject("DelayedRunner");
                DontDestroyOnLoad(go);
                m_instance = go.AddComponent<DelayedRunner>();
            }
            return m_instance;
        }
    }
}
