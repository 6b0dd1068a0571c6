/*
 * Plays every clip in a PokerHandRankClipsCollection for listening checks. Test starts a coroutine
 * that walks each hand-rank entry and each card's normal and then win clip, logging which one is
 * playing. It waits for each clip to finish before starting the next. A missing clip logs "Null"
 * in red and plays a fallback button sound for one second instead.
 */
using System.Collections;
using UnityEngine;

namespace Poker
{
    public class PokerHandRankClipsCollectionTest : ComponentTestBase<PokerHandRankClipsCollection>
    {
        public override void Init()
        {

        }

        public override void Test()
        {
            StartCoroutine("Test_c");
        }

        private IEnumerator Test_c()
        {
            for (int i = 0; i < target.clips.Count; i++)
            {
                for (int j = 0; j < target.clips[i].clips.Length; j++)
                {
                    Debug.LogFormat("Play {0} {1} normal", target.clips[i].handRank, target.clips[i].clips[j].card);
                    
                    // Yielding on the nested coroutine keeps clips from overlapping.
                    yield return StartCoroutine("PlayClip", target.clips[i].clips[j].normalClip);

                    Debug.LogFormat("Play {0} {1} win", target.clips[i].handRank, target.clips[i].clips[j].card);

                    yield return StartCoroutine("PlayClip", target.clips[i].clips[j].winClip);
                }
            }
            yield break;
        }

        private IEnumerator PlayClip(AudioClip c)
        {
            if (c == null)
            {
                Debug.Log("Null".WithColorTag(Color.red));
                AudioPlayer.PlaySFX("btnClick");
                yield return new WaitForSeconds(1f);
            }
            else
            {
                AudioPlayer.PlaySFX(c);
                // A 2-second clip waits 2.5 seconds, leaving a short gap before the next clip.
                yield return new WaitForSeconds(c.length + 0.5f);
            }
        }
    }
}
