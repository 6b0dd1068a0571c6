/*
 * Shows draw stages on a screen through three optional panels: the next-stage panel, a countdown,
 * and the drawn ball with its animation. Every reference is null-checked, so any of them can be
 * left unassigned and that part is skipped.
 */
using UnityEngine;

namespace QuavoRix
{
    public class BallScreenAnimaton : MonoBehaviour
    {
        [Space(10)]
        public Panel nextStagePanel;

        [Space(10)]
        public Panel countdownPanel;
        public Looper countdownLooper;

        [Space(10)]
        public Panel ballPanel;
        public Ball ball;
        public AnimationBase ballAnimation;

        public void ShowNextStagePanel()
        {
            if(nextStagePanel != null)
            {
                nextStagePanel.Activate();
            }
        }

        public void ShowCountDown(int seconds)
        {
            if(countdownLooper != null)
            {
                // The looper's start value is set before its panel is activated; for example,
                // ShowCountDown(5) gives a startFrom of 5.
                countdownLooper.startFrom = seconds;
            }
            if(countdownPanel != null)
            {
                countdownPanel.Activate();
            }
        }

        public void ShowBall(int number, bool quavoRix)
        {
            if(ball != null)
            {
                // isQuavoRix must be set before SetNumber, which reads it to choose the format
                // and color.
                ball.isQuavoRix.Value = quavoRix;
                ball.SetNumber(number);
            }

            if(ballPanel != null)
            {
                ballPanel.Activate();
            }

            // The ball animation starts only after the number and panel are set.
            if(ballAnimation != null)
            {
                ballAnimation.StartAnim();
            }
        }

    }
}
