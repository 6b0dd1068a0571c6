/*
 * Resizes a transform over game time; building one starts it with no end callback, and it stops
 * early if tr is destroyed.
 */
using UnityEngine;

namespace Interpolate
{
    /// <summary>
    /// Changes a transform's localScale from one size to another.
    /// </summary>
    public class Scale : Interpolation
    {
        Transform tr;
        Vector3 from, to;

        public Scale(Transform tr, Vector3 from, Vector3 to, float duration) {
            this.tr = tr;
            this.from = from;
            this.to = to;
            Begin(duration, null);
        }

        protected override Object target { get { return tr; } }

        protected override void Apply(float t) {
            // The base has already clamped t to 0..1.
            tr.localScale = t >= 1 ? to : Vector3.Lerp(from, to, t);
        }
    }
}
