using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Moves the target's position or rotation from startPoint to endPoint over duration seconds of
/// game time, after initialDleay, following timeCurve (linear when it has no keys). At the end the
/// value is set from the curve's end exactly and onEnd is invoked.
/// </summary>
public class CurveTween : AnimationBase
{
    public enum Scope { Position, Eulers }
    public enum Space { Global, Local }

    [Serializable]
    public class TweenPoint
    {
        public Vector3 valAbsolute;
        /// <summary>When set, the point is this transform's position (read each frame) instead of valAbsolute.</summary>
        public Transform valReference;

        public Vector3 Value { get { return valReference != null ? valReference.position : valAbsolute; } }
    }

    public Transform target;
    public Scope scope;
    public Space space;
    public TweenPoint startPoint = new TweenPoint();
    public TweenPoint endPoint = new TweenPoint();
    public float duration = 1f;
    public float initialDleay;
    public AnimationCurve timeCurve;
    public UnityEvent onEnd = new UnityEvent();

    [NonSerialized] public float timeElapsed;
    bool playing;
    float delayLeft;

    public void StartTween() {
        timeElapsed = 0;
        delayLeft = initialDleay;
        playing = true;
        Apply(0);
    }

    /// <summary>
    /// Ends a running tween at once: the value jumps to the end and onEnd is invoked.
    /// </summary>
    public void EndTween() {
        if (!playing) return;
        playing = false;
        timeElapsed = duration;
        Apply(1);
        onEnd.Invoke();
    }

    void Update() {
        if (!playing) return;
        float dt = Time.deltaTime;
        if (delayLeft > 0) {
            delayLeft -= dt;
            if (delayLeft > 0) return;
            dt = -delayLeft;
        }
        timeElapsed += dt;
        if (timeElapsed >= duration) EndTween();
        else Apply(timeElapsed / duration);
    }

    void Apply(float t) {
        float k = timeCurve != null && timeCurve.length > 0 ? timeCurve.Evaluate(t) : t;
        Vector3 v = k == 1 ? endPoint.Value : k == 0 ? startPoint.Value : Vector3.LerpUnclamped(startPoint.Value, endPoint.Value, k);
        Transform tr = target != null ? target : transform;
        if (scope == Scope.Position) {
            if (space == Space.Global) tr.position = v;
            else tr.localPosition = v;
        } else {
            if (space == Space.Global) tr.eulerAngles = v;
            else tr.localEulerAngles = v;
        }
    }

    public override void StartAnim() {
        StartTween();
    }

    /// <summary>
    /// Stops where it is, without onEnd.
    /// </summary>
    public override void StopAnim() {
        playing = false;
    }

    public override float Duration { get { return initialDleay + duration; } }

    public override void ResetAnim() {
        playing = false;
        Apply(0);
    }
}
