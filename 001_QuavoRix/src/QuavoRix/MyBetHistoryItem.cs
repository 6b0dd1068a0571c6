/*
 * Shows one bet-history row. PopulateData copies a MyBetHistoryItemData into bound UI fields and
 * recomputes the maximum win rather than reading the item's stored maxWinAmount.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix {
	public class MyBetHistoryItem : UICollectionItemViewBase {
		public uString gameName;
		public uNumber gameType;
		public uString stageId;
		public BetView2 betType;
		public uNumber betAmount;
		public uDateTime betTime;
		public uNumber payoutMultiplier;
		public uNumber maxWinAmount;
		public uNumber winAmount;
		public uNumber userBalance;
		public uEnum_ResultType result;

		protected override void PopulateData() {
			var item = (MyBetHistoryItemData)data;

			gameName.Value = item.gameName;
			gameType.Value = item.gameType;
			stageId.Value = item.stageNo.ToString ();
			betType.code = item.betType;
			betAmount.Value = item.totalBetAmount;
			// The maximum win is rounded down. For example, a bet of 15 at multiplier 1.9 gives
			// 28.5, shown as 28.
			maxWinAmount.Value = Math.Floor(item.totalBetAmount * item.payMul);
			betTime.stringValue = item.betTime;
			payoutMultiplier.Value = item.payMul;
			winAmount.Value = item.wonAmt;
			userBalance.Value = item.userBalance;
			result.SetValue (item.result);
		}
	}
}
