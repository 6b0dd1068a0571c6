/*
 * Fills a machine with one ball per number from ballsStartNumber to ballsEndNumber. While
 * isShuffling is set, it mixes them with random physics impulses. Init, RemoveBall and AddBall
 * show or hide balls by number. Update also holds every ball inside containerRadius and keeps its
 * lights unrotated, whether or not the machine is shuffling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoRix
{
    public class BallsShuffleAnimation : AnimationBase
    {
        public Ball refBall;
        int ballsCount;
        public int ballsStartNumber;
        public int ballsEndNumber;

        List<Ball> balls = new List<Ball>();
        public Transform basePosRef;
        public float containerRadius = 50f;
        public float shuffleForce = 3f;
        Vector3 minShuffleForce3D = Vector3.one;
        Vector3 maxShuffleForce3D = Vector3.one;
        Vector3 randomShuffleForce3D
        {
            // One random fraction scales all three axes. With shuffleForce 3 and a fraction of
            // 0.25, the impulse is (-1.5, -1.5, -1.5).
            get { return minShuffleForce3D + (maxShuffleForce3D - minShuffleForce3D) * Random.Range(0f, 1f); }
        }
        bool isShuffling;
        Coroutine cr;
        float t = .0f;

        private void Start()
        {
            StartCoroutine(Setup());
        }

        IEnumerator Setup()
        {
            refBall.gameObject.SetActive(false);
            // The count is inclusive; for example, numbers 1 to 28 give 28 balls.
            ballsCount = ballsEndNumber - ballsStartNumber + 1;
            minShuffleForce3D = new Vector3(-shuffleForce, -shuffleForce, -shuffleForce);
            maxShuffleForce3D = new Vector3(shuffleForce, shuffleForce, shuffleForce);

            for (int i = ballsStartNumber; i <= ballsEndNumber; i++)
            {
               // Clones go under refBall's parent at basePosRef and are named by their number.
               Ball b = Instantiate(refBall, basePosRef.position, Quaternion.identity, refBall.transform.parent);
               b.name = "Ball" + i;
                b.SetNumber(i);
                balls.Add(b);
            }
            // Balls exist only after this runs from Start. Earlier calls to Init, RemoveBall or
            // AddBall find an empty list and do nothing.
            yield return null;
        }

        public void Init(int[] removeBalls)
        {
            for (int i = 0; i < balls.Count; i++)
            {
                if (removeBalls.Contains(balls[i].GetNumber()))
                {
                    balls[i].gameObject.SetActive(false);
                }
                else
                {
                    balls[i].gameObject.SetActive(true);
                }
            }
        }

        public void Shuffle(bool shuffle)
        {
            if (isShuffling == shuffle) return;
            isShuffling = shuffle;
        }

        public void RemoveBall(int num)
        {
            for (int i = 0; i < balls.Count; i++)
            {
                if(num == balls[i].GetNumber())
                {
                    balls[i].gameObject.SetActive(false);
                }
            }
        }

        public void AddBall(int num)
        {
            for (int i = 0; i < balls.Count; i++)
            {
                if (num == balls[i].GetNumber())
                {
                    balls[i].transform.position = basePosRef.position;
                    balls[i].gameObject.SetActive(true);
                }
            }
        }

        private void Update()
        {
            if (isShuffling)
            {
                t += Time.deltaTime;
                if (t > 0.4f)
                {
                    // Resetting to 0.1 rather than 0 makes later bursts come every 0.3 s after the
                    // first one at 0.4 s.
                    t = 0.1f;
                    // Each burst gives ballsCount / 2 impulses to randomly chosen balls, for
                    // example 14 for 28 balls. The same ball can be chosen more than once.
                    for (int i = 0; i < ballsCount / 2; i++)
                    {
                        balls[Random.Range(0, balls.Count)].rb.AddForce(randomShuffleForce3D, ForceMode.Impulse);
                    }
                }
            }
            else
            {
                if(t > 0)
                {
                    // Stopping clears the timer, so the next shuffle waits the full 0.4 s again.
                    t = 0;
                }
            }
            for (int i = 0; i < balls.Count; i++)
            {
                balls[i].lights.rotation = Quaternion.identity;
                var pos = balls[i].transform.localPosition;
                // A ball past containerRadius from its parent's origin is put back at 90% of that
                // radius in the same direction. For example, radius 50 and (60, 0, 0) give (45, 0,
                // 0).
                if (pos.magnitude > containerRadius)
                    balls[i].transform.localPosition = pos.normalized * containerRadius * 0.9f;
            }
        }

        public override void StartAnim()
        {
            Shuffle(true);
        }

        public override void StopAnim()
        {
            Shuffle(false);
        }

        public override void ResetAnim()
        {
            Shuffle(false);
        }
    }
}
