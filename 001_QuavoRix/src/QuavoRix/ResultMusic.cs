/*
 * Plays a randomly chosen clip from rAudio when the session's betting phase ends and stops it when
 * the session ends. It listens to these session events only while the component is enabled.
 */
using UnityEngine;

namespace QuavoRix
{
    public class ResultMusic : MonoBehaviour
    {
        public GameSession session;
        public RandomAudio rAudio;

        private void OnEnable()
        {
            session.BettingEnded += Session_BettingEnded;
            session.SessionEnded += Session_SessionEnded;
        }

        private void OnDisable()
        {
            session.BettingEnded -= Session_BettingEnded;
            session.SessionEnded -= Session_SessionEnded;
        }

        private void Session_BettingEnded()
        {
            rAudio.PlayRandom();
        }

        private void Session_SessionEnded()
        {
            rAudio.Stop();
        }
    }
}
