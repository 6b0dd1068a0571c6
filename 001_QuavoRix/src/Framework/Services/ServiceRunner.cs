using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the coroutines of the web services (Download, RestAPI) on one hidden object that stays
/// across scenes.
/// </summary>
internal class ServiceRunner : MonoBehaviour
{
    static ServiceRunner instance;

    public static void Run(IEnumerator routine) {
        if (instance == null) {
            GameObject go = new GameObject("ServiceRunner");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ServiceRunner>();
        }
        instance.StartCoroutine(routine);
    }
}
