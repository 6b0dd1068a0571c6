/*
 * Holds the data of one bet row and builds rows from raw server values. The parsers set only
 * username, ball, both bet types and the two amounts. The other fields keep their defaults of
 * empty strings, zero and false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoRix
{
    public class BetListItemData : UICollectionItemDataBase
    {
        public string username = string.Empty;
        public string nationalityFlag = string.Empty;
        public BallType betBall;
        public BetType betType1;
        public BetType betType2;
        public double betAmount;
        public double winAmount;
        public double totalWinAmount;
        public BetResultType betResult;
        public double payoutMultiplier;
        public bool isBlocked;

        //Highlight
        public string nickname = string.Empty;

        public override string GetDumpString()
        {
            // Text for logging; the two bet types are joined with no separator between them.
            return username + " | Bet: " + betBall + "Ball " + betType1 + betType2 + " " + betAmount + " | Won : " + winAmount;
        }

        /// <summary>
        /// Copies each field into a new object, so changing the copy leaves the source row as it
        /// is.
        /// </summary>
        public static BetListItemData Duplicate(BetListItemData o)
        {
            BetListItemData b = new BetListItemData();
            b.username = o.username;
            b.nationalityFlag = o.nationalityFlag;
            b.betBall = o.betBall;
            b.betType1 = o.betType1;
            b.betType2 = o.betType2;
            b.betAmount = o.betAmount;
            b.winAmount = o.winAmount;
            b.totalWinAmount = o.totalWinAmount;
            b.betResult = o.betResult;
            b.payoutMultiplier = o.payoutMultiplier;
            b.isBlocked = o.isBlocked;
            b.nickname = o.nickname;
            return b;
        }

        public static List<BetListItemData> FromRawData(string username, string bets, string betAmts, string winAmts)
        {
            // Bets are split on commas, and the amount strings go through SplitToDoubleArray.
            string[] b = bets.Split(',');
            double[] ba = betAmts.SplitToDoubleArray();
            double[] wa = winAmts.SplitToDoubleArray();

            return FromRawData(username, b, ba, wa);
        }

        public static List<BetListItemData> FromRawData(string username, string[] bets, double[] betAmts, double[] winAmts)
        {
            List<BetListItemData> list = new List<BetListItemData>();

            // Builds one row per bet string, so the item count follows bets. Each amount is read
            // with GetSafe at the same index.
            for(int i = 0; i < bets.Length; i++)
            {
                BetListItemData betDta = new BetListItemData();
                betDta.username = username;

                // StringToBetType fills both bet types and the ball from the bet string through
                // out parameters.
                QuavoRixStatics.StringToBetType(bets[i], out betDta.betType1, out betDta.betType2, out betDta.betBall);
                betDta.betAmount = betAmts.GetSafe(i);
                betDta.winAmount = winAmts.GetSafe(i);

                list.Add(betDta);
            }

            return list;
        }

        public static BetListItemData FromRawData(string username, string bet, double betAmt, double winAmt)
        {
            BetListItemData betDta = new BetListItemData();
            betDta.username = username;

            // Single-bet form of the same parse.
            QuavoRixStatics.StringToBetType(bet, out betDta.betType1, out betDta.betType2, out betDta.betBall);
            betDta.betAmount = betAmt;
            betDta.winAmount = winAmt;

            return betDta;
        }
    }
}
