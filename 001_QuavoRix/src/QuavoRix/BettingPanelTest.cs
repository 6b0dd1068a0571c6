/*
 * Builds the full set of bet options for a BettingPanel under test and passes them to its
 * Initialize method. That call also receives the unit bet and the per-category multiplier limit
 * set on this component, plus a betting deadline five minutes after the call. Init does nothing,
 * so all setup happens in Test, and running Test again builds fresh lists with new random block
 * flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoRix
{
    /// <summary>
    /// Fills the target BettingPanel with every normal-ball and quavorix bet option. Each option
    /// is randomly blocked or open.
    /// </summary>
    public class BettingPanelTest : ComponentTestBase<BettingPanel>
    {
        /// <summary>
        /// Passed unchanged to Initialize as the unit bet value.
        /// </summary>
        public double unitBet;
        /// <summary>
        /// Passed unchanged to Initialize as the limit on multipliers per category.
        /// </summary>
        public int maxMultiplierPerCategory;

        /// <summary>
        /// With int arguments, Random.Range leaves out the upper bound, so this draws 0 or 1 and is
        /// true on 1, about half the time. It is a property, so every read draws again, and each
        /// entry below gets its own roll. For example, two entries written one after the other can
        /// come out blocked and open.
        /// </summary>
        bool blockBet => UnityEngine.Random.Range(0, 2) == 1;

        public override void Init()
        {
            
        }

        public override void Test()
        {
            // Normal ball, 23 entries. There are 13 single bets: Even, Odd, High, Low, Large,
            // Medium, Small and RangeA to RangeF. There are 4 Even/Odd with High/Low pairs and 6
            // Even/Odd with Large/Medium/Small pairs. A betType2 of None marks a single bet.
            List<BetListItemData> normalDatas = new List<BetListItemData>()
            {
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.High, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Low, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Large, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Medium, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Small, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.RangeA, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.RangeB, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.RangeC, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.RangeD, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.RangeE, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.RangeF, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.High, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Low, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.High, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Low, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Large, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Medium, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Even, betType2 = BetType.Small, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Large, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Medium, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Normal, betType1 = BetType.Odd, betType2 = BetType.Small, isBlocked = blockBet },
            };

            // Quavorix, 12 entries. There are 8 single bets (Even/Odd, High/Low, RangeA to
            // RangeD) and 4 Even/Odd with High/Low combinations. Large/Medium/Small and
            // RangeE/RangeF do not appear for this ball.
            List<BetListItemData> powerDatas = new List<BetListItemData>()
            {
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.Even, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.Odd, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.High, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.Low, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.RangeA, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.RangeB, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.RangeC, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.RangeD, betType2 = BetType.None, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.Even, betType2 = BetType.High, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.Even, betType2 = BetType.Low, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.Odd, betType2 = BetType.High, isBlocked = blockBet },
                new BetListItemData() {betBall = BallType.Power, betType1 = BetType.Odd, betType2 = BetType.Low, isBlocked = blockBet },
            };

            // The deadline is taken in UTC and set five minutes after this line runs, so a panel
            // that reads it counts down from about five minutes. Both lists go in as arrays, with
            // the normal ball first and the quavorix ball second. The order of entries in each
            // list is the order Initialize receives them in.
            target.Initialize(normalDatas.ToArray(), powerDatas.ToArray(), DateTime.UtcNow.Add(TimeSpan.FromMinutes(5)), unitBet, maxMultiplierPerCategory);
        }
    }
}
