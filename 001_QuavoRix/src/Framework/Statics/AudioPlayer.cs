using UnityEngine;

/// <summary>
/// Plays sound effects by clip or by clip name on one of its sources. The on/off settings are kept in
/// PlayerPrefs.
/// </summary>
public class AudioPlayer : MonoBehaviour
{
    public AudioClip[] clips;
    public AudioSource[] sources;

    static AudioPlayer instance;

    public static bool effectsOn
    {
        get { return PlayerPrefs.GetInt("EffectsOn", 1) == 1; }
        set { PlayerPrefs.SetInt("EffectsOn", value ? 1 : 0); }
    }

    public static bool musicOn
    {
        get { return PlayerPrefs.GetInt("MusicOn", 1) == 1; }
        set { PlayerPrefs.SetInt("MusicOn", value ? 1 : 0); }
    }

    void Awake()
    {
        instance = this;
    }

    public static void PlaySFX(string clipName, int source = 0)
    {
        if (instance == null || instance.clips == null)
            return;

        PlaySFX(System.Array.Find(instance.clips, c => c != null && c.name == clipName), source);
    }

    public static void PlaySFX(AudioClip clip, int source = 0)
    {
        if (!effectsOn || clip == null || instance == null || instance.sources == null || source >= instance.sources.Length)
            return;

        instance.sources[source].clip = clip;
        instance.sources[source].Play();
    }
}
