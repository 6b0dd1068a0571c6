/*
 * Copies one bet record into bound display fields when the item is populated, turning its result
 * code into a win, lose or waiting state.
 */
using UnityEngine;

namespace QuavoRix {
  public class MyBetItemView : UICollectionItemViewBase {
    public uNumber logo;
    public uString gameName;
    public uNumber stageNo;
    public uNumber totalBet;

    public BetView2 betView;
    public uNumber winAmt;
    public uNumber loseAmt;
    public uNumber waitingAmt;

    public uEnum_ResultType resultType;

    public uDateTime betTime;

    protected override void PopulateData() {
      // The cast throws if data holds anything other than a MyBetItemData.
      MyBetItemData itemData = (MyBetItemData) data;
      logo.Value = itemData.gameLogo;
      gameName.Value = itemData.roomDisplayName;
      stageNo.Value = itemData.stageNo;
      totalBet.Value = itemData.userBetAmt;
      // All three amount fields receive the same winAmt value.
      winAmt.Value = loseAmt.Value = waitingAmt.Value = itemData.winAmt;
      betView.betTypes = new BetType[] { itemData.betType1, itemData.betType2 };
      betView.betBall = itemData.betBall;
      betTime.Value = itemData.userBetTime;
      // "P" gives Waiting, "W" gives Win, and any other code gives Lose.
      resultType.value = itemData.userWinResult.Equals("P") ? BetResultType.Waiting : itemData.userWinResult.Equals("W") ? BetResultType.Win : BetResultType.Lose;
    }
  }
}
