/*
 * Fetches the player's bet history from the server one page at a time and turns each returned
 * stage into one BettingRecordItemData row. LoadItems and page switches from the PageJumpWidget
 * both go through FetchRecords, which works out an offset. FetchStageRecord asks for a single
 * stage instead. GetData clears the list, shows a loading status and sends a "BetHistory" request.
 * OnGetData then rebuilds the rows and the page widget, and OnGetDataFail shows the localized
 * error. requestedPage carries the page number from the request to its reply.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.Events;

namespace QuavoRix
{
    public class BettingRecordCollection : UICollectionBase
    {
        public GameSession session;
        public PageJumpWidget pageJumpWidget;

        private int requestedPage;
        /// <summary>
        /// Page size, used both for the request offset and for the page count in the reply.
        /// </summary>
        private int requestedEntriesCount = 20;

        private void OnEnable()
        {
            if (pageJumpWidget != null)
            { pageJumpWidget.switchPageEvt.AddListener(FetchRecords); }
        }
        private void OnDisable()
        {
            if (pageJumpWidget != null)
            { pageJumpWidget.switchPageEvt.RemoveListener(FetchRecords); }
        }

        public override void LoadItems(object arg)
        {
            int pageNo = 0;
            if (arg != null)
            {
                // When given, arg must be a boxed int. Null means the first page.
                pageNo = (int)arg;
            }
            FetchRecords(pageNo);
        }

        public void FetchRecords(int pageNo)
        {
            requestedPage = pageNo;
            // The offset is the page number times the page size, so page 2 asks for 20 entries
            // starting at entry 40. The third argument is -1 here and a stage number in
            // FetchStageRecord.
            GetData(BetHistoryExtData.OutObject(pageNo * requestedEntriesCount, requestedEntriesCount, -1));
        }

        public void FetchStageRecord(string stageNo)
        {
            if (string.IsNullOrEmpty(stageNo))
            {
                FetchRecords(0);
            }
            else
            {
                // int.Parse throws on text that is not a number. Null or empty text falls back to
                // the first page.
                FetchStageRecord(int.Parse(stageNo));
            }
        }

        public void FetchStageRecord(int stageNo)
        {
            requestedPage = 0;
            // Asks for one entry at offset 0 for the given stage. requestedPage is reset so the
            // widget shows page 0.
            GetData(BetHistoryExtData.OutObject(0, 1, stageNo));
        }

        void GetData(SFSObject obj)
        {
            ClearList();
            status.Value = Localization.CommonStrings.loading;

            session.serverConnection.SendMessageToServerAwaited(
                "BetHistory",
                session.roomName,
                obj,
                OnGetData,
                OnGetDataFail);

            UILogger.Log("Req History {0} {1}", 0, requestedEntriesCount);
        }

        private void OnGetData(SFSObject obj)
        {
            UILogger.Log("OnGetData" + obj.GetDumpFull());

            ClearList();
            status.Value = string.Empty;
            BetHistoryExtData data = new BetHistoryExtData(obj);

            UILogger.Log(data.stageNoInfo.Length.ToString());

            for (int i = 0; i < data.stageNoInfo.Length; i++)
            {
                BettingRecordItemData record = new BettingRecordItemData();
                // stageNoInfo, linkStageNoInfo, userBetType, userBetAmt and wonAmt are all read at
                // index i, so they are treated as parallel arrays with one entry per stage.
                record.stageId = QuavoRixStatics.GetDisplayStageID(data.stageNoInfo[i], data.linkStageNoInfo[i]).ToString();

                string[] betType = data.userBetType[i].Split(',');
                // Codes and amounts are paired by position: code k takes bet and win amounts from
                // GetSafe at k.
                double[] betAmt = data.userBetAmt[i].SplitToDoubleArray(-1);
                double[] winAmt = data.wonAmt[i].SplitToDoubleArray(-1);

                // A bet code repeated within one stage is merged into one entry. Bet and win
                // amounts are added together, and both totals count every occurrence.
                for (int k = 0; k < betType.Length; k++)
                {
                    int index = record.betCodes.IndexOf(betType[k]);
                    if (index < 0)
                    {
                        record.betCodes.Add(betType[k]);
                        record.betAmounts.Add(betAmt.GetSafe(k));
                        record.winAmounts.Add(winAmt.GetSafe(k));
                    }
                    else
                    {
                        record.betAmounts[index] += betAmt.GetSafe(k);
                        record.winAmounts[index] += winAmt.GetSafe(k);
                    }
                    record.totalBetAmt += betAmt.GetSafe(k);
                    record.totalWinAmt += winAmt.GetSafe(k);
                }
                AddItem(record);
            }

            if (data.stageNoInfo.Length == 0)
            {
                status.Value = Localization.CommonStrings.noData;
            }

            if (pageJumpWidget != null)
            { 
                // The page count rounds up. For example, 45 records at 20 per page gives
                // ceil(2.25) = 3 pages, and the float cast keeps the division from truncating.
                pageJumpWidget.UpdateWidget(requestedPage, Mathf.CeilToInt((float)data.noOfRec / requestedEntriesCount)); 
            }
        }

        private void OnGetDataFail(string obj)
        {
            UILogger.Log("OnGetDataFail");
            status.Value = Localization.GetString(obj);

            if (pageJumpWidget != null)
            { pageJumpWidget.UpdateWidget(0, 1); }
        }
    }
}
