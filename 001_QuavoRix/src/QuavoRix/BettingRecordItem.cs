/*
 * Fills one bet history row from a BettingRecordItemData. Each bet code is parsed into a ball and
 * up to two bet types and routed to the matching BetListItem2 slot. The slots fall into nine
 * categories, and each category has a uBool that is true when no code in the row reached it. Once
 * all codes are routed, every slot refreshes its own visibility through SetActiveOnBetAmount. The
 * row's bet and win totals are then copied from the data.
 */
namespace QuavoRix
{
    public class BettingRecordItem : UICollectionItemViewBase
    {
        public uString stageId;
        /// <summary>
        /// Slots prefixed n take single-bet codes whose ball is anything but Power, and slots
        /// prefixed p take Power-ball single bets. Each group is followed by its uBool flag, which
        /// is true when none of that group's slots got a code in this row.
        /// </summary>
        public BetListItem2 nEvenBet, nOddBet;
        public uBool nullNEOBet;
        public BetListItem2 nHighBet, nLowBet;
        public uBool nullNHLBet;
        public BetListItem2 nLargeBet, nMediumBet, nSmallBet;
        public uBool nullNLMSBet;
        public BetListItem2 nRangeABet, nRangeBBet, nRangeCBet, nRangeDBet, nRangeEBet, nRangeFBet;
        public uBool nullNRBet;
        public BetListItem2 nEvenHighBet, nEvenLowBet, nOddHighBet, nOddLowBet;
        public uBool nullNEOHLBet;
        /// <summary>
        /// Combination slots exist only on the n side. Every combination code is routed to them
        /// whatever its ball.
        /// </summary>
        public BetListItem2 nEvenLargeBet, nEvenMediumBet, nEvenSmallBet, nOddLargeBet, nOddMediumBet, nOddSmallBet;
        public uBool nullNEOLMSBet;
        public BetListItem2 pEvenBet, pOddBet;
        public uBool nullPEOBet;
        public BetListItem2 pHighBet, pLowBet;
        public uBool nullPHLBet;
        public BetListItem2 pRangeABet, pRangeBBet, pRangeCBet, pRangeDBet;
        public uBool nullPRBet;

        /// <summary>
        /// Shown as given by the data, not summed from the slots.
        /// </summary>
        public uNumber totalBetAmt;
        public uNumber totalWinAmt;

