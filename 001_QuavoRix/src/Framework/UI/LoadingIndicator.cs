using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows its indicator while any process runs. A key may run more than once (AddProccess), once
/// only (AddProccessSingle); RemoveProccess ends one run. The newest message is shown, "HIDDEN"
/// or none shows no text.
/// </summary>
public class LoadingIndicator : MonoBehaviour
{
    public static LoadingIndicator StaticInstance;

    public GameObject indicator;
    public Text messageText;

    List<KeyValuePair<string, string>> processes = new List<KeyValuePair<string, string>>();

    bool isLoading { get { return processes.Count > 0; } }

    void Awake() {
        StaticInstance = this;
        UpdateView();
    }

    public void AddProccess(string key, string msg = null) {
        processes.Add(new KeyValuePair<string, string>(key, msg));
        UpdateView();
    }

    public void AddProccessSingle(string key, string msg = null) {
        if (!processes.Exists(p => p.Key == key))
            AddProccess(key, msg);
    }

    public void RemoveProccess(string key) {
        int i = processes.FindLastIndex(p => p.Key == key);
        if (i >= 0)
            processes.RemoveAt(i);
        UpdateView();
    }

    void UpdateView() {
        if (indicator != null)
            indicator.SetActive(isLoading);
        if (messageText != null) {
            string msg = isLoading ? processes[processes.Count - 1].Value : null;
            messageText.text = msg == null || msg == "HIDDEN" ? string.Empty : msg;
        }
    }
}
