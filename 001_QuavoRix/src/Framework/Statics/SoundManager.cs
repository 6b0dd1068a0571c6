/*
 * Keeps one SoundManager per scene for the slider sound. instance finds the scene's SoundManager
 * or makes one, and Awake claims the slot and adds an AudioSource when slider is unset.
 */
using UnityEngine;

/// <summary>
/// Holds the shared UI sound sources (the slider tick).
/// </summary>
public class SoundManager : MonoBehaviour
{
    public AudioSource slider;

    static SoundManager m_instance;

    public static SoundManager instance
    {
        get
        {
            if (m_instance == null)
                m_instance = FindObjectOfType<SoundManager>() ?? new GameObject("SoundManager").AddComponent<SoundManager>();
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
        if (slider == null)
            slider = gameObject.AddComponent<AudioSource>();
    }
}
