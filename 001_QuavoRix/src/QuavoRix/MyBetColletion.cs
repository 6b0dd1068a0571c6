/*
 * Turns the server's GetUserBetHistory reply into list rows and updates the page widget; other
 * commands are ignored. MyBetsCallManager sends the request, and its static page size and current
 * page are read here.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace QuavoRix {
  public class MyBetColletion : UICollectionBase {

    [SerializeField] ServerConnection serverConnection;
    [SerializeField] PageJumpWidget page;

    private void OnEnable() {
      serverConnection.ServerMessageReceived += OnServerMessageReceived;
    }

    private void OnDisable() {
      serverConnection.ServerMessageReceived -= OnServerMessageReceived;
    }

    void OnServerMessageReceived(string cmd, string room, Sfs2X.Entities.Data.SFSObject obj) {
      if(cmd.Equals("GetUserBetHistory")) {
        GetUserBetHistoryExtData data = new GetUserBetHistoryExtData(obj);
        if(!data.status) {
          print(data.msg);
          status.Value = Localization.GetString(data.msg);
          return;
        }
        print(data.noOfRec);
        status.Value = string.Empty;
        List<UICollectionItemDataBase> list = new List<UICollectionItemDataBase>();
        // The reply holds parallel arrays read at the same index, and betType's length sets the
        // row count. betTime goes through DateTime.Parse, which throws on text it cannot read.
        for(int i = 0; i < data.betType.Length; i++) {
          MyBetItemData item = new MyBetItemData();
          item.roomDisplayName = data.gameName[i];
          item.gameLogo = data.gameType[i];
          item.stageNo = data.stageNo[i];
          item.userBetTime = DateTime.Parse(data.betTime[i]);
          QuavoRixStatics.StringToBetType(data.betType[i], out item.betType1, out item.betType2, out item.betBall);
          item.userBetAmt = data.betAmt[i];
          item.winAmt = data.winAmt[i];
          item.userWinResult = data.userBetResult[i];
          list.Add(item);
        }

        ClearList();
        UpdateList(list);
        // Page count rounds up: 45 records at 20 per page gives 2.25, so 3 pages.
        page.UpdateWidget(MyBetsCallManager.currPageNo, Mathf.CeilToInt((float) data.noOfRec / MyBetsCallManager.noOfRec));
      }
    }
  }
}
