/*
 * One row of bet history, filled by MyBetColletion from the server reply. MyBetColletion does not
 * set status or msg, and the dump string shows only the room name.
 */
using System;
using UnityEngine;

namespace QuavoRix {
  public class MyBetItemData : UICollectionItemDataBase {
    public bool status;
    public string msg;
    public string roomDisplayName;
    public short gameLogo;
    public int stageNo;
    public BallType betBall;
    public BetType betType1, betType2;
    public double userBetAmt;
    public DateTime userBetTime;
    public double winAmt;
    public string userWinResult;


    public override string GetDumpString() {
      return string.Format("Room name: {0}", roomDisplayName);
    }
  }
}
