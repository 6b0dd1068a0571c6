/*
 * Shows the bets placed in the current stage as they arrive from the server. Only "PlayerBets"
 * messages for this session's room are handled. All rows built from one message go to
 * betsCollection in a single UpdateList call. The start of each betting round clears the list and
 * sets the stage id. Both handlers are subscribed on enable and removed on disable.
 */
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace QuavoRix
{
    public class LiveBetsPanel : MonoBehaviour
    {
        public GameSession session;

        public uString stageId;
        public BetsCollection betsCollection;

        private void OnEnable()
        {
            session.serverConnection.ServerMessageReceived += ServerConnection_ServerMessageReceived;
            session.BettingStarted += Session_BettingStarted;
        }

        private void OnDisable()
        {
            session.serverConnection.ServerMessageReceived -= ServerConnection_ServerMessageReceived;
            session.BettingStarted -= Session_BettingStarted;
        }

        private void ServerConnection_ServerMessageReceived(string cmd, string room, SFSObject dataObj)
        {
            if (room.Equals(session.roomName))
            {
                switch (cmd)
                {
                    case "PlayerBets":
                        OnPlayerBets(new PlayerBetsExtData(dataObj));
                        break;
                    default:
                        break;
                }
            }
        }

        private void Session_BettingStarted()
        {
            stageId.Value = session.stageId.Value;
            betsCollection.ClearList();
        }

        private void OnPlayerBets(PlayerBetsExtData data)
        {
            stageId.Value = session.stageId.Value;

            List<UICollectionItemDataBase> list = new List<UICollectionItemDataBase>();
            // userName, userBetType and userBetAmt are parallel arrays with one entry per player.
            for (int i = 0; i < data.userName.Length; i++)
            {
                // A player's type and amount strings are comma-separated and paired by position,
                // one row per bet. If an entry fails to parse, for example with a missing amount
                // or non-numeric text, the rest of that player's bets are skipped. Rows already
                // added for that player stay in the list.
                try
                {
                    string[] betTypeStr = data.userBetType[i].Split(',');
                    string[] betAmtStr = data.userBetAmt[i].Split(',');

                    for (int j = 0; j < betTypeStr.Length; j++)
                    {
                        var record = new BetListItemData();
                        record.username = data.userName[i];
                        QuavoRixStatics.StringToBetType(betTypeStr[j], out record.betType1, out record.betType2, out record.betBall);
                        record.betAmount = double.Parse(betAmtStr[j]);
                        list.Add(record);
                    }
                }
                catch
                {
                    
                }
            }
            betsCollection.UpdateList(list);
        }
    }
}
