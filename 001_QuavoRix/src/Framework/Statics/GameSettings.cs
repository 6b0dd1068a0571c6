using UnityEngine;

/// <summary>
/// The settings panel's switches: sound (effects and music together) and keeping the screen on.
/// </summary>
public static class GameSettings
{
    public static bool screenAlwaysOn
    {
        get { return PlayerPrefs.GetInt("ScreenAlwaysOn", 0) == 1; }
        set
        {
            PlayerPrefs.SetInt("ScreenAlwaysOn", value ? 1 : 0);
            Screen.sleepTimeout = value ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
        }
    }

    public static void ToggleSoundSetting()
    {
        AudioPlayer.effectsOn = !AudioPlayer.effectsOn;
        AudioPlayer.musicOn = AudioPlayer.effectsOn;
    }

    public static void ToggleScreenSetting()
    {
        screenAlwaysOn = !screenAlwaysOn;
    }
}
