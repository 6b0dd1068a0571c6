/*
 * Runs the draw show across shuffle machines, pick animations, pop displays and a screen.
 * SetNewNumbers pads the draw to six slots. It then either lays out the previous draw at once or
 * starts SNN_c to reveal the new one. StartShuffle runs SS_c to return balls and mix for the next
 * draw. Both coroutines read newNumbers and set animationRunning. They are started by name, so
 * StopCoroutine with the same name can cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoRix
{
    /// <summary>
    /// Sequences a draw across the machines. Slots 0-4 are normal balls that belong to
    /// shuffleAnims[0]; slot 5 is the quavorix from shuffleAnims[1].
    /// </summary>
    public class MachineAnimationsController : MonoBehaviour
    {
        public GameSession session;

        public BallsShuffleAnimation[] shuffleAnims;
        public BallPickAnimation[] pickAnims;
        public BallPopAnimation[] popAnims;

        public BallScreenAnimaton screenAnims;

        public uBool animationRunning;

        public int[] oldNumbers;
        public int[] newNumbers;

        public float shuffleDuration = 5f;
        public float pickDelay = 2f;
        public float glassDownDelay = 2f;

        private void Start()
        {
            animationRunning.Value = false;
        }

        public void StartShuffle()
        {
            // Stopping first makes a repeated call restart the sequence instead of running two
            // copies.
            StopCoroutine("SS_c");
            StartCoroutine("SS_c");
        }

        /// <summary>
        /// Returns the previous draw's balls to their machines, starts mixing, raises the glasses
        /// and starts the countdown. The loops run over popAnims, so newNumbers needs at least that
        /// many entries.
        /// </summary>
        IEnumerator SS_c()
        {
            animationRunning.Value = true;
            for(int i=0; i<popAnims.Length; i++)
            {
                // pickAnims may be shorter than popAnims, and slots without a pick animation skip
                // it.
                if (pickAnims.HasItem(i))
                {
                    pickAnims[i].SendBack();
                }
                popAnims[i].Hide();
                yield return new WaitForSeconds(0.1f);
                // Each slot's ball is added back to its machine 0.1 s after its display starts
                // hiding.
                if (i < 5)
                {
                    if (shuffleAnims.HasItem(0))
                    {
                        shuffleAnims[0].AddBall(newNumbers[i]);
                    }
                }
                else
                {
                    if (shuffleAnims.HasItem(1))
                    {
                        shuffleAnims[1].AddBall(newNumbers[i]);
                    }
                }
            }

            for (int i = 0; i < shuffleAnims.Length; i++)
            {
                // Mixing starts only after every slot has been returned.
                shuffleAnims[i].Shuffle(true);
            }

            for (int i = 0; i < popAnims.Length; i++)
            {
                yield return new WaitForSeconds(0.1f);
                popAnims[i].GlassUp();
            }

            // The countdown starts from shuffleDuration truncated, for example 5.7 gives 5.
            screenAnims.ShowCountDown((int)shuffleDuration);
        }

        public void SetNewNumbers(int[] _numbers, bool _animate)
        {
            int[] nums = _numbers;
            // Pads or trims the draw to six slots, with -1 for missing entries: {3, 7} becomes {3,
            // 7, -1, -1, -1, -1}. Ball.SetNumber hides a ball given a negative number.
            _numbers = new int[6];
            _numbers[5] = ((nums.Length > 5) ? nums[5] : -1);
            for (int i = 0; i < 5; i++)
            {
                _numbers[i] = ((nums.Length > i) ?nums[i] : -1);
            }

            // Cancels a reveal still running from an earlier call.
            StopCoroutine("SNN_c");

            // On the first call there is no previous draw. Animation is turned off and the new
            // numbers also serve as the old ones.
            if (newNumbers == null || newNumbers.Length == 0)
            {
                _animate = false;
                newNumbers = _numbers;
            }
            // oldNumbers keeps the previous draw.
            oldNumbers = newNumbers;
            newNumbers = _numbers;

            // The non-animated path lays out oldNumbers: the draw before this one, or this draw on
            // the first call.
            if (!_animate)
            {
                newNumbers = _numbers;
                screenAnims.ShowNextStagePanel();

                if (shuffleAnims.HasItem(0))
                {
                    // Each machine hides the balls already out of it: the normal machine takes the
                    // leading slots, the quavorix machine the slots from 5 on.
                    shuffleAnims[0].Init(oldNumbers.SubArray(0, 4));
                }
                if (shuffleAnims.HasItem(1))
                {
                    shuffleAnims[1].Init(oldNumbers.SubArray(5));
                }

                // Every slot's pick and pop displays are placed at their final state without
                // tweens.
                for (int i=0; i<popAnims.Length; i++)
                {
                    if (pickAnims.HasItem(i ))
                    {
                        pickAnims[i].Init(oldNumbers[i]);
                    }
                    if (popAnims.HasItem(i))
                    {
                        popAnims[i].Init(oldNumbers[i]);
                    }
                }
            }

            if (_animate)
            {
                StartCoroutine("SNN_c");
            }
        }

        IEnumerator SNN_c()
        {
            // Reveals one slot every pickDelay seconds. The normal machine stops mixing at slot 4,
            // the quavorix machine at slot 5, and animationRunning stays true until the glasses
            // are down.
            animationRunning.Value = true;
            for (int i = 0; i < popAnims.Length; i++)
            {
                if (i > 0 && pickDelay > 0)
                {
                    yield return new WaitForSeconds(pickDelay);
                }
                // Only slot 5 is the quavorix ball.
                bool pb = (i == 5);
                if (pb)
                {
                    if (shuffleAnims.HasItem(1))
                    {
                        shuffleAnims[1].RemoveBall(newNumbers[i]);
                    }
                }
                else
                {
                    if (shuffleAnims.HasItem(0))
                    {
                        shuffleAnims[0].RemoveBall(newNumbers[i]);
                    }
                }
                // Slot 4 is the last ball out of the normal machine.
                if(i == 4)
                {
                    if (shuffleAnims.HasItem(0))
                    {
                        shuffleAnims[0].Shuffle(false);
                    }
                }
                if (pb)
                {
                    if (shuffleAnims.HasItem(1))
                    {
                        shuffleAnims[1].Shuffle(false);
                    }
                }
                if(popAnims.HasItem(i))
                    popAnims[i].Pop(newNumbers[i]);

                if (pickAnims.HasItem(i))
                    pickAnims[i].Pick(newNumbers[i]);

                // The screen gets the quavorix style only for slot 5.
                screenAnims.ShowBall(newNumbers[i], pb);
            }

            yield return new WaitForSeconds(glassDownDelay);

            // Glasses close 0.1 s apart, before the result sound and the next-stage panel.
            for (int i = 0; i < popAnims.Length; i++)
            {
                popAnims[i].GlassDown();
                yield return new WaitForSeconds(0.1f);
            }
            AudioPlayer.PlaySFX("result");
            screenAnims.ShowNextStagePanel();
            animationRunning.Value = false;
        }
    }
}
