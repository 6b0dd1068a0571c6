/*
 * Fades a UI graphic's color over game time; the constructor starts the run at once, and a
 * destroyed graphic ends it without a callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Interpolate
{
    /// <summary>
    /// Changes a UI graphic's color from one color to another.
    /// </summary>
    public class UIGraphicColor : Interpolation
    {
        Graphic graphic;
        Color from, to;

        public UIGraphicColor(Graphic graphic, Color from, Color to, float duration) {
            this.graphic = graphic;
            this.from = from;
            this.to = to;
            Begin(duration, null);
        }

        protected override Object target { get { return graphic; } }

        protected override void Apply(float t) {
            // A duration of 0 or less gives t of 1 on the first frame, so the end color is set at
            // once.
            graphic.color = t >= 1 ? to : Color.Lerp(from, to, t);
        }
    }
}
