/*
 * Shows the current result. The normal balls get their sum and winning bet type in EO, HL, LMS and
 * Range, and the quavorix gets its number and its EO, HL and Range winners. The two setters work
 * independently, and StageRecordPanel.SetData calls both. On a language change, UpdateView
 * refreshes all seven BetViews.
 */
using UnityEngine;

namespace QuavoRix
{
    /// <summary>
    /// Contains balls, totalsum and winners for the current result
    /// </summary>
    public class StageResultPanel : MonoBehaviour
    {
        public uString stageId;
        public Ball[] nBalls;
        public uNumber nBallsSum;
        public BetView nEOWin, nHLWin, nLMSWin, nRangeWin;

        public Ball pBall;
        public uNumber pBallNum;
        public BetView pEOWin, pHLWin, pRangeWin;

        private void OnEnable()
        {
            Localization.CurrentLanguageUpdated += UpdateView;
        }

        private void OnDisable()
        {
            Localization.CurrentLanguageUpdated -= UpdateView;
        }

        public void SetNormalBalls(int[] nums)
        {
            // Ball views beyond nums.Length get -1. Numbers beyond nBalls.Length are not shown but
            // still count in the sum.
            for (int i = 0; i < nBalls.Length; i++)
            {
                if(i< nums.Length)
                {
                    if(nBalls[i] != null)
                        nBalls[i].SetNumber(nums[i]);
                }
                else
                {
                    nBalls[i].SetNumber(-1);
                }
                nBalls[i].isQuavoRix.Value = false;
            }
            int totalVal = nums.GetSum();
            // Example: 3, 7, 12, 1 and 20 give 43, and that single sum decides all four normal
            // categories.
            nBallsSum.Value = totalVal;
            nEOWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.EO, totalVal, BallType.Normal);
            nHLWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.HL, totalVal, BallType.Normal);
            nLMSWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.LMS, totalVal, BallType.Normal);
            nRangeWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.Range, totalVal, BallType.Normal);
        }

        /// <summary>
        /// The quavorix has no LMS category; only EO, HL and Range are set.
        /// </summary>
        public void SetQuavoRix(int num)
        {
            pBallNum.Value = num;
            // Passes BallType.Power, so the quavorix is judged by the power-ball rules rather than
            // the normal ones.
            pEOWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.EO, num, BallType.Power);
            pHLWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.HL, num, BallType.Power);

            pRangeWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.Range, num, BallType.Power);
            // pBall is optional. The number and the bet types above are set even without it.
            if (pBall != null)
            {
                pBall.isQuavoRix.Value = true;
                pBall.SetNumber(num);
            }
            
        }

        void UpdateView()
        {
            // Redraws each BetView so its labels follow the new language.
            pEOWin.UpdateView();
            pHLWin.UpdateView();
            pRangeWin.UpdateView();

            nEOWin.UpdateView();
            nHLWin.UpdateView();
            nLMSWin.UpdateView();
            nRangeWin.UpdateView();
        }
    }
}
