using System.Collections.Generic;
#if !OnDemiurge
using Demiurgic.UnityEngine;
#endif
using QuavoRix;
using UnityEngine;

namespace QuavoRix
{
    public class NicknameBetsCollection : UICollectionBase
    {
        [SerializeField] private BettingPanel bettingPanel;

        private List<string> nicknames = new List<string>();

        public GameSession session;
        public uString stageId;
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


        public string targetRoom
        {
            get
            {
                if (session != null)
                    return session.roomName;
                return string.Empty;
            }
        }

        public string selectedMoneyType
        {
            get
            {
                if (session != null)
                    return session.isCashGame.Value ? "real_money" : "virtual_money";
                return string.Empty;
            }
        }

        public uNumber normalBallsSum;
        public uNumber quavoRix;

        private void OnEnable()
        {
            session.serverConnection.ServerMessageReceived += ServerConnection_ServerMessageReceived;
            session.BettingStarted += Session_BettingStarted;
            session.BettingEnded += BettingEnded;
        }
        private void OnDisable()
        {
            session.serverConnection.ServerMessageReceived -= ServerConnection_ServerMessageReceived;
            session.BettingStarted -= Session_BettingStarted;
            session.BettingEnded -= BettingEnded;
        }

        private void ServerConnection_ServerMessageReceived(string cmd, string room, Sfs2X.Entities.Data.SFSObject dataObj)
        {
            if (room.Equals(session.roomName))
            {
                switch (cmd)
                {
                    case "PlayerBets":
                        break;
                }
            }
        }

        private void Session_BettingStarted()
        {
            stageId.Value = (session.stageNumber - 1).ToString();
            FetchStageRecord(session.stageNumber - 1);
        }

        public void OnJumpWidgetReq(int p)
        {
            FetchStageRecord(p + 1);
        }

        bool fOnce = false;
        public void OnPanelOpen()
        {
            if (fOnce) return;
            fOnce = true;
            FetchStageRecord(session.stageId.Value);
        }

        public void FetchStageRecord(string stageNo)
        {
            int stageId = stageNo.ParseToInt(-1);
            if (stageId >= 0)
            {
                FetchStageRecord(stageId);
            }
            else
            {
                Toast.Show("invalid_stage");
            }
        }

        public void FetchStageRecord(int stageNo)
        {
            stageId.Value = stageNo.ToString();

            GetBetData(GetUserBetHistoryExtData.OutObject(selectedMoneyType, targetRoom, stageNo, 0, 1000));

            GetResultData(StageHistoryExtData.OutObject(0, 1, stageNo));
        }

        void GetResultData(Sfs2X.Entities.Data.SFSObject obj)
        {
            normalBallsSum.Value = -1;
            quavoRix.Value = -1;

            session.serverConnection.SendMessageToServerAwaited("StageHistory", session.roomName, obj, OnGetResultData, OnGetResultDataFail);
        }

        void OnGetResultData(Sfs2X.Entities.Data.SFSObject obj)
        {
            StageHistoryExtData data = new StageHistoryExtData(obj);
            try
            {
                if (!data.stageNoInfo[0].ToString().Equals(stageId.Value)) return;

                normalBallsSum.Value = data.normalBallInfo[0].SplitToIntArray().GetSum();
                quavoRix.Value = data.quavoRixInfo[0];
            }
            catch
            {

            }
        }

        void OnGetResultDataFail(string error)
        {
        }

        void GetBetData(Sfs2X.Entities.Data.SFSObject obj)
        {
            betsCollection.ClearList();

            betsCollection.status.Value = Localization.CommonStrings.loading;

            session.serverConnection.SendMessageToServerAwaited("GetUserBetHistory",
                string.Empty, obj, OnGetData, OnGetDataFail);
        }

        void OnGetDataFail(string obj)
        {
        }

        public BetsCollection betsCollection;

        void OnGetData(Sfs2X.Entities.Data.SFSObject obj)
        {
            betsCollection.status.Value = string.Empty;

            GetUserBetHistoryExtData data = new GetUserBetHistoryExtData(obj);

            for (int i = 0; i < data.stageNo.Length; i++)
            {
                if (!stageId.Value.Equals(data.stageNo[i].ToString())) continue;

                BetListItemData d = new BetListItemData();
                QuavoRixStatics.StringToBetType(data.betType[i], out d.betType1, out d.betType2, out d.betBall);
                d.betAmount = data.betAmt[i];
                d.winAmount = data.winAmt[i];

                string userBetResult = data.userBetResult[i].ToLower();

                if (userBetResult.Contains("w")) d.betResult = BetResultType.Win;
                else if (userBetResult.Contains("l")) d.betResult = BetResultType.Lose;
                else d.betResult = BetResultType.Waiting;

                d.nickname = nicknames.GetSafe(i);

                betsCollection.AddItem(d);
            }

            if (data.stageNo.Length == 0)
            {
                betsCollection.status.Value = Localization.CommonStrings.noData;
            }
        }

        void BettingEnded()
        {
            nicknames.Clear();

            bettingPanel.betNicknames.ForEach(d =>
            {
                nicknames.Add(d);
            });
        }
    }
}
