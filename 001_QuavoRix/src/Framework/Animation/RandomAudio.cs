using UnityEngine;

/// <summary>
/// Plays one clip picked at random from clips on source.
/// </summary>
public class RandomAudio : MonoBehaviour
{
    public AudioSource source;
    public AudioClip[] clips = new AudioClip[0];

    public void PlayRandom() {
        if (clips.Length == 0) return;
        source.clip = clips[Random.Range(0, clips.Length)];
        source.Play();
    }

    public void Stop() {
        source.Stop();
    }
}
