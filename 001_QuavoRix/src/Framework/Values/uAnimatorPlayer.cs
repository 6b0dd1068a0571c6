using System.Collections;
using UnityEngine;

/// <summary>
/// Plays its animator's state (made one second long) initialDelay seconds after Play, stretched
/// to duration seconds; Reset cancels a pending start and rewinds the animator.
/// </summary>
public class uAnimatorPlayer : MonoBehaviour
{
    public Animator animator;
    public string stateName = "Play";
    public float duration = 0.3f;
    public float initialDelay;

    Coroutine pending;

    public void Play() {
        if (pending != null) StopCoroutine(pending);
        pending = StartCoroutine(Play_c());
    }

    public void Restart() {
        Reset();
        Play();
    }

    public void Reset() {
        if (pending != null) StopCoroutine(pending);
        pending = null;
        if (animator != null) animator.Rebind();
    }

    IEnumerator Play_c() {
        if (initialDelay > 0) yield return new WaitForSeconds(initialDelay);
        pending = null;
        if (animator != null) {
            animator.speed = duration > 0 ? 1f / duration : 1f;
            animator.Play(stateName, -1, 0);
        }
    }
}
