/*
 * Runs one automated player in a room. It fills its display values from a BotData record, has
 * BotLogin sign in and join the room, then tracks balances, stage and betting state from server
 * messages. OnEnable subscribes to ServerConnection.ServerMessageReceived and starts the Bet_c
 * coroutine, and OnDisable unsubscribes. Messages are routed by command name to handlers that
 * write the shared fields: RoomInfo builds the bet pool and limits, BettingAllowed flips the flag,
 * and PlayerBets refreshes placedBets. Bet_c reads those fields every few seconds to send one
 * random PlaceBet. Start needs PopulateData to have set the name, password and room first.
 */
using Sfs2X.Entities.Data;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace QuavoRix
{
	public class Bot : UICollectionItemViewBase
	{
		public ServerConnection serverConnection;
		public BotLogin login;

		public uString username;
		/// <summary>
		/// Kept out of the shown values; PopulateData sets it and Start passes it to
		/// BotLogin.SetBotData.
		/// </summary>
		private string password;

		public uNumber cash;
		public uNumber chips;

		public uString roomDisplayName;
		public uString roomName;
		private string roomPassword;
		public uString stageId;
		public uBool isCashGame;

		public uString msg;

		/// <summary>
		/// Starts false, so Bet_c sends nothing until a RoomInfo or BettingAllowed message sets it.
		/// </summary>
		private bool bettingAllowed;
		private double unitBetAmt;
		private int maxUnitMultiplier;
		/// <summary>
		/// Per-type ceiling for a single random bet, set in OnRoomInfo as unitBetAmt times
		/// maxUnitMultiplier.
		/// </summary>
		private double maxBetAmt;

		/// <summary>
		/// Keyed by the bet-type string that QuavoRixStatics.BetTypeToString builds. Holds this
		/// bot's total on each type as last reported by PlayerBets. Bet_c subtracts it from
		/// maxBetAmt to narrow the next amount for a repeated type.
		/// </summary>
		public Dictionary<string, double> placedBets = new Dictionary<string, double>();
		/// <summary>
		/// Pool of offered bets appended by OnRoomInfo in its fixed order. Bet_c picks one entry by
		/// random index and skips betting while the pool is empty.
		/// </summary>
		private List<BetListItemData> bets = new List<BetListItemData>();

		protected override void PopulateData()
		{
			// The cast assumes every item given to this view carries BotData, as BotsCollection
			// adds.
			BotData d = (BotData)data;
			username.Value = d.username;
			password = d.password;
			roomDisplayName.Value = d.roomDisplayName;
			roomName.Value = d.roomName;
			roomPassword = d.roomPassword;
			// Only a first guess from the lobby's money type; OnRoomInfo overwrites it with the
			// room's own value.
			isCashGame.Value = GameStatics.MoneyType.IsCashType(d.roomMoneyType);
		}

		/// <summary>
		/// Declared with new, so it hides rather than overrides the base method, and calls the base
		/// first so that setup still runs. The balances, stage and status are reset on every
		/// enable, and fresh values arrive from later server messages.
		/// </summary>
		new void OnEnable() {
			base.OnEnable();
			serverConnection.ServerMessageReceived += OnServerMessageReceived;

			msg.Value = "Connecting...";

			cash.Value = 0;
			chips.Value = 0;
			stageId.Value = string.Empty;
			// Unity finds the coroutine by its method name here, so renaming Bet_c without
			// changing this string stops it from starting.
			StartCoroutine("Bet_c");
		}

		void OnDisable() {
			// A destroyed Unity object tests false, so teardown in either order does not throw
			// here.
			if (serverConnection) {
				serverConnection.ServerMessageReceived -= OnServerMessageReceived;
			}
		}

		void Start() {
			// Start runs once, after the first OnEnable, so the message handler is already
			// subscribed when login begins.
			login.SetBotData(username.Value, password, roomName.Value, OnConnect, roomPassword);
		}

		/// <summary>
		/// BotLogin calls this once per login attempt; s tells success, and on failure m carries
		/// the reason shown in red.
		/// </summary>
		private void OnConnect(bool s, string m) {
			if (s) {
				msg.Value = "Room Joined!".WithColorTag(Color.green);
			} else {
				msg.Value = string.Format("Failed to connect: {0}!", m).WithColorTag(Color.red);
			}
		}

		private void OnServerMessageReceived(string cmd, string room, SFSObject dataObject) {
			// Commands with no case fall through and change nothing.
			switch (cmd) {
				case "BalanceUpdate":
					OnBalanceUpdate(dataObject);
					break;
				case "UserProfileInfo":
					SFSHandlers.UserProfileInfoExtData data = new SFSHandlers.UserProfileInfoExtData(dataObject);
					// Unlike BalanceUpdate, this overwrites both balances instead of adding to
					// them.
					cash.Value = data.realMoney;
					chips.Value = data.gameMoney;
					break;
				case "RoomJoinFailure":
					OnRoomJoinFailure(new RoomJoinFailureExtData((dataObject)));
					break;
				case "RoomInfo":
					OnRoomInfo(new RoomInfoExtData(dataObject));
					break;
				case "NewGameStart":
					OnNewGameStart(new NewGameStartExtData(dataObject));
					break;
				case "BettingAllowed":
					OnBettingAllowed(new BettingAllowedExtData(dataObject));
					break;
				case "PlayerBets":
					OnPlayerBets(new PlayerBetsExtData(dataObject));
					break;
			}
		}

		public void OnBalanceUpdate(SFSObject dataObject) {
			SFSHandlers.BalanceUpdateData data = new SFSHandlers.BalanceUpdateData(dataObject);
			switch (data.updateMoneyType) {
				case "real_money":
					// The amount is multiplied by updateType, so its sign decides the direction.
					// For example, updateAmt 50 with updateType -1 takes 50 off cash. Money types
					// other than the two named are ignored.
					cash.Value += data.updateAmt * data.updateType;
					break;
				case "virtual_money":
					chips.Value += data.updateAmt * data.updateType;
					break;
			}
		}

		private void OnRoomJoinFailure(RoomJoinFailureExtData d) {
			msg.Value = string.Format("RoomJoinFailure: {0}!", d.message).WithColorTag(Color.red);
		}

		/// <summary>
		/// A zero rate means that bet is not offered in this room, so it never enters the random
		/// pool. Odd/even and low/high each share one rate for both sides, so each of those pairs
		/// tests the same field. Quavorix bets cover only odd/even, low/high and ranges A to D.
		/// </summary>
		private void OnRoomInfo(RoomInfoExtData data) {
			if (data.eoRate != 0) {
				// Each add sits behind a nonzero-rate test, so isBlocked is always false for
				// entries added here.
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Odd,
					betType2 = BetType.None,
					payoutMultiplier = data.eoRate,
					isBlocked = (data.eoRate == 0),
				});
			}

			if (data.eoRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Even,
					betType2 = BetType.None,
					payoutMultiplier = data.eoRate,
					isBlocked = (data.eoRate == 0),
				});
			}

			if (data.hlRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Low,
					betType2 = BetType.None,
					payoutMultiplier = data.hlRate,
					isBlocked = (data.hlRate == 0),
				});
			}

			if (data.hlRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.High,
					betType2 = BetType.None,
					payoutMultiplier = data.hlRate,
					isBlocked = (data.hlRate == 0),
				});
			}

			// Two-part bets pair a parity with a low or high side, and each pairing has its own
			// rate.
			if (data.oloRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Odd,
					betType2 = BetType.Low,
					payoutMultiplier = data.oloRate,
					isBlocked = (data.oloRate == 0),
				});
			}

			if (data.ohRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Odd,
					betType2 = BetType.High,
					payoutMultiplier = data.ohRate,
					isBlocked = (data.ohRate == 0),
				});
			}

			if (data.eloRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Even,
					betType2 = BetType.Low,
					payoutMultiplier = data.eloRate,
					isBlocked = (data.eloRate == 0),
				});
			}

			if (data.ehRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Even,
					betType2 = BetType.High,
					payoutMultiplier = data.ehRate,
					isBlocked = (data.ehRate == 0),
				});
			}

			if (data.aRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.RangeA,
					betType2 = BetType.None,
					payoutMultiplier = data.aRate,
					isBlocked = (data.aRate == 0),
				});
			}

			if (data.bRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.RangeB,
					betType2 = BetType.None,
					payoutMultiplier = data.bRate,
					isBlocked = (data.bRate == 0),
				});
			}

			if (data.cRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.RangeC,
					betType2 = BetType.None,
					payoutMultiplier = data.cRate,
					isBlocked = (data.cRate == 0),
				});
			}

			if (data.dRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.RangeD,
					betType2 = BetType.None,
					payoutMultiplier = data.dRate,
					isBlocked = (data.dRate == 0),
				});
			}

			if (data.eRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.RangeE,
					betType2 = BetType.None,
					payoutMultiplier = data.eRate,
					isBlocked = (data.eRate == 0),
				});
			}

			if (data.fRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.RangeF,
					betType2 = BetType.None,
					payoutMultiplier = data.fRate,
					isBlocked = (data.fRate == 0),
				});
			}

			// Large, medium and small single bets follow, then the six parity pairings with them,
			// under the same nonzero-rate rule.
			if (data.lRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Large,
					betType2 = BetType.None,
					payoutMultiplier = data.lRate,
					isBlocked = (data.lRate == 0),
				});
			}
			
			if (data.mRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Medium,
					betType2 = BetType.None,
					payoutMultiplier = data.mRate,
					isBlocked = (data.mRate == 0),
				});
			}
			
			if (data.sRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Small,
					betType2 = BetType.None,
					payoutMultiplier = data.sRate,
					isBlocked = (data.sRate == 0),
				});
			}

			if (data.olaRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Odd,
					betType2 = BetType.Large,
					payoutMultiplier = data.olaRate,
					isBlocked = (data.olaRate == 0),
				});
			}

			if (data.omRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Odd,
					betType2 = BetType.Medium,
					payoutMultiplier = data.omRate,
					isBlocked = (data.omRate == 0),
				});
			}

			if (data.osRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Odd,
					betType2 = BetType.Small,
					payoutMultiplier = data.osRate,
					isBlocked = (data.osRate == 0),
				});
			}

			if (data.elaRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Even,
					betType2 = BetType.Large,
					payoutMultiplier = data.elaRate,
					isBlocked = (data.elaRate == 0),
				});
			}

			if (data.emRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Even,
					betType2 = BetType.Medium,
					payoutMultiplier = data.emRate,
					isBlocked = (data.emRate == 0),
				});
			}

			if (data.esRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Normal,
					betType1 = BetType.Even,
					betType2 = BetType.Small,
					payoutMultiplier = data.esRate,
					isBlocked = (data.esRate == 0),
				});
			}

			// Power-ball entries use separate rates and add only single bets, with no two-part
			// pairings.
			if (data.eoPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.Odd,
					betType2 = BetType.None,
					payoutMultiplier = data.eoPowRate,
					isBlocked = (data.eoPowRate == 0),
				});
			}

			if (data.eoPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.Even,
					betType2 = BetType.None,
					payoutMultiplier = data.eoPowRate,
					isBlocked = (data.eoPowRate == 0),
				});
			}

			if (data.hlPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.Low,
					betType2 = BetType.None,
					payoutMultiplier = data.hlPowRate,
					isBlocked = (data.hlPowRate == 0),
				});
			}

			if (data.hlPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.High,
					betType2 = BetType.None,
					payoutMultiplier = data.hlPowRate,
					isBlocked = (data.hlPowRate == 0),
				});
			}

			if (data.aPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.RangeA,
					betType2 = BetType.None,
					payoutMultiplier = data.aPowRate,
					isBlocked = (data.aPowRate == 0),
				});
			}

			if (data.bPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.RangeB,
					betType2 = BetType.None,
					payoutMultiplier = data.bPowRate,
					isBlocked = (data.bPowRate == 0),
				});
			}

			if (data.cPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.RangeC,
					betType2 = BetType.None,
					payoutMultiplier = data.cPowRate,
					isBlocked = (data.cPowRate == 0),
				});
			}

			if (data.dPowRate != 0) {
				bets.Add(new BetListItemData() {
					betBall = BallType.Power,
					betType1 = BetType.RangeD,
					betType2 = BetType.None,
					payoutMultiplier = data.dPowRate,
					isBlocked = (data.dPowRate == 0),
				});
			}

			// The shown stage combines stageNo and linkStageNo through
			// QuavoRixStatics.GetDisplayStageID.
			stageId.Value = QuavoRixStatics.GetDisplayStageID(data.stageNo, data.linkStageNo).ToString();
			isCashGame.Value = GameStatics.MoneyType.IsCashType(data.moneyType);
			unitBetAmt = data.unitBetAmt;
			maxUnitMultiplier = data.maxUnitBetMul;
			// For example, unitBetAmt 100 and maxUnitBetMul 50 give a per-type ceiling of 5000.
			maxBetAmt = data.unitBetAmt * data.maxUnitBetMul;
			// Sets the starting betting state; later BettingAllowed messages change it.
			bettingAllowed = data.betAllowed;
		}

		private void OnNewGameStart(NewGameStartExtData data) {
			// A new game changes only the shown stage; the bet pool and limits stay as RoomInfo
			// left them.
			stageId.Value = QuavoRixStatics.GetDisplayStageID(data.stageNo, data.linkStageNo).ToString();
		}

		private void OnBettingAllowed(BettingAllowedExtData data) {
			bettingAllowed = data.betAllowed;
		}

		private void OnPlayerBets(PlayerBetsExtData data) {
			// The arrays are indexed in parallel by user, and only the first entry whose name
			// equals this bot's is read.
			for (int userIndex = 0; userIndex < data.userName.Length; userIndex++)
			{
				if (data.userName[userIndex].Equals(username.Value))
				{
					// Types and amounts are comma-separated lists that pair up by position.
					string[] playerBetTypes = data.userBetType[userIndex].SplitToStringArray(',');
					double[] playerBetAmts = data.userBetAmt[userIndex].SplitToDoubleArray(-1, ',');

					// placedBets is cleared only once this bot's own entry is found, so reports
					// without it leave the totals untouched.
					placedBets.Clear();
					// Repeated types are summed. For example, types "A,B,A" with amounts
					// "10,20,30" give A=40 and B=20, and the status shows count 3 and sum 60.
					for (int i = 0; i < playerBetTypes.Length; i++) {
						if (placedBets.ContainsKey(playerBetTypes[i])) {
							placedBets[playerBetTypes[i]] += playerBetAmts[i];
						} else {
							placedBets.Add(playerBetTypes[i], playerBetAmts[i]);
						}
					}
					
					msg.Value = "Bets saved:: Count: " + playerBetTypes.Length + "  Amt: " + playerBetAmts.GetSum();
					break;
				}
			}
		}

		private IEnumerator Bet_c() {
			// Loops until Unity stops the coroutine, checking once per wait.
			while (true) {
				if (bettingAllowed && bets.Count > 0) {
					// Fresh single-item lists are built each round, so each PlaceBet carries
					// exactly one bet.
					List<string> betTypes = new List<string>();
					List<double> betAmts = new List<double>();

					// Toss a random bet
					BetListItemData randomBetData = bets[Rand.GetInt(bets.Count)];
					// A single bet passes BetType.None as its second part, so the string encodes
					// the ball plus one or two types.
					string betTypeStr = QuavoRixStatics.BetTypeToString(
						randomBetData.betBall,
						new BetType[] {
							randomBetData.betType1,
							randomBetData.betType2
						}
					);

					// The starting amount is a random value from Rand.GetDouble bounded by
					// maxBetAmt, floored to a whole number.
					double rndBetAmt = System.Math.Floor(Rand.GetDouble(maxBetAmt));
					if (placedBets.ContainsKey(betTypeStr)) {
						// For a type already reported by PlayerBets, the bound shrinks by that
						// total. Bets sent since the last PlayerBets report are not counted.
						rndBetAmt = System.Math.Floor(Rand.GetDouble(maxBetAmt - placedBets[betTypeStr]));
					}

					// Rounds down to a whole number of units. For example, 437 with unitBetAmt 100
					// loses 37 and becomes 400.
					rndBetAmt -= rndBetAmt % unitBetAmt;

					// An amount that rounds to zero sends nothing this round.
					if (rndBetAmt > 0) {
						betTypes.Add(betTypeStr);
						betAmts.Add(rndBetAmt);

						serverConnection.SendMessageToServer(
							"PlaceBet",
							roomName.Value,
							PlaceBetExtData.GetOutObj(betTypes, null, betAmts)
						);

						// The status reflects what was sent, not a server confirmation; placedBets
						// changes only when PlayerBets arrives.
						msg.Value = string.Format("Bet placed: {0} {1}", betTypeStr, rndBetAmt);
					}
				}

				// The pause between rounds is a random number of seconds from Rand.GetFloat(5,
				// 10).
				yield return new WaitForSeconds(Rand.GetFloat(5, 10));
			}
		}
	}
}
