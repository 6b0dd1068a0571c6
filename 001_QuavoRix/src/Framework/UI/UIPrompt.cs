using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A question box of its own screen: title, message and one or two buttons. A button hides the
/// prompt, then runs its action.
/// </summary>
public class UIPrompt : MonoBehaviour
{
    public Text title;
    public Text message;
    public Button button1;
    public Text button1Label;
    public Button button2;
    public Text button2Label;

    Action action1, action2;

    public bool active { get { return gameObject.activeSelf; } }

    void Awake() {
        button1.onClick.AddListener(() => Click(action1));
        button2.onClick.AddListener(() => Click(action2));
    }

    void Click(Action a) {
        gameObject.SetActive(false);
        if (a != null) a();
    }

    public void Activate(string t, string m, string l1, Action a1, string l2 = null, Action a2 = null) {
        gameObject.SetActive(true);
        title.text = t;
        message.text = m;
        button1Label.text = l1;
        action1 = a1;
        button2Label.text = l2;
        action2 = a2;
        button2.gameObject.SetActive(!string.IsNullOrEmpty(l2));
        Debug.Log("[Prompt] " + t + ": " + m + " [" + l1 + "]" + (string.IsNullOrEmpty(l2) ? "" : " [" + l2 + "]"));
    }
}
