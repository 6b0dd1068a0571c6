/*
 * Shows the user's bets for one stage, together with that stage's normal-ball sum and quavorix,
 * and lets the user page back through earlier stages. FetchStageRecord sets stageId and sends two
 * awaited requests, GetUserBetHistory and StageHistory. Each reply is dropped, or filtered, when
 * its stage no longer equals stageId, so a late reply for an earlier page cannot overwrite the
 * view. Live PlayerBets messages for the session room replace the list with the current user's
 * pending bets. With isBetResult set, paging and live bets are ignored, and BettingEnded copies
 * the betting panel's saved bets so that history rows can be matched to nicknames and totalled per
 * nickname.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using SFSHandlers;
using System.Collections.Generic;

namespace QuavoRix
{
    public class MyBetsPanel : MonoBehaviour
    {
        public GameSession session;

        public uString stageId;
        public uNumber normalBallsSum;
        public uNumber quavoRix;

        public BetsCollection betsCollection;
        public PageJumpWidget jumpWidget;

        [Space, SerializeField]
        private BettingPanel bettingPanel;
        private BetsCollection placedBets;

        public uBool isBetResult;
        public uNumber totalWinAmount;

        /// <summary>
        /// Any parse failure of stageId, such as empty or non-numeric text, yields 0 instead of
        /// throwing.
        /// </summary>
        public int stageNumber
        {
            get
            {
                try
                {
                    return int.Parse(stageId.Value);
                }
                catch
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Empty string when there is no session. It is sent as the room in the bet-history
        /// request.
        /// </summary>
        public string targetRoom
        {
            get
            {
                if (session != null)
                {
                    return session.roomName;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// "real_money" for a cash game, otherwise "virtual_money". Empty without a session.
        /// </summary>
        public string selectedMoneyType
        {
            get
            {
                if (session != null)
                {
                    return session.isCashGame.Value ? "real_money" : "virtual_money";
                }
                return string.Empty;
            }
        }
        
        
        /// <summary>
        /// Makes OnPanelOpen fetch only on its first call. Nothing here resets it.
        /// </summary>
        bool fOnce;
        /// <summary>
        /// After the first PlayerBets message, later ones only rebuild the list when they include
        /// the current user.
        /// </summary>
        bool initialBetsReceived;

        #region Init
        private void OnEnable()
        {
            // Recreated on every enable, so saved bets copied before a disable are dropped.
            placedBets = new BetsCollection();
            jumpWidget.switchPageEvt.AddListener(OnJumpWidgetReq);
            session.serverConnection.ServerMessageReceived += ServerConnection_ServerMessageReceived;
            session.BettingStarted += Session_BettingStarted;
            session.BettingEnded += BettingEnded;
        }
        private void OnDisable()
        {
            jumpWidget.switchPageEvt.RemoveListener(OnJumpWidgetReq);
            session.serverConnection.ServerMessageReceived -= ServerConnection_ServerMessageReceived;
            session.BettingStarted -= Session_BettingStarted;
            session.BettingEnded -= BettingEnded;
        }

        private void ServerConnection_ServerMessageReceived(string cmd, string room, SFSObject dataObj)
        {
            if (room.Equals(session.roomName))
            {
                switch (cmd)
                {
                    case "PlayerBets": OnPlayerBets(new PlayerBetsExtData(dataObj)); break;
                }
            }
        }

        private void Session_BettingStarted()
        {
            // Shows the stage before the current one, the latest with a result. Example:
            // session.stageNumber 12 sets stageId "11", puts the widget on page 10 of 12 and
            // fetches stage 11.
            stageId.Value = (session.stageNumber - 1).ToString();
            jumpWidget.UpdateWidget(session.stageNumber - 2, session.stageNumber);
            FetchStageRecord(session.stageNumber - 1);
        }
        #endregion

        #region Events
        public void OnJumpWidgetReq(int p)
        {
            if (isBetResult.Value) return;
            // Widget pages are zero-based while stage numbers start at 1, so page p is stage p+1.
            // Example: page 0 is stage 1.
            FetchStageRecord(p + 1);
        }

        public void OnPanelOpen()
        {
            if (fOnce) return;
            fOnce = true;
            // Uses the session's current stage id text, which the string overload checks before
            // fetching.
            FetchStageRecord(session.stageId.Value);
        }
        #endregion

        #region Jump History

        public void FetchStageRecord(string stageNo)
        {
            // Text that is not a number, like a negative number, reaches the toast.
            int no = stageNo.ParseToInt(-1);
            if (no >= 0)
            {
                FetchStageRecord(no);
            }
            else
            {
                Toast.Show("invalid_stage");
            }
        }

        public void FetchStageRecord(int stageNo)
        {
            // The widget page is stageNo - 1, and the page count is the session's current stage
            // number.
            jumpWidget.UpdateWidget(stageNo - 1, session.stageNumber);
            stageId.Value = stageNo.ToString();

            GetBetData(GetUserBetHistoryExtData.OutObject(selectedMoneyType, targetRoom, stageNo, 0, 1000));
            // The arguments follow the (offset, count, stage) order used in StageRecordCollection,
            // so this asks for the one record of stageNo.
            GetResultData(StageHistoryExtData.OutObject(0, 1, stageNo));
        }

        private void GetResultData(SFSObject obj)
        {
            // -1 marks "no result yet". The values stay -1 if the request fails, because
            // OnGetResultDataFail changes nothing.
            normalBallsSum.Value = -1;
            quavoRix.Value = -1;
            session.serverConnection.SendMessageToServerAwaited("StageHistory", session.roomName, obj, OnGetResultData, OnGetResultDataFail);
        }

        private void OnGetResultData(SFSObject obj)
        {
            StageHistoryExtData sData = new StageHistoryExtData(obj);
            // An empty reply throws on index 0, and the catch below swallows it, leaving both
            // values at -1.
            try
            {
                // Drops a reply for a stage the user has already left. Example: the user pages
                // from stage 5 to 6 before stage 5's reply arrives.
                if (!sData.stageNoInfo[0].ToString().Equals(stageId.Value))
                {
                    return;
                }
                // Example: normal balls 3, 7, 12, 1 and 20 give a sum of 43.
                normalBallsSum.Value = (sData.normalBallInfo[0].SplitToIntArray()).GetSum();
                quavoRix.Value = sData.quavoRixInfo[0];
            }
            catch
            {
                //runtime problems not handled
            }
        }

        private void OnGetResultDataFail(string error)
        {

        }

        private void GetBetData(SFSObject obj)
        {
            betsCollection.ClearList();
            betsCollection.status.Value = Localization.CommonStrings.loading;
            // Unlike StageHistory, this request is sent with an empty room string. The room
            // travels inside the request object instead.
            session.serverConnection.SendMessageToServerAwaited("GetUserBetHistory", string.Empty, obj, OnGetData, OnGetDataFail);
        }

        private void OnGetData(SFSObject obj)
        {
            betsCollection.status.Value = string.Empty;
            GetUserBetHistoryExtData data = new GetUserBetHistoryExtData(obj);
            // Reset before the loop, so the total covers only the entries of this reply that match
            // stageId.
            totalWinAmount.Value = 0;
            for (int i = 0; i < data.stageNo.Length; i++)
            {
                // The reply can hold other stages' bets. Only rows whose stage equals stageId are
                // shown.
                if (!stageId.Value.Equals(data.stageNo[i].ToString()))
                {
                    continue;
                }
                BetListItemData itemData = new BetListItemData();
                QuavoRixStatics.StringToBetType(data.betType[i], out itemData.betType1, out itemData.betType2, out itemData.betBall);
                itemData.betAmount = data.betAmt[i];
                itemData.winAmount = data.winAmt[i];
                totalWinAmount.Value += data.winAmt[i];
                string result = data.userBetResult[i].ToLower();
                // The check ignores case and tests "w" first, so any text containing "w" is a win.
                // Otherwise text with "l" is a loss, and anything else, such as an empty string,
                // is waiting.
                if (result.Contains("w")) itemData.betResult = BetResultType.Win;
                else if (result.Contains("l")) itemData.betResult = BetResultType.Lose;
                else itemData.betResult = BetResultType.Waiting;
                if(isBetResult.Value)
                    itemData.nickname = GetNicknameFromDic(itemData);
                betsCollection.AddItem(itemData);

                // Runs after every added row, so the per-nickname totals are recomputed over the
                // whole list each time.
                if (isBetResult.Value) UpdateTotalAmountVal(betsCollection);
            }
            // "No data" appears only when the reply has no entries at all. If entries exist but
            // none match the stage, the status stays empty.
            if (data.stageNo.Length == 0)
            {
                betsCollection.status.Value = Localization.CommonStrings.noData;
            }
        }

        /// <summary>
        /// Linear search for the first saved bet with the same ball, both bet types and amount. It
        /// returns an empty string when none matches. The matched entry is removed, so two
        /// identical bets consume two separate saved entries and a saved bet is never reused.
        /// </summary>
        private string GetNicknameFromDic(BetListItemData blid)
        {
            string name = string.Empty;
            for (int i = 0; i < placedBets.list.Count; i++)
            {
                BetListItemData blid2 = (BetListItemData)placedBets.list[i];
                if (blid2.betBall == blid.betBall && blid2.betType1 == blid.betType1 && 
                    blid2.betType2 == blid.betType2 && blid2.betAmount == blid.betAmount)
                {
                    name = blid2.nickname;
                    placedBets.RemoveItem(blid2);
                    break;
                }
            }
            return name;
        }

        /// <summary>
        /// Sums winAmount per nickname, then writes that sum into every row with the nickname.
        /// Example: rows for "A" winning 10 and 5 each get totalWinAmount 15. Rows without a
        /// nickname are left unchanged.
        /// </summary>
        private void UpdateTotalAmountVal(BetsCollection betsCollection)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>();
            foreach (BetListItemData blid in betsCollection.list)
            {
                if (!string.IsNullOrEmpty(blid.nickname))
                {
                    if (!dic.ContainsKey(blid.nickname))
                    {
                        dic.Add(blid.nickname, 0);
                    }
                    dic[blid.nickname] += blid.winAmount;
                }
            }
            betsCollection.UpdateAllItems<BetListItemData>((n) =>
            {
                if (!string.IsNullOrEmpty(n.nickname))
                {
                    n.totalWinAmount = dic[n.nickname];
                }
            });
        }

        private void OnGetDataFail(string obj)
        {
            // Rows already shown are kept on failure. The localized error text appears only when
            // the list is empty.
            if (betsCollection.GetItemsCount() > 0)
            {
                return;
            }
            betsCollection.status.Value = Localization.GetString(obj);
        }
        #endregion

        private void OnPlayerBets(PlayerBetsExtData data)
        {
            // In result mode the list shows history, not live pending bets.
            if (isBetResult.Value) return;
            if (initialBetsReceived)
            {
                bool contains = false;
                for (int i = 0; i < data.userName.Length; i++)
                {
                    if (data.userName[i].Equals(UserStatics.username))
                    {
                        contains = true;
                        break;
                    }
                }
                // Without this check, another player's bets message would clear the list, since
                // the rebuild below keeps only the current user's rows.
                if (!contains)
                {
                    return;
                }
            }
            initialBetsReceived = true;

            // Switches the view to the session's current stage, on page stage-1 of stage.
            stageId.Value = session.stageId.Value;
            jumpWidget.UpdateWidget(session.stageNumber - 1, session.stageNumber);

            {
                betsCollection.ClearList();
                betsCollection.status.Value = string.Empty;
                for (int i = 0; i < data.userName.Length; i++)
                {
                    if (!data.userName[i].Equals(UserStatics.username))
                    {
                        continue;
                    }
                    //Match amounts and type
                    try
                    {
                        // Bet types and amounts are parallel comma-separated lists, so the j-th
                        // type pairs with the j-th amount. A bad number, or fewer amounts than
                        // types, throws into the catch. Rows added before the throw remain.
                        string[] betTypes = data.userBetType[i].Split(',');
                        string[] betAmounts = data.userBetAmt[i].Split(',');
                        for (int j = 0; j < betTypes.Length; j++)
                        {
                            BetListItemData itemData = new BetListItemData();
                            QuavoRixStatics.StringToBetType(betTypes[j], out itemData.betType1, out itemData.betType2, out itemData.betBall);
                            itemData.betAmount = double.Parse(betAmounts[j]);
                            itemData.betResult = BetResultType.Waiting;
                            betsCollection.AddItem(itemData);
                        }
                        //success
                    }
                    catch
                    {
                        //error
                    }
                }
            }
        }

        private void BettingEnded()
        {
            // Only the result-mode instance keeps the bets placed this stage.
            if (!isBetResult.Value) return;
            stageId.Value = (session.stageNumber - 1).ToString();
            placedBets.ClearList();
            // Copies the betting panel's saved bets so GetNicknameFromDic can match and consume
            // them when the history arrives.
            bettingPanel.savedBets.IterateAllItems<BetListItemData>(d =>
            {
                placedBets.AddItem(d);
            });
        }

    }
}
