/*
 * Drives one slot's display through four AnimationBase pieces: a ball pop/hide pair and a glass
 * up/down pair. Init resets all of them and sets the number without animating. Each other method
 * stops both members of its pair before starting one, so the two never run together.
 */
using UnityEngine;

namespace QuavoRix
{
    public class BallPopAnimation : MonoBehaviour
    {
        public Ball ball;

        public AnimationBase popAnim;
        public AnimationBase hideAnim;
        public AnimationBase glassUpAnim;
        public AnimationBase glassHideAnim;

        public void Init(int num)
        {
            glassHideAnim.ResetAnim();
            glassUpAnim.ResetAnim();
            // popAnim is only stopped here, not reset like the other three.
            popAnim.StopAnim();
            hideAnim.ResetAnim();

            ball.SetNumber(num);
        }

        public void Pop(int num)
        {
            hideAnim.StopAnim();
            popAnim.StopAnim();
            popAnim.StartAnim();

            ball.SetNumber(num);
        }

        public void Hide()
        {
            hideAnim.StopAnim();
            popAnim.StopAnim();
            hideAnim.StartAnim();
        }

        public void GlassUp()
        {
            glassUpAnim.StopAnim();
            glassHideAnim.StopAnim();
            glassUpAnim.StartAnim();
        }

        public void GlassDown()
        {
            glassUpAnim.StopAnim();
            glassHideAnim.StopAnim();
            glassHideAnim.StartAnim();
        }
    }
}
