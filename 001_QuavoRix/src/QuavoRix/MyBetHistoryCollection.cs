using System;
using System.Linq;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace QuavoRix {
	public class MyBetHistoryItemData : UICollectionItemDataBase {
		public int gameType;
		public string gameName;
		public int stageNo;
		public string betType;
		public double totalBetAmount;
		public string betTime;
		public double payMul;
		public double maxWinAmount;
		public double wonAmt;
		public double userBalance;
		public string result;

		/// <summary>
		/// Gets a short summary of the item.
		/// </summary>
		/// <returns>dump item summary.</returns>
		public override string GetDumpString() {
			return string.Format ("{0} {1} {2}", index, gameName, result);
		}
	}

	/// <summary>
	/// Inferface class for fetching my bets.
	/// Bet fetching criterias are limited by selection. ex: chip/cash.
	/// Current session is default for the list.
	/// </summary>
	public class MyBetHistoryCollection : UICollectionBase {
		public ServerConnection serverConnection;
		public PageJumpWidget pageJumpWidget;
		public GameSession session;
		public MoneyTypeSelection moneySelection;

		int requestedPage = 0;
		int requestedEntriesCount = 20;

		/// <summary>
		/// Gets the type of the selected money.
		/// can be manual selection or session money type
		/// </summary>
		/// <value>The selected money type.</value>
		public string selectedMoneyType {
			// The session's money type wins over the manual selection; with neither, the empty
			// string is sent.
			get {
				if (session != null) {
					return session.isCashGame.Value ? "real_money" : "virtual_money";
				} else if (moneySelection != null) {
					return moneySelection.selectedOption.key;
				} else {
					return string.Empty;
				}
 			}
		}

		/// <summary>
		/// Gets the target room,
		/// </summary>
		/// <value>The target room.</value>
		public string targetRoom {
			get {
				if (session != null) {
					return session.roomName;
				} else {
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Any parse failure, including an empty field or a missing widget, gives -1.
		/// </summary>
		public int selectedStage {
			get {
				var stage = -1;

				try {
					stage = int.Parse (pageJumpWidget.pageNoField.text);
				} catch {
					
				}

				return stage;
			}
		}

		void OnEnable() {
			if (pageJumpWidget != null) {
				pageJumpWidget.switchPageEvt.AddListener (FetchRecords);
			}

			if (moneySelection != null) {
				moneySelection.SelectionChanged += FetchRecords;
			}
		}

		void OnDisable() {
			if (pageJumpWidget != null) {
				pageJumpWidget.switchPageEvt.RemoveListener (FetchRecords);
			}

			if (moneySelection != null) {
				moneySelection.SelectionChanged -= FetchRecords;
			}
		}

		/// <summary>
		/// Loads the items.
		/// 1st argument should be the selected/requested page.
		/// </summary>
		/// <param name="arg">Argument.</param>
		public override void LoadItems (object arg) {
			// arg must be a boxed int or null; null means page 0.
			int pageIndex = 0;

			if (arg != null) {
				pageIndex = (int)arg;
			}

			FetchRecords (pageIndex);
		}

		/// <summary>
		/// Selection changes and page-jump events restart from page 0.
		/// </summary>
		void FetchRecords() {
			requestedPage = 0;
			GetData (
				GetUserBetHistoryExtData.OutObject (selectedMoneyType, targetRoom, 
					-1,
					0, requestedEntriesCount)
			);
		}

		public void FetchRecords(int pageNo) {
			requestedPage = pageNo;
			// The offset is page times page size: page 3 with 20 entries asks for records 60 to
			// 79.
			GetData (
				GetUserBetHistoryExtData.OutObject (selectedMoneyType, targetRoom, 
					-1,
					pageNo * requestedEntriesCount, requestedEntriesCount)
			);
		}

		public void FetchRecords(string stageNo) {
			requestedPage = 0;
			GetData (
				GetUserBetHistoryExtData.OutObject (selectedMoneyType, targetRoom, 
					Extensions.ParseToInt (stageNo, -1),
					0, requestedEntriesCount)
			);
		}

		void GetData(SFSObject obj) {
			// The old list is cleared before the request, so it stays empty while loading.
			ClearList ();
			status.Value = Localization.CommonStrings.loading;

			serverConnection.SendMessageToServerAwaited ("GetUserBetHistory",
				string.Empty, obj,
				OnGetData, OnGetDataFail);
		}

		/// <summary>
		/// Fills the list with the bet history received from the server.
		/// </summary>
		/// <param name="obj">Object.</param>

		void OnGetData(SFSObject obj) {
			ClearList ();
			status.Value = string.Empty;
			var data = new GetUserBetHistoryExtData (obj);

			// The arrays are parallel; each must be at least as long as gameName.
			for (int i = 0; i < data.gameName.Length; i++) {
				AddItem (new MyBetHistoryItemData () {
					gameName = data.gameName [i],
					gameType = data.gameType [i],
					stageNo = data.stageNo [i],
					betType = data.betType [i],
					betTime = data.betTime [i],
					payMul = data.betMul [i],
					wonAmt = data.winAmt [i],
					totalBetAmount = data.betAmt [i],
					maxWinAmount = data.betAmt [i] * data.betMul [i],
					result = data.userBetResult [i],
					userBalance = data.currBal [i]
				});
			}

			if (data.gameName.Length == 0) {
				status.Value = Localization.CommonStrings.noData;
			}

			if (pageJumpWidget != null) {
				// Multiplying by 1f avoids integer division before rounding up: 45 records at 20
				// per page give 3 pages, and 0 records give 0.
				pageJumpWidget.UpdateWidget (requestedPage, 
					Mathf.CeilToInt (data.noOfRec * 1f / requestedEntriesCount)
				);
			}
		}

		void OnGetDataFail(string e) {
			status.Value = Localization.GetString (e);

			if (pageJumpWidget != null) {
				// On failure the widget shows page 0 of 1.
				pageJumpWidget.UpdateWidget (0, 1
				);
			}
		}
	}
}
