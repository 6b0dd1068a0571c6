using UnityEngine;

namespace QuavoRix
{
    /// <summary>
    /// A numbered ball whose number format and color depend on whether it is the quavorix.
    /// </summary>
    public class Ball : uNumberComponent
    {
        public Rigidbody rb;
        public Transform lights;

        public uNumber number;
        public uBool isQuavoRix;

        public BallColorResources colorRes;
        public uColor color;

        public int GetNumber()
        {
            return (int)number.Value;
        }

        public void SetNumber(int num)
        {
            // The format is set before Value so the new number is shown with it; a normal ball 7
            // shows as "07", a quavorix as "7".
            if (isQuavoRix.Value)
            {
                number.format = "0";
            }
            else
            {
                number.format = "00";
            }
            number.Value = num;
            if(colorRes != null)
            {
                color.Value = colorRes.GetColor(isQuavoRix.Value ? BallType.Power : BallType.Normal, (int)number.Value);
            }
            // A negative number hides the ball; SetNewNumbers fills empty slots with -1 for this.
            if (num < 0)
                gameObject.SetActive(false);
            else
                gameObject.SetActive(true);
        }

        /// <summary>
        /// The incoming double is truncated to an int.
        /// </summary>
        public override void Handle(ref double s)
        {
            SetNumber((int)s);
        }
    }
}