        protected override void PopulateData()
        {
            // data must be a BettingRecordItemData; the explicit cast throws for any other type.
            var _data = (BettingRecordItemData)data;
            BetListItemData tempData = null;

            stageId.Value = _data.stageId;

            // Every flag starts true and is cleared when a code lands in its category. For
            // example, a row holding only a normal-ball Even bet ends with emptyNEO false and the
            // other eight flags true.
            bool emptyNEO = true;
            bool emptyNHL = true;
            bool emptyNLMS = true;
            bool emptyNR = true;
            bool emptyNEOHL = true;
            bool emptyNEOLMS = true;
            bool emptyPEO = true;
            bool emptyPHL = true;
            bool emptyPR = true;
            // betCodes, betAmounts and winAmounts are indexed together, so all three lists need at
            // least as many items as betCodes.
            for (int i = 0; i < _data.betCodes.Count; i++)
            {
                BetType betCode1 = BetType.None, betCode2 = BetType.None;
                BallType ball = BallType.None;

                // Splits one code string into the first bet type, the second bet type (None for a
                // single bet) and the ball.
                QuavoRixStatics.StringToBetType(_data.betCodes[i], out betCode1, out betCode2, out ball);
                // Each code gets its own data object. Only types and amounts are set, and betBall
                // is not assigned here.
                tempData = new BetListItemData()
                {
                    betType1 = betCode1,
                    betType2 = betCode2,
                    betAmount = _data.betAmounts[i],
                    winAmount = _data.winAmounts[i]
                };

                // Single bet: the ball chooses between the p slot set and the n slot set.
                if (betCode2 == BetType.None)
                {
                    if (ball == BallType.Power)
                    {
                        // Power single bets other than these eight types, such as Large or RangeE,
                        // match no case. They change no slot and no flag.
                        switch (betCode1)
                        {
                            case BetType.Even:
                                pEvenBet.data = tempData;
                                emptyPEO = false;
                                break;
                            case BetType.Odd:
                                pOddBet.data = tempData;
                                emptyPEO = false;
                                break;
                            case BetType.High:
                                pHighBet.data = tempData;
                                emptyPHL = false;
                                break;
                            case BetType.Low:
                                pLowBet.data = tempData;
                                emptyPHL = false;
                                break;
                            case BetType.RangeA:
                                pRangeABet.data = tempData;
                                emptyPR = false;
                                break;
                            case BetType.RangeB:
                                pRangeBBet.data = tempData;
                                emptyPR = false;
                                break;
                            case BetType.RangeC:
                                pRangeCBet.data = tempData;
                                emptyPR = false;
                                break;
                            case BetType.RangeD:
                                pRangeDBet.data = tempData;
                                emptyPR = false;
                                break;
                        }
                    }
                    else
                    {
                        // Any ball other than Power, including None, is routed to the n slots.
                        switch (betCode1)
                        {
                            case BetType.Even:
                                nEvenBet.data = tempData;
                                emptyNEO = false;
                                break;
                            case BetType.Odd:
                                nOddBet.data = tempData;
                                emptyNEO = false;
                                break;
                            case BetType.High:
                                nHighBet.data = tempData;
                                emptyNHL = false;
                                break;
                            case BetType.Low:
                                nLowBet.data = tempData;
                                emptyNHL = false;
                                break;
                            case BetType.Large:
                                nLargeBet.data = tempData;
                                emptyNLMS = false;
                                break;
                            case BetType.Medium:
                                nMediumBet.data = tempData;
                                emptyNLMS = false;
                                break;
                            case BetType.Small:
                                nSmallBet.data = tempData;
                                emptyNLMS = false;
                                break;
                            case BetType.RangeA:
                                nRangeABet.data = tempData;
                                emptyNR = false;
                                break;
                            case BetType.RangeB:
                                nRangeBBet.data = tempData;
                                emptyNR = false;
                                break;
                            case BetType.RangeC:
                                nRangeCBet.data = tempData;
                                emptyNR = false;
                                break;
                            case BetType.RangeD:
                                nRangeDBet.data = tempData;
                                emptyNR = false;
                                break;
                            case BetType.RangeE:
                                nRangeEBet.data = tempData;
                                emptyNR = false;
                                break;
                            case BetType.RangeF:
                                nRangeFBet.data = tempData;
                                emptyNR = false;
                                break;
                        }
                    }
                }
                else
                {
                    // Combination bet: only Even or Odd as the first type with High, Low, Large,
                    // Medium or Small as the second reaches a slot. For example, Odd with Medium
                    // fills nOddMediumBet and clears emptyNEOLMS. Any other pair is dropped.
                    switch (betCode1)
                    {
                        case BetType.Even:
                            switch (betCode2)
                            {
                                case BetType.High:
                                    nEvenHighBet.data = tempData;
                                    emptyNEOHL = false;
                                    break;
                                case BetType.Low:
                                    nEvenLowBet.data = tempData;
                                    emptyNEOHL = false;
                                    break;
                                case BetType.Large:
                                    nEvenLargeBet.data = tempData;
                                    emptyNEOLMS = false;
                                    break;
                                case BetType.Medium:
                                    nEvenMediumBet.data = tempData;
                                    emptyNEOLMS = false;
                                    break;
                                case BetType.Small:
                                    nEvenSmallBet.data = tempData;
                                    emptyNEOLMS = false;
                                    break;
                            }
                            break;
                        case BetType.Odd:
                            switch (betCode2)
                            {
                                case BetType.High:
                                    nOddHighBet.data = tempData;
                                    emptyNEOHL = false;
                                    break;
                                case BetType.Low:
                                    nOddLowBet.data = tempData;
                                    emptyNEOHL = false;
                                    break;
                                case BetType.Large:
                                    nOddLargeBet.data = tempData;
                                    emptyNEOLMS = false;
                                    break;
                                case BetType.Medium:
                                    nOddMediumBet.data = tempData;
                                    emptyNEOLMS = false;
                                    break;
                                case BetType.Small:
                                    nOddSmallBet.data = tempData;
                                    emptyNEOLMS = false;
                                    break;
                            }
                            break;
                    }
                }
            }

            // Flags are written once, after all codes are seen. A category shows as filled if any
            // one of its codes appeared.
            nullNEOBet.Value = emptyNEO;
            nullNHLBet.Value = emptyNHL;
            nullNLMSBet.Value = emptyNLMS;
            nullNRBet.Value = emptyNR;
            nullNEOHLBet.Value = emptyNEOHL;
            nullNEOLMSBet.Value = emptyNEOLMS;
            nullPEOBet.Value = emptyPEO;
            nullPHLBet.Value = emptyPHL;
            nullPRBet.Value = emptyPR;

            //update empty view
            nEvenBet.SetActiveOnBetAmount();
            // Every slot is refreshed, whether or not a code in this row was routed to it.
            nOddBet.SetActiveOnBetAmount();
            nHighBet.SetActiveOnBetAmount();
            nLowBet.SetActiveOnBetAmount();
            nLargeBet.SetActiveOnBetAmount();
            nMediumBet.SetActiveOnBetAmount();
            nSmallBet.SetActiveOnBetAmount();
            nRangeABet.SetActiveOnBetAmount();
            nRangeBBet.SetActiveOnBetAmount();
            nRangeCBet.SetActiveOnBetAmount();
            nRangeDBet.SetActiveOnBetAmount();
            nRangeEBet.SetActiveOnBetAmount();
            nRangeFBet.SetActiveOnBetAmount();
            nEvenHighBet.SetActiveOnBetAmount();
            nEvenLowBet.SetActiveOnBetAmount();
            nOddHighBet.SetActiveOnBetAmount();
            nOddLowBet.SetActiveOnBetAmount();
            nEvenLargeBet.SetActiveOnBetAmount();
            nEvenMediumBet.SetActiveOnBetAmount();
            nEvenSmallBet.SetActiveOnBetAmount();
            nOddLargeBet.SetActiveOnBetAmount();
            nOddMediumBet.SetActiveOnBetAmount();
            nOddSmallBet.SetActiveOnBetAmount();
            pEvenBet.SetActiveOnBetAmount();
            pOddBet.SetActiveOnBetAmount();
            pHighBet.SetActiveOnBetAmount();
            pLowBet.SetActiveOnBetAmount();
            pRangeABet.SetActiveOnBetAmount();
            pRangeBBet.SetActiveOnBetAmount();
            pRangeCBet.SetActiveOnBetAmount();
            pRangeDBet.SetActiveOnBetAmount();

            // The totals come from the data, which counts every code. They therefore include
            // amounts from codes that matched no slot above.
            totalBetAmt.Value = (_data).totalBetAmt;
            totalWinAmt.Value = (_data).totalWinAmt;
        }
    }
}
