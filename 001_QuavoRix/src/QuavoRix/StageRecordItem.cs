/*
 * Shows one stage-history row: the stage id, the quavorix ball, the normal balls, their sum and
 * the winning bet type in four categories. It reads everything from the row's StageRecordItemData.
 */
using UnityEngine;
using System;

namespace QuavoRix
{
    /// <summary>
    /// Stage History Item
    /// </summary>
    public class StageRecordItem : UICollectionItemViewBase
    {
        public uString stageId;
        public Ball pBall;
        public Ball[] nBalls;

        public uNumber nBallsSum;
        public BetView nEOWin, nHLWin, nLMSWin, nRangeWin;

        protected override void PopulateData()
        {
            StageRecordItemData itemData = (StageRecordItemData)data;
            stageId.Value = itemData.stageId;
            pBall.isQuavoRix.Value = true;
            pBall.SetNumber(itemData.quavoRixNum);

            for (int i = 0; i < nBalls.Length; i++)
            {
                // Ball views beyond the numbers received get -1. Numbers beyond the view count are
                // not shown, but they still count in the sum below.
                if (i < itemData.normalBallsNum.Length)
                {
                    nBalls[i].SetNumber(itemData.normalBallsNum[i]);
                }
                else
                {
                    nBalls[i].SetNumber(-1);
                }
                nBalls[i].isQuavoRix.Value = false;
            }
            // All four winning categories come from the normal-ball sum. The quavorix is only
            // displayed.
            int totalVal = itemData.normalBallsNum.GetSum();
            nBallsSum.Value = totalVal;
            nEOWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.EO, totalVal, BallType.Normal);
            nHLWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.HL, totalVal, BallType.Normal);
            nLMSWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.LMS, totalVal, BallType.Normal);
            nRangeWin.betType = QuavoRixStatics.GetWinBetType(BetCategory.Range, totalVal, BallType.Normal);
        }
    }
}
