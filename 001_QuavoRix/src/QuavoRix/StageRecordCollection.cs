/*
 * Lists past stage results, either in pages of 20 or as a single stage. Each request goes out as
 * an awaited "StageHistory" with no success callback. The reply is applied when a StageHistory
 * message reaches the ServerMessageReceived handler, which checks the command but not the room.
 * That handler rebuilds the list and sets the page widget from the record count, while
 * requestedPage carries the page being shown.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace QuavoRix
{
    /// <summary>
    /// Stage History item data
    /// </summary>
    public class StageRecordItemData : UICollectionItemDataBase
    {
        public string stageId;
        public int quavoRixNum;
        public int[] normalBallsNum;

        public override string GetDumpString()
        {
            // Gives the stage id, then the quavorix after "P:", then the normal balls as formatted
            // by GetDumpFormatted after "5:".
            return string.Format("{0} P:[{1}] 5:[{2}]", stageId, quavoRixNum, normalBallsNum.GetDumpFormatted());
        }
    }

    public class StageRecordCollection : UICollectionBase
    {
        public GameSession session;
        public PageJumpWidget pageJumpWidget;

        /// <summary>
        /// The page index the widget is set to when the next reply arrives. Single-stage lookups
        /// set it to 0.
        /// </summary>
        int requestedPage;
        /// <summary>
        /// Page size. It sets both the offset step and the page-count divisor.
        /// </summary>
        int requestedEntriesCount = 20;

        #region Init

        private void OnEnable()
        {
            if(pageJumpWidget != null) pageJumpWidget.switchPageEvt.AddListener(FetchRecords);
            session.serverConnection.ServerMessageReceived += ServerConnection_ServerMessageReceived;
        }

        private void OnDisable()
        {
            if(pageJumpWidget != null) pageJumpWidget.switchPageEvt.RemoveListener(FetchRecords);
            session.serverConnection.ServerMessageReceived -= ServerConnection_ServerMessageReceived;
        }

        private void ServerConnection_ServerMessageReceived(string arg1, string arg2, SFSObject arg3)
        {
            if (arg1.Equals("StageHistory")) OnGetData(arg3);
        }
        #endregion

        public override void LoadItems(object arg)
        {
            int page = 0;
            // A non-null argument must be a boxed int, or the cast throws InvalidCastException.
            if (arg != null)
                page = (int)arg;
            FetchRecords(page);
        }

        public void FetchRecords(int pageNo)
        {
            requestedPage = pageNo;
            // The offset is page × 20, and -1 stands in the stage slot. Example: page 2 asks for
            // 20 records from offset 40.
            GetData(StageHistoryExtData.OutObject(pageNo * requestedEntriesCount, requestedEntriesCount, -1));
        }

        public void FetchStageRecord(string stageNo)
        {
            // Empty text falls back to the first page. Non-numeric text makes int.Parse throw.
            if (string.IsNullOrEmpty(stageNo)) FetchRecords(0);
            else FetchStageRecord(int.Parse(stageNo));
        }

        public void FetchStageRecord(int stageNo)
        {
            requestedPage = 0;
            new Delayed.Action(() =>
            {
                GetData(StageHistoryExtData.OutObject(0, 1, stageNo));
            }, 0.1f);
        }

        private void GetData(SFSObject obj)
        {
            ClearList();
            status.Value = Localization.CommonStrings.loading;
            session.serverConnection.SendMessageToServerAwaited("StageHistory", session.roomName, obj, null, OnGetDataFail);
            UILogger.Log("Req History {0} {1}", 0, requestedEntriesCount);
        }

        private void OnGetData(SFSObject obj)
        {
            UILogger.Log("OnGetData" + obj.GetDumpFull());
            // Cleared again because replies arrive through the message event, which is not tied to
            // a preceding GetData call.
            ClearList();
            status.Value = string.Empty;
            StageHistoryExtData data = new StageHistoryExtData(obj);
            UILogger.Log(data.stageNoInfo.Length.ToString());
            for (int i = 0; i < data.stageNoInfo.Length; i++)
            {
                StageRecordItemData itemData = new StageRecordItemData();
                itemData.stageId = data.stageNoInfo[i].ToString();
                itemData.quavoRixNum = data.quavoRixInfo[i];
                itemData.normalBallsNum = data.normalBallInfo[i].SplitToIntArray();
                AddItem(itemData);
            }
            if (data.stageNoInfo.Length == 0)
            {
                status.Value = Localization.CommonStrings.noData;
            }
            // The page count is the record total divided by 20, rounded up. Float division keeps
            // the remainder. Example: 45 records give 3 pages, and 0 records give 0.
            if (pageJumpWidget != null) pageJumpWidget.UpdateWidget(requestedPage, Mathf.CeilToInt(data.noOfRec * 1.0f / requestedEntriesCount));
        }

        private void OnGetDataFail(string obj)
        {
            UILogger.Log("OnGetDataFail");
            status.Value = Localization.GetString(obj);
            // A failed request leaves the widget on page 0 of 1.
            if (pageJumpWidget != null) pageJumpWidget.UpdateWidget(0, 1);
        }
    }
}
