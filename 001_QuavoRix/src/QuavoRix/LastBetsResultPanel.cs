/*
 * Shows the player's bets from the previous stage along with their results. When betting ends, the
 * bets saved in the betting panel are copied into lastBetsCollection under the current stage id.
 * When the next round starts, a "GetUserBetHistory" request for the previous stage number is sent,
 * unless the results already on show are for the saved stage. The reply is matched to the saved
 * bets by bet code and amount to fill in win amounts and results. The resulting rows go to
 * betsCollection, with win totals summed per nickname.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace QuavoRix
{
    public class LastBetsResultPanel : MonoBehaviour
    {
        public GameSession session;

        public uString stageId;
        public BetsCollection betsCollection;

        public uString lastBetsStageId;
        public BetsCollection lastBetsCollection;
        public uNumber totalWinAmount;

        /// <summary>
        /// Empty when no session is assigned.
        /// </summary>
        public string targetRoom
        {
            get
            {
                if (session != null) return session.roomName;
                return string.Empty;
            }
        }

        public string selectedMoneyType
        {
            get
            {
                // Money type sent with the history request, chosen by whether the session is a
                // cash game.
                if (session != null) return session.isCashGame.Value ? "real_money" : "virtual_money";
                return string.Empty;
            }
        }

        private void OnEnable()
        {
            // session must be assigned before this component is enabled.
            session.BettingStarted += Session_BettingStarted;
            session.BettingEnded += Session_BettingEnded;
        }

        private void OnDisable()
        {
            session.BettingStarted -= Session_BettingStarted;
            session.BettingEnded -= Session_BettingEnded;
        }

        private void Session_BettingEnded()
        {
            // The last bets are replaced only when this round has saved bets, so a round with no
            // bets keeps the earlier stage's bets on show.
            if (session.bettingPanel.savedBets.GetItemsCount() > 0)
            {
                lastBetsStageId.Value = session.stageId.Value;
                lastBetsCollection.ClearList();
                for (int i = 0; i < session.bettingPanel.savedBets.GetItemsCount(); i++)
                {
                    lastBetsCollection.AddItem(session.bettingPanel.savedBets.GetItem(i));
                }
            }
        }

        void Session_BettingStarted()
        {
            if (!lastBetsStageId.Value.Equals(stageId.Value))
            {
                // Asks for the stage before session.stageNumber, from offset 0, for up to 1000
                // entries.
                session.serverConnection.SendMessageToServerAwaited(
                    "GetUserBetHistory",
                    string.Empty,
                    GetUserBetHistoryExtData.OutObject(selectedMoneyType, targetRoom, session.stageNumber - 1, 0, 1000),
                    OnGetData,
                    OnGetDataFail);
            }
        }

        private void OnGetData(SFSObject obj)
        {
            GetUserBetHistoryExtData data = new GetUserBetHistoryExtData(obj);
            // An empty reply leaves the current display as it is.
            if (data.stageNo.Length == 0) return;

            betsCollection.ClearList();

            // The first returned stage number becomes the displayed stage. Below, only reply
            // entries with that same stage number are matched.
            stageId.Value = data.stageNo[0].ToString();
            // Reset here, then summed from the win amounts of matched entries only.
            totalWinAmount.Value = 0;

            List<UICollectionItemDataBase> list = new List<UICollectionItemDataBase>();
            for (int i = 0; i < lastBetsCollection.GetItemsCount(); i++)
            {
                // Each saved bet goes through BetListItemData.Duplicate, and the returned record
                // is the one that gets updated and listed.
                var record = BetListItemData.Duplicate(lastBetsCollection.GetItem<BetListItemData>(i));
                for (int j = 0; j < data.stageNo.Length; j++)
                {
                    if (stageId.Value.Equals(data.stageNo[j].ToString()))
                    {
                        // An entry matches when its code string equals the one built from this
                        // bet's ball and types and its amount is exactly equal. The break stops at
                        // the first matching entry.
                        if (QuavoRixStatics.BetTypeToString(record.betBall, new BetType[] { record.betType1, record.betType2 }).Equals(data.betType[j]) &&
                            record.betAmount == data.betAmt[j])
                        {
                            record.winAmount = data.winAmt[j];
                            totalWinAmount.Value += data.winAmt[j];

                            // The result text is lowercased before checking. Text containing w is
                            // a win, otherwise text containing l is a loss, and anything else is
                            // waiting. A bet with no matching entry keeps its existing win amount
                            // and result.
                            string resultStr = data.userBetResult[j].ToLower();
                            if (resultStr.Contains("w"))
                            {
                                record.betResult = BetResultType.Win;
                            }
                            else if (resultStr.Contains("l"))
                            {
                                record.betResult = BetResultType.Lose;
                            }
                            else
                            {
                                record.betResult = BetResultType.Waiting;
                            }
                            break;
                        }
                    }
                }
                // Every saved bet is listed, matched or not.
                list.Add(record);
            }

            betsCollection.UpdateList(list);
            UpdateTotalAmountVal(betsCollection);
        }

        private void OnGetDataFail(string obj)
        {
        }

        /// <summary>
        /// Returns the nickname of the first saved bet with the same ball, both types and amount,
        /// and removes that bet from lastBetsCollection so it can be claimed only once. Returns
        /// empty if nothing matches.
        /// </summary>
        private string GetNicknameFromDic(BetListItemData blid)
        {
            string nickname = string.Empty;
            for (int i = 0; i < lastBetsCollection.GetItemsCount(); i++)
            {
                var target = (BetListItemData)lastBetsCollection.list[i];
                if (target.betBall == blid.betBall &&
                    target.betType1 == blid.betType1 &&
                    target.betType2 == blid.betType2 &&
                    target.betAmount == blid.betAmount)
                {
                    nickname = target.nickname;
                    lastBetsCollection.RemoveItem(target);
                    break;
                }
            }

            return nickname;
        }

        private void UpdateTotalAmountVal(BetsCollection betsCollection)
        {
            // Sums winAmount per nickname across all rows, then writes each sum into every row
            // with that nickname. For example, two rows for one nickname winning 5 and 7 both get
            // totalWinAmount 12. Rows without a nickname are skipped in both passes.
            var map = new Dictionary<string, double>();
            foreach (var _data in betsCollection.list)
            {
                var data = (BetListItemData)_data;
                if (!string.IsNullOrEmpty(data.nickname))
                {
                    if (!map.ContainsKey(data.nickname))
                    {
                        map.Add(data.nickname, 0);
                    }
                    map[data.nickname] += data.winAmount;
                }
            }

            betsCollection.UpdateAllItems<BetListItemData>(n =>
            {
                if (!string.IsNullOrEmpty(n.nickname))
                {
                    n.totalWinAmount = map[n.nickname];
                }
            });
        }
    }
}
