/*
 * Construction alone starts the move: the constructor stores the endpoints, then Begin runs Apply
 * each frame with t from 0 to 1, until the end or until tr is destroyed.
 */
using System;
using UnityEngine;

namespace Interpolate
{
    /// <summary>
    /// Moves a transform's position (localPosition when local) from one point to another.
    /// </summary>
    public class Position : Interpolation
    {
        Transform tr;
        Vector3 from, to;
        bool local;

        public Position(Transform tr, Vector3 from, Vector3 to, float duration, bool local = false, Action callback = null) {
            this.tr = tr;
            this.from = from;
            this.to = to;
            this.local = local;
            Begin(duration, callback);
        }

        protected override UnityEngine.Object target { get { return tr; } }

        protected override void Apply(float t) {
            // At t of 1 the exact end is set, not a lerp result.
            Vector3 v = t >= 1 ? to : Vector3.Lerp(from, to, t);
            if (local) tr.localPosition = v;
            else tr.position = v;
        }
    }
}
