/*
 * Show makes the box visible and stores the labels and callbacks. A button click goes through
 * Click, which calls Dismiss before the button's action; Dismiss runs the dismissed callback once.
 * Awake fills any unset part with a new child Text or Button, so a Popup made from code still
 * works.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shared message box. Show fills the one Popup of the scene (made on first use when the scene
/// has none); a button hides it, then runs its action. A second button shows only with a label.
/// </summary>
public class Popup : MonoBehaviour
{
    public Text title;
    public Text message;
    public Button button1;
    public Text button1Label;
    public Button button2;
    public Text button2Label;

    static Popup instance;
    Action action1, action2, dismissed;

    static Popup Instance {
        get {
            // The lookup includes inactive objects because the box stays inactive while hidden. A
            // new object is made only when the scene has none.
            if (instance == null)
                instance = FindObjectOfType<Popup>(true);
            if (instance == null)
                instance = new GameObject("Popup").AddComponent<Popup>();
            return instance;
        }
    }

    void Awake() {
        // Awake also runs inside AddComponent when Instance makes the Popup, so the parts exist
        // before Show fills them.
        instance = this;
        if (title == null) title = NewText("Title");
        if (message == null) message = NewText("Message");
        if (button1 == null) button1 = NewText("Button1").gameObject.AddComponent<Button>();
        if (button2 == null) button2 = NewText("Button2").gameObject.AddComponent<Button>();
        if (button1Label == null) button1Label = Label(button1);
        if (button2Label == null) button2Label = Label(button2);
        button1.onClick.AddListener(() => Click(action1));
        button2.onClick.AddListener(() => Click(action2));
    }

    Text NewText(string n) {
        var go = new GameObject(n);
        go.transform.SetParent(transform, false);
        return go.AddComponent<Text>();
    }

    static Text Label(Button b) {
        var t = b.GetComponentInChildren<Text>(true);
        return t != null ? t : b.gameObject.AddComponent<Text>();
    }

    void Click(Action a) {
        // The box is hidden first, so an action that calls Show again leaves its new box open.
        Dismiss();
        if (a != null) a();
    }

    public static void Show(string title, string message, string button1, Action action1, string button2 = null, Action action2 = null, Action dismissed = null) {
        var p = Instance;
        p.gameObject.SetActive(true);
        p.title.text = title;
        p.message.text = message;
        p.button1Label.text = button1;
        p.action1 = action1;
        p.button2Label.text = button2;
        p.action2 = action2;
        // Button2 is hidden when its label is null or empty, but its action is still stored.
        p.button2.gameObject.SetActive(!string.IsNullOrEmpty(button2));
        p.dismissed = dismissed;
        Debug.Log("[Popup] " + title + ": " + message + " [" + button1 + "]" + (string.IsNullOrEmpty(button2) ? "" : " [" + button2 + "]"));
    }

    public static void Dismiss() {
        if (instance == null || !instance.gameObject.activeSelf)
            return;
        instance.gameObject.SetActive(false);
        // dismissed is cleared before it runs, so a callback that calls Show keeps its own new
        // dismissed callback.
        var d = instance.dismissed;
        instance.dismissed = null;
        if (d != null) d();
    }
}
