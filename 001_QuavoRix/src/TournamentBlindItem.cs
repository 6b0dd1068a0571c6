/*
 * Displays one blind level row. Setting Level writes its number to the label, and level 0 is then
 * replaced by the localized, upper-cased break text. That text is applied again when the language
 * changes or the object is enabled.
 */
using UnityEngine;

public class TournamentBlindItem : MonoBehaviour
{
    public int id;
    public uBool selected;
    public uString level;
    public uString blind;
    public uNumber ante;
    public uNumber timeGap;
    public uBool isBlindGame;
    public uBool isAnteGame;

    private int _level;

    public int Level {
        get {
            return _level;
        }
        set {
            _level = value;
            level.Value = _level.ToString();
            UpdateLayout();
        }
    }

    private void OnEnable() {
        Localization.CurrentLanguageUpdated += UpdateLayout;
        UpdateLayout();
    }

    private void OnDisable() {
        Localization.CurrentLanguageUpdated -= UpdateLayout;
    }

    private void UpdateLayout() {
        if (Level == 0)
            level.Value = Localization.GetString("break", "BREAK").ToUpper();
    }
}
