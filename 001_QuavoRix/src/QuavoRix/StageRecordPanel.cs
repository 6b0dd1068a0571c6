/*
 * Shows a stage's winning balls and its winners. The data comes either live from WinnerInfo
 * messages for the session room or from an earlier stage picked on the page widget. SetData writes
 * the stage number, ball sum and quavorix, passes the balls to the optional StageResultPanel and
 * replaces the bet list. The first WinnerInfo is shown at once. After that wip stays set, so later
 * ones are only stored, and each BettingStarted shows the stored one. lastStage, the latest live
 * stage, is the widget's page count, and page p maps to stage p+1.
 */
using SFSHandlers;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace QuavoRix
{
    public class StageRecordPanel : MonoBehaviour
    {
        public GameSession session;

        public uNumber stageNumber;
        public uNumber nBallsSum;
        public uNumber pBall;

        public StageResultPanel stageResultPanel;
        public BetsCollection betCollection;
        public PageJumpWidget jumpWidget;

        public uBool isLoading;

        /// <summary>
        /// Set to the stage asked for by the widget. Only GetStageRecords writes it.
        /// </summary>
        int requestedStage;
        /// <summary>
        /// The display id of the latest live stage. It stays 0 until a WinnerInfo arrives.
        /// </summary>
        int lastStage;

        /// <summary>
        /// While set, incoming WinnerInfo is stored instead of shown. Only Session_BettingStarted
        /// clears it.
        /// </summary>
        bool wip;
        /// <summary>
        /// The latest stored WinnerInfo. It is never cleared, so it is shown again at every betting
        /// start until a newer one replaces it.
        /// </summary>
        WinnerInfoExtData lastWIData;

        public void SetData(long _stageNumber, int[] _nBalls, int _pBall, BetListItemData[] bets)
        {
            // Clears the loading flag because both live data and history replies end here.
            isLoading.Value = false;
            stageNumber.Value = _stageNumber;
            nBallsSum.Value = _nBalls.GetSum();
            pBall.Value = _pBall;

            if (stageResultPanel != null)
            {
                stageResultPanel.SetNormalBalls(_nBalls);
                stageResultPanel.SetQuavoRix(_pBall);
            }

            if(betCollection != null)
            {
                betCollection.ClearList();
                for (int i = 0; i < bets.Length; i++)
                {
                    betCollection.AddItem(bets[i]);
                }
            }
        }
        #region Init

        private void OnEnable()
        {
            session.serverConnection.ServerMessageReceived += ServerConnection_ServerMessageReceived;
            session.BettingStarted += Session_BettingStarted;
            if (jumpWidget != null)
            {
                jumpWidget.switchPageEvt.AddListener(GetStageRecords);
            }
        }
        private void OnDisable()
        {
            session.serverConnection.ServerMessageReceived -= ServerConnection_ServerMessageReceived;
            session.BettingStarted -= Session_BettingStarted;
            if (jumpWidget != null)
            {
                jumpWidget.switchPageEvt.RemoveListener(GetStageRecords);
            }
        }

        private void ServerConnection_ServerMessageReceived(string cmd, string room, SFSObject dataObj)
        {
            if (!room.Equals(session.roomName)) return;
            if (cmd.Equals("WinnerInfo"))
            {
                OnWinnerInfo(new WinnerInfoExtData(dataObj));
            }
        }

        private void OnWinnerInfo(WinnerInfoExtData data)
        {
            if (wip)
            {
                lastWIData = data;
            }
            else
            {
                wip = true;
                List<BetListItemData> biList = new List<BetListItemData>();
                for (int i = 0; i < data.winnerName.Length; i++)
                {
                    biList.Add(BetListItemData.FromRawData(data.winnerName[i], data.wonBetType[i], 0, data.wonBetAmt[i]));
                }
                lastStage = QuavoRixStatics.GetDisplayStageID(data.stageNo, data.linkStageNo);
                SetData(QuavoRixStatics.GetDisplayStageID(data.stageNo, data.linkStageNo),
                     data.winBalls, data.winPowBall,
                     biList.ToArray());
                if (jumpWidget != null)
                {
                    // Puts the widget on the last page. Example: lastStage 30 gives page 29 of 30.
                    jumpWidget.UpdateWidget(lastStage - 1, lastStage);
                }
            }
        }


        
        private void Session_BettingStarted()
        {
            // Nothing is replayed until at least one WinnerInfo has been stored while wip was set.
            if(lastWIData != null)
            {
                wip = false;
                OnWinnerInfo(lastWIData);
            }
        }
        #endregion

        #region Stage History
        private void GetStageRecords(int pageNo)
        {
            // Example: page 0 requests stage 1.
            requestedStage = pageNo + 1;
            session.serverConnection.SendMessageToServerAwaited("StageWinnerHistory", session.roomName, StageWinnerHistoryExtData.OutObject(requestedStage), OnGetRecords, OnGetRecordsFail);
            // Cleared by SetData on success or by OnGetRecordsFail.
            isLoading.Value = true;
        }

        private void OnGetRecords(SFSObject dataObj)
        {
            StageWinnerHistoryExtData data = new StageWinnerHistoryExtData(dataObj);
            List<BetListItemData> bIDList = new List<BetListItemData>();
            for (int i = 0; i < data.winnerName.Length; i++)
            {
                // Entries with an empty winner name are skipped, so a stage without winners shows
                // an empty list.
                if (string.IsNullOrEmpty(data.winnerName[i])) continue;
                bIDList.Add(BetListItemData.FromRawData(data.winnerName[i], data.wonBetType[i], 0, data.wonBetAmt[i]));
            }
            SetData(data.stageNo, data.winBalls, data.winPowBall, bIDList.ToArray());
            if(jumpWidget != null)
            {
                // The page comes from the returned stage and the page count from lastStage.
                jumpWidget.UpdateWidget(data.stageNo - 1, lastStage);
            }
        }

        private void OnGetRecordsFail(string obj)
        {
            isLoading.Value = false;
            Toast.Show(Localization.CommonStrings.errorMessage);
        }
        #endregion
    }
}
