using System;
using Sfs2X.Entities.Data;

namespace Poker
{
	/// <summary>
	/// The poker table of the room scene: the room it joined, the table's details as the server sends them,
	/// the hands played (stages) and the messages to the server for this room.
	/// </summary>
	public class Table : ServerRoomInstance
	{
		public static Table instance;

		public ObservableVariable<GameStatics.GameType> gameType = new ObservableVariable<GameStatics.GameType>();
		public uString tableName;
		public uString owner;
		public uString bettingRule;
		public uString bettingLimit;
		public uNumber minBuyIn;
		public uNumber smallBlindAmt;
		public uNumber bigBlindAmt;
		public uNumber stageNumber;
		public uBool isGameRunning;

		public event Action<int> StageStarted;
		public event Action<int> StageEnded;
		public event Action Restarted;

		void Awake()
		{
			instance = this;
		}

		public void FireStageStrarted(int stage)
		{
			stageNumber.Value = stage;
			isGameRunning.Value = true;
			if (StageStarted != null) StageStarted(stage);
		}

		public void FireStageEnded(int stage)
		{
			if (StageEnded != null) StageEnded(stage);
		}

		public void GameRestarted()
		{
			if (Restarted != null) Restarted();
		}

		public void SendMessageToServer(string cmd, SFSObject dataObj)
		{
			serverConnection.SendMessageToServer(cmd, roomName, dataObj);
		}

		public void SendMessageToServerAwaited(string cmd, SFSObject dataObj, Action<SFSObject> success, Action<string> failure)
		{
			serverConnection.SendMessageToServerAwaited(cmd, roomName, dataObj, success, failure);
		}
	}
}
