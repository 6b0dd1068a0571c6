/*
 * Animates a clone of refBall out of a machine with one shared CurveTween. Pick moves the clone
 * from initPostTarget to posTarget1, then to posTarget2, then rotates its parent to rotTarget.
 * SendBack turns the parent on to rotTarget2 and then hides the ball. Each step configures the
 * tween and chains the next step through an onEnd listener. Every step first calls StopAnim, which
 * clears those listeners, so only the newest chain survives. Init jumps straight to the picked
 * pose without a tween.
 */
using UnityEngine;

namespace QuavoRix
{
    public class BallPickAnimation : AnimationBase
    {
        public byte ballIndex;
        public Ball refBall;
        Ball targetBall;

        //Machine animation
        public Transform initPostTarget;
        public Transform posTarget1;
        public AnimationCurveAsset posTarget1Curve;
        public float posTarget1Time;
        public Transform posTarget2;
        public AnimationCurveAsset posTarget2Curve;
        public float posTarget2Time;
        public Transform rotTarget;
        public AnimationCurveAsset rotTargetCurve;
        public float rotationTime;
        public Transform rotTarget2;
        public AnimationCurveAsset rotTarget2Curve;
        public float rotation2Time;

        public CurveTween curveTween;

        void InstantiateTargetBall()
        {
            if (targetBall == null)
            {
                // The clone is made once and parented to this transform with its world pose kept.
                // Its parent is therefore this object, whose rotation the later steps animate.
                targetBall = Instantiate(refBall, transform, true);
            }
            // refBall serves only as a template and stays hidden.
            refBall.gameObject.SetActive(false);
        }

        public void Init(int number)
        {
            InstantiateTargetBall();
            // ResetAnim stops any tween and puts the clone at initPostTarget. The next lines then
            // overwrite that with the end state of Pick: posTarget2 position and rotTarget
            // rotation.
            ResetAnim();
            targetBall.gameObject.SetActive(true);
            targetBall.SetNumber(number);
            targetBall.transform.position = posTarget2.position;
            targetBall.transform.parent.localEulerAngles = rotTarget.localEulerAngles;
        }

        public void Pick(int number)
        {
            InstantiateTargetBall();
            targetBall.gameObject.SetActive(true);
            targetBall.SetNumber(number);
            GoToPos1();
        }

        public void SendBack()
        {
            InstantiateTargetBall();
            Rotate2();
        }

        void GoToPos1()
        {
            StopAnim();
            // Clears the rotation left by an earlier Rotate or Rotate2 before moving the ball.
            targetBall.transform.parent.localEulerAngles = Vector3.zero;
            curveTween.target = targetBall.transform;
            curveTween.scope = CurveTween.Scope.Position;
            curveTween.space = CurveTween.Space.Global;
            curveTween.startPoint.valAbsolute = initPostTarget.position;
            curveTween.endPoint.valAbsolute = posTarget1.transform.position;
            curveTween.duration = posTarget1Time;
            curveTween.timeCurve = posTarget1Curve.curve;
            curveTween.onEnd.AddListener(GoToPos2);
            curveTween.StartTween();
        }

        void GoToPos2()
        {
            StopAnim();
            targetBall.transform.parent.localEulerAngles = Vector3.zero;
            curveTween.target = targetBall.transform;
            curveTween.scope = CurveTween.Scope.Position;
            curveTween.space = CurveTween.Space.Global;
            // Starts from wherever the first leg left the ball rather than from a fixed point.
            curveTween.startPoint.valAbsolute = targetBall.transform.position;
            curveTween.endPoint.valAbsolute = posTarget2.transform.position;
            curveTween.duration = posTarget2Time;
            curveTween.timeCurve = posTarget2Curve.curve;
            curveTween.onEnd.AddListener(Rotate);
            curveTween.StartTween();
        }

        void Rotate()
        {
            StopAnim();
            targetBall.transform.parent.localEulerAngles = Vector3.zero;
            curveTween.target = targetBall.transform.parent;
            curveTween.scope = CurveTween.Scope.Eulers;
            curveTween.space = CurveTween.Space.Local;
            // The parent rotation was just zeroed, so this turn always starts from zero.
            curveTween.startPoint.valAbsolute = targetBall.transform.parent.localEulerAngles;
            curveTween.endPoint.valAbsolute = rotTarget.transform.localEulerAngles;
            curveTween.duration = rotationTime;
            curveTween.timeCurve = rotTargetCurve.curve;
            curveTween.StartTween();
        }

        void Rotate2()
        {
            StopAnim();
            // Sets the picked rotation first, so the return turn starts from rotTarget even if
            // Rotate was cut short.
            targetBall.transform.parent.localEulerAngles = rotTarget.localEulerAngles;
            curveTween.target = targetBall.transform.parent;
            curveTween.scope = CurveTween.Scope.Eulers;
            curveTween.space = CurveTween.Space.Local;
            curveTween.startPoint.valAbsolute = targetBall.transform.parent.localEulerAngles;
            curveTween.endPoint.valAbsolute = rotTarget2.transform.localEulerAngles;
            curveTween.duration = rotation2Time;
            curveTween.timeCurve = rotTarget2Curve.curve;
            curveTween.StartTween();
            // DisableBall hides the ball once the return turn ends.
            curveTween.onEnd.AddListener(DisableBall);
        }

        void DisableBall()
        {

            targetBall.gameObject.SetActive(false);
        }


        public override void StartAnim()
        {
            Pick(0);
        }

        public override void StopAnim()
        {
            // Listeners are cleared first, so no chained step of the stopped sequence stays
            // attached when the next step adds its own.
            curveTween.onEnd.RemoveAllListeners();
            curveTween.EndTween();
        }

        public override void ResetAnim()
        {
            StopAnim();
            // Before the first Init, Pick or SendBack there is no clone, so there is nothing to
            // move.
            if(targetBall != null)
            {
                targetBall.transform.parent.localEulerAngles = Vector3.zero;
                targetBall.transform.position = initPostTarget.position;
            }
        }
    }
}
