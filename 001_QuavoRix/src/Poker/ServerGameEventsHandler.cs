/*
 * Turns server messages for one poker table into updates of shared singleton data holders (Table,
 * SeatsData, PlayersBetData, PotsData, the Texas, Badugi and Seven Stud card stores, WinnersData,
 * ShowMuckData and others). These holders expose Value fields and Fire methods that other code
 * reads. OnEnable subscribes to ServerConnection.ServerMessageReceived, and each message is first
 * filtered by room name, then dispatched by command string through a general switch and then a
 * switch chosen by the table's game type. Info, GameAndPlayersInfo and GameRestarted reset the
 * per-hand state. Blind, ante, forced-bet and bet messages add to bets and pots, and PlayerCards
 * and Winner drive the end of a hand. Two pieces of state survive between messages: the previous
 * active-player list, used to detect joins and leaves, and the sit-out-next-hand flag, which the
 * server sets after a leave or cancel request and which GameRestarted acts on.
 */
namespace Poker
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using Sfs2X.Entities.Data;
	using UnityEngine;

	/// <summary>
	/// A MonoBehaviour whose handlers run only while it is enabled. serverConnection must be
	/// assigned before the component is enabled, because OnEnable subscribes through it.
	/// </summary>
	public class ServerGameEventsHandler : MonoBehaviour
	{
		/// <summary>
		/// Source of all incoming table messages. OnEnable and OnDisable add and remove the same
		/// handler on it, so it should not be swapped while the component is enabled.
		/// </summary>
		public ServerConnection serverConnection;

		/// <summary>
		/// Usernames whose playersType flag was true in the last PlayersInfo data. It starts empty,
		/// so the first PlayersInfo reports every active player as having joined.
		/// </summary>
		private List<string>	lastGamePlayers	= new List<string>();
		/// <summary>
		/// Holds the server's leavingStatus answer to the last SitOutNextHand request.
		/// HandleGameRestarted reads it to decide whether to confirm leaving the table.
		/// </summary>
		private bool			optedForSitOutNext;

		/// <summary>
		/// Subscribes to the connection and to the static leave and cancel button events. OnDisable
		/// removes exactly the same delegates, so a disabled or destroyed handler is not left
		/// attached to the static events.
		/// </summary>
		private void OnEnable()
		{
			this.serverConnection.ServerMessageReceived += this.ServerConnection_ServerMessageReceived;
			LeaveButton.LeaveClick += this.OnLeaveButtonClick;
			CancelLeaveButton.CancelLeaveClick += this.OnLeaveCancelButtonClick;
		}


		private void OnDisable()
		{
			this.serverConnection.ServerMessageReceived -= this.ServerConnection_ServerMessageReceived;
			LeaveButton.LeaveClick -= this.OnLeaveButtonClick;
			CancelLeaveButton.CancelLeaveClick -= this.OnLeaveCancelButtonClick;
		}


		/// <summary>
		/// Both switches run for every message, so a command is handled at most once, by whichever
		/// switch lists it; unknown commands do nothing. Game-specific commands act only when the
		/// table's game type matches, so Place3Cards arriving at a Badugi table is ignored.
		/// </summary>
		private void ServerConnection_ServerMessageReceived(string cmd, string room, SFSObject _dataObject)
		{
			// Messages addressed to any room other than the current table's roomName are dropped
			// before dispatch.
			if (!Table.instance.roomName.Equals(room))
				return;

			switch (cmd)
			{
				case "Info":
					this.HandleInfo(_dataObject);
					break;

				case "GameAndPlayersInfo":
					this.HandleGameAndPlayersInfo(_dataObject);
					break;

				case "PlayersInfo":
					this.HandlePlayersInfo(_dataObject);
					break;

				case "InfoUpdate":
					this.HandleInfoUpdate(_dataObject);
					break;

				case "RoomInfo":
					this.HandleRoomInfo(_dataObject);
					break;

				case "WaitStatus":
					this.HandleWaitStatus(_dataObject);
					break;

				case "DealerInfo":
					this.HandleDealerInfo(_dataObject);
					break;

				case "PlayerCombination":
					{
						this.HandlePlayerCombination(_dataObject);
					}
					break;

				case "BlindInfo":
					this.HandleBlindInfo(_dataObject);
					break;

				case "AnteInfo":
					this.HandleAnteDeducted(_dataObject);
					break;

				case "ForcedBet":
					this.HandleForcedBet(_dataObject);
					break;

				case "UpdateAmountOfUser":
					this.HandleUpdateAmountOfUser(_dataObject);
					break;

				case "TurnStatus":
					this.HandleTurnStatus(_dataObject);
					break;

				case "KoreanTurnStatus":
					this.HandleKoreanTurnStatus(_dataObject);
					break;

				case "BettingRoundOver":
					this.HandleBettingRoundOver(_dataObject);
					break;

				case "PlayerCards":
					{
						this.HandlePlayerCards(_dataObject);
					}
					break;

				case "PlayerBet":
					this.HandlePlayerBet(_dataObject);
					break;

				case "Winner":
					this.HandleWinner(_dataObject);
					break;

				case "GameRestarted":
					this.HandleGameRestarted(_dataObject);
					break;

				case "JackpotUpdate":
					this.HandleJackpotUpdateData(_dataObject);
					break;

				case "JackpotHit":
					this.HandleJackpotHitData(_dataObject);
					break;

				case "EmojiChat":
					this.HandleEmojiChatData(_dataObject);
					break;

				case "SittingOutPlayers":
					this.HandleSitOutPlayersData(_dataObject);
					break;

				case "ShowOrMuck":
					this.HandleShowMuckData(_dataObject);
					break;

				case "SkipBettingRounds":
					this.HandleSkipBettingRounds(_dataObject);
					break;

				case "ShowMuckBlock":
					this.HandleShowMuckBlock(_dataObject);
					break;
			}

			// gameType is set by HandleInfo, so game-specific commands are routed correctly only
			// after an Info message has been processed.
			switch (Table.instance.gameType.Value)
			{
				case GameStatics.GameType.Texas:
					switch (cmd)
					{
						case "Place3Cards":
							this.HandlePlace3Cards(_dataObject);
							break;

						case "Place4Cards":
							this.HandlePlace4Cards(_dataObject);
							break;

						case "Place5Cards":
							this.HandlePlace5Cards(_dataObject);
							break;
					}
					break;

				case GameStatics.GameType.Badugi:
					switch (cmd)
					{
						case "DiscardTurnStatus":
							this.HandleBadugiDiscardTurnStatus(_dataObject);
							break;

						case "BadugiDiscardedCards":
							this.HandleBadugiDiscardedCards(_dataObject);
							break;

						case "DiscardingRoundOver":
							this.HandleBadugiDiscardingRoundOver(_dataObject);
							break;
					}
					break;

				case GameStatics.GameType.SevenStud:
					switch (cmd)
					{
						case "StartCardSelectionTimer":
							this.HandleStartCardSelectionTimer(_dataObject);
							break;

						case "StopCardSelectionTimer":
							this.HandleStopCardSelectionTimer(_dataObject);
							break;
					}
					break;
			}
		}


		#region Event Handlers
		/// <summary>
		/// Compares the server's count of games played with the local stage number. Example:
		/// stageNumber 3 and totalGamePlayed 4 fires a stage start with 4; equal or smaller counts
		/// only mark the game as not running.
		/// </summary>
		private void HandleRoomInfo(SFSObject dataObject)
		{
			var roomInfoData = new SFSHandlers.RoomInfoData(dataObject);

			if (Table.instance.stageNumber.Value < roomInfoData.totalGamePlayed)
			{
				Table.instance.FireStageStrarted(roomInfoData.totalGamePlayed);
			}
			else
			{
				Table.instance.isGameRunning.Value = false;
			}
		}


		/// <summary>
		/// Applies a full table snapshot. It writes table settings, rebuilds seats through
		/// HandlePlayersInfo, resets all per-hand stores, then restores folds, dealer and card
		/// state from the snapshot for the active game type.
		/// </summary>
		private void HandleInfo(SFSObject dataObject)
		{
			var infoData = new SFSHandlers.InfoData(dataObject);
			var dataItems = new List<UICollectionItemDataBase>();

			// gameType is written here, before any game-type checks below, so the branches further
			// down use the new table's type rather than a previous one.
			Table.instance.tableName.Value = infoData.tableDisplayName;
			Table.instance.gameType.Value = GameStatics.GetGameType(infoData.gameType);
			Table.instance.owner.Value = infoData.gameTableOwner;
			Table.instance.bettingRule.Value = infoData.bettingRule;
			// bettingLimit holds the localized text of the limit type, whereas
			// TableDetailsGlobal.limit below gets a fixed key derived from the same raw string.
			Table.instance.bettingLimit.Value = Localization.GetString(infoData.gameLimitType);
			Table.instance.minBuyIn.Value = infoData.minBuyIn;
			Table.instance.smallBlindAmt.Value = infoData.smallBlind;
			Table.instance.bigBlindAmt.Value = infoData.bigBlind;

			// TableDetailsGlobal may not exist; when it is null, only Table is updated and the
			// per-table detail values are left untouched.
			if (TableDetailsGlobal.instance != null)
			{
				TableDetailsGlobal.instance.smallBlind.Value = infoData.smallBlind;
				TableDetailsGlobal.instance.bigBlind.Value = infoData.bigBlind;
				TableDetailsGlobal.instance.ante.Value = infoData.anteAmount;
				// The four-card Seven Stud variant is recognised only when initialCardCount is
				// exactly 4.
				TableDetailsGlobal.instance.isSevenStudFourCardTable.Value = infoData.initialCardCount == 4;
				TableDetailsGlobal.instance.maxPlayers.Value = infoData.maxPlayers;
				TableDetailsGlobal.instance.speed.Value = infoData.gameSpeed.ToLower();

				// Classifies the limit type by case-insensitive substring, testing "pot" first,
				// then "fix". Example: "PotLimit" gives pot_limit, "FixedLimit" gives fix_limit,
				// and anything matching neither, such as "NoLimit", gives no_limit.
				if (infoData.gameLimitType.ToLower().Contains("pot"))
				{
					TableDetailsGlobal.instance.limit.Value = "pot_limit";
				}
				else if (infoData.gameLimitType.ToLower().Contains("fix"))
				{
					TableDetailsGlobal.instance.limit.Value = "fix_limit";
				}
				else
				{
					TableDetailsGlobal.instance.limit.Value = "no_limit";
				}
			}

			// Reuses the same payload for seats, so Info data must carry the players fields. This
			// must run before the Badugi loop below, which reads usernames from SeatsData by
			// index.
			this.HandlePlayersInfo(dataObject);

			// Sizes the per-player card arrays and drives the Badugi loop, one slot per seat entry
			// including empty seats.
			var playersCount = infoData.playersName.Length;

			// Dealer
			DealerData.instance.currentDealerUsername.Value = string.Empty;

			// Seven Stud keeps the dealer field as bossPlayer and leaves the dealer username
			// empty; other games store it as the dealer.
			if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
			{
				SevenStudCardsData.instance.bossPlayer.Value = infoData.dealer;
			}
			else
			{
				DealerData.instance.currentDealerUsername.Value = infoData.dealer;
			}

			// Player bets
			PlayersBetData.instance.ClearList();

			// Bankrupt players
			BankruptPlayersData.instance.ClearList();

			// Turn
			if (KoreanTurnData.instance != null)
			{
				// A turn length of 10 is used until a TurnStatus message supplies the server's
				// bettingTimer.
				KoreanTurnData.instance.turnDuration.Value = 10;
			}

			// Turn
			if (TurnData.instance != null)
			{
				// Same default of 10 for the standard turn data, replaced by TurnStatus.
				TurnData.instance.turnDuration.Value = 10;
			}

			// Pots
			PotsData.instance.UpdatePots(null);
			// UpdatePots(null) together with a zero total empties the pot display before any new
			// bets arrive.
			PotsData.instance.totalPotAmount.Value = 0;

			// Bankrupt players
			BankruptPlayersData.instance.ClearList();

			// Folded players
			FoldedPlayersData.instance.ClearList();

			// One list instance is reused for folded players and then for card data, so it is
			// cleared before each use.
			dataItems.Clear();

			// Restores folds from the snapshot so a client joining mid-hand sees who has already
			// folded.
			for (int i = 0; i < infoData.foldedPlayers.Length; i++)
			{
				dataItems.Add(new FoldedPlayerData()
				{
					username = infoData.foldedPlayers[i]
				});
			}

			// Publishes the folded list in a single update after building it.
			FoldedPlayersData.instance.UpdateList(dataItems);

			// Show Muck
			ShowMuckData.instance.canShowOrMuck.Value = false;
			// Show/muck is disabled and its per-player showing flags are dropped until a fold or
			// winner message enables them again.
			ShowMuckData.instance.ClearList();

			// Winners
			WinnersData.instance.ClearList();

			// Kick Out Players
			KickedOutPlayersData.instance.ClearList();

			// Only the current game type's card store is rebuilt; the other two keep whatever they
			// held.
			if (Table.instance.gameType.Value == GameStatics.GameType.Texas)
			{
				// Community Cards
				for (int i = 0; i < TexasCardsData.instance.communityCards.Length; i++)
				{
					// Slots present in the snapshot take the server card, and missing slots get
					// -2. Example: a snapshot holding three cards fills slots 0–2 and sets slots 3
					// and 4 to -2.
					if (infoData.communityCards.HasItem(i))
					{
						TexasCardsData.instance.communityCards[i].Value = infoData.communityCards[i];
					}
					else
					{
						TexasCardsData.instance.communityCards[i].Value = -2;
					}
				}

				// Player Cards
				TexasPlayerCardsData[] cardDatas = new TexasPlayerCardsData[playersCount];

				// Texas card data is added only for seats that have a name and a true playersType,
				// so empty or inactive seats get no entry.
				dataItems.Clear();
				for (int i = 0; i < infoData.playersName.Length; i++)
				{
					// playersType is read with the same index as playersName, so it must be at
					// least as long.
					if (string.IsNullOrEmpty(infoData.playersName[i]) || !infoData.playersType[i])
						continue;

					cardDatas[i] = new TexasPlayerCardsData();
					cardDatas[i].username = infoData.playersName[i];
					// Each Texas player gets two hole cards.
					cardDatas[i].cards = new int[2];

					for (int j = 0; j < cardDatas[i].cards.Length; j++)
					{
						// Cards are written as -1 (dealt but face unknown) when the snapshot says
						// cards were distributed, otherwise -2 (not dealt).
						cardDatas[i].cards[j] = infoData.cardsDistributed ? -1 : -2;
					}

					dataItems.Add(cardDatas[i]);
				}

				// The animation duration and the distributed flag are set before UpdateList, so
				// the list update sees the new values.
				TexasCardsData.instance.distributeAnimationDuration = infoData.cardDistributionTime;
				TexasCardsData.instance.cardsDistributed.Value = infoData.cardsDistributed;
				TexasCardsData.instance.UpdateList(dataItems);
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.Badugi)
			{
				// The Badugi round is cast directly from the server's discarding round number. The
				// discarding flag stays false until a DiscardTurnStatus message sets it.
				BadugiRoundData.instance.currentRound.value = (BadugiRound)infoData.discardingRoundNo;
				BadugiRoundData.instance.isDiscardingRound.Value = false;

				// Player Cards
				BadugiPlayerCardsData[] cardDatas = new BadugiPlayerCardsData[playersCount];

				dataItems.Clear();
				// Unlike Texas, one Badugi entry is created per seat, including empty ones, with
				// the username read from SeatsData at the same index.
				for (int i = 0; i < playersCount; i++)
				{
					cardDatas[i] = new BadugiPlayerCardsData();
					cardDatas[i].username = SeatsData.instance.GetUserData(i).username;
					cardDatas[i].lastCards = cardDatas[i].cards;
					// Each Badugi player gets four cards, using the same -1 or -2 rule as Texas.
					cardDatas[i].cards = new int[4];

					for (int j = 0; j < cardDatas[i].cards.Length; j++)
					{
						cardDatas[i].cards[j] = infoData.cardsDistributed ? -1 : -2;
					}

					// Three discard counters, one per discarding round, start at -1.
					// HandleBadugiDiscardedCards later writes the number of cards replaced in each
					// round.
					cardDatas[i].discards = new int[3];
					for (int j = 0; j < cardDatas[i].discards.Length; j++)
					{
						cardDatas[i].discards[j] = -1;
					}

					dataItems.Add(cardDatas[i]);
				}

				BadugiCardsData.instance.distributeAnimationDuration = infoData.cardDistributionTime;
				BadugiCardsData.instance.cardsDistributed.Value = infoData.cardsDistributed;
				// Resets the discard timer to 10 and clears the discarding player until a
				// DiscardTurnStatus arrives.
				BadugiCardsData.instance.discardingTurnDuration.Value = 10;
				BadugiCardsData.instance.discardingTurnPlayer.Value = string.Empty;
				BadugiCardsData.instance.UpdateList(dataItems);
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
			{
				// For Seven Stud, only flags and timing are restored here; the per-player card
				// list is left as is.
				SevenStudCardsData.instance.distributeAnimationDuration = infoData.cardDistributionTime;
				SevenStudCardsData.instance.cardsDistributed.Value = infoData.cardsDistributed;
				// Card-selection rounds are marked Finished, so none appears active right after a
				// snapshot.
				SevenStudCardsData.instance.isFourCardGame.Value = infoData.initialCardCount == 4;
				SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Finished;
				SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Finished;
			}
		}


		/// <summary>
		/// Resets per-hand state without reading the payload. It does not touch table settings or
		/// seats, and empties the active game's card store rather than rebuilding it from data.
		/// </summary>
		private void HandleGameAndPlayersInfo(SFSObject dataObject)
		{
			// Dealer
			DealerData.instance.currentDealerUsername.Value = string.Empty;

			// Player bets
			PlayersBetData.instance.ClearList();

			// Bankrupt players
			BankruptPlayersData.instance.ClearList();

			// Pots
			PotsData.instance.UpdatePots(null);
			PotsData.instance.totalPotAmount.Value = 0;

			// Bankrupt players
			BankruptPlayersData.instance.ClearList();

			// Folded players
			FoldedPlayersData.instance.ClearList();

			// Show Muck
			ShowMuckData.instance.canShowOrMuck.Value = false;
			ShowMuckData.instance.ClearList();

			// Winners
			WinnersData.instance.ClearList();

			// Kick Out Players
			KickedOutPlayersData.instance.ClearList();

			// Clears only the current game type's cards; distributed flags go false so nothing is
			// shown until new cards arrive.
			if (Table.instance.gameType.Value == GameStatics.GameType.Texas)
			{
				// Player Cards
				TexasCardsData.instance.cardsDistributed.Value = false;
				TexasCardsData.instance.ClearList();
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.Badugi)
			{
				// Round
				BadugiRoundData.instance.currentRound.value = BadugiRound.Unknown;

				// Player Cards
				BadugiCardsData.instance.cardsDistributed.Value = false;
				BadugiCardsData.instance.discardingTurnPlayer.Value = string.Empty;
				BadugiCardsData.instance.ClearList();
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
			{
				// Player Cards
				SevenStudCardsData.instance.cardsDistributed.Value = false;
				// Seven Stud selection rounds become Stopped here, whereas HandleInfo sets them to
				// Finished.
				SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Stopped;
				SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Stopped;
				SevenStudCardsData.instance.ClearList();
			}
		}


		/// <summary>
		/// Writes the new distribution animation time to all three card stores, regardless of the
		/// table's game type.
		/// </summary>
		private void HandleInfoUpdate(SFSObject dataObject)
		{
			var infoData = new SFSHandlers.InfoUpdateData(dataObject);

			TexasCardsData.instance.distributeAnimationDuration = infoData.cardDistributionTime;
			BadugiCardsData.instance.distributeAnimationDuration = infoData.cardDistributionTime;
			SevenStudCardsData.instance.distributeAnimationDuration = infoData.cardDistributionTime;
		}


		/// <summary>
		/// Rebuilds the seat list from the payload, fires kick events after a restart, and compares
		/// active players with the previous call to report who left or joined.
		/// </summary>
		private void HandlePlayersInfo(SFSObject dataObject)
		{
			var playersData = new SFSHandlers.PlayersInfoData(dataObject);
			var seatsDataItems = new List<UICollectionItemDataBase>();

			string username = UserStatics.username;

			UserStatics.username = username;

			// Seats
			seatsDataItems.Clear();
			// One SeatData per playersName entry, empty seats included. playersType, playersAvatar
			// and playersAmount are read at the same index, so they must be at least as long as
			// playersName.
			for (int i = 0; i < playersData.playersName.Length; i++)
			{
				var playerData = new SeatData();

				playerData.username = playersData.playersName[i];
				playerData.isPlayer = playersData.playersType[i];
				playerData.avatar = playersData.playersAvatar[i];
				playerData.balance = playersData.playersAmount[i];

				seatsDataItems.Add(playerData);
			}

			// Replaces the whole seat list in one update.
			SeatsData.instance.UpdateList(seatsDataItems);

			// Kicked Out Players
			if (playersData.status && playersData.gameRestarted)
			{
				for (int i = 0; i < playersData.kickedOutPlayers.Length; i++)
				{
					KickedOutPlayersData.instance.FirePlayerKicked(playersData.kickedOutPlayers[i]);
				}
			}

			// Player Left/Joined
			List<string> playersInGame = new List<string>();
			List<string> playersJoinedGame = new List<string>();
			List<string> playersLeftGame = new List<string>();

			// Only entries with playersType true count as in the game.
			for (int i = 0; i < playersData.playersName.Length; i++)
			{
				if (!playersData.playersType[i])
					continue;

				playersInGame.Add(playersData.playersName[i]);
			}

			// Left players are previous names missing now, and joined players are current names
			// missing before. Example: previous [A, B] and current [B, C] give left [A] and joined
			// [C]. Each event fires only when its list is non-empty, and the left event fires
			// first.
			for (int i = 0; i < this.lastGamePlayers.Count; i++)
			{
				if (playersInGame.Contains(this.lastGamePlayers[i]))
					continue;

				playersLeftGame.Add(this.lastGamePlayers[i]);
			}

			if (playersLeftGame.Count > 0)
				SeatsData.instance.FirePlayersLeftGame(playersLeftGame);

			for (int i = 0; i < playersInGame.Count; i++)
			{
				if (this.lastGamePlayers.Contains(playersInGame[i]))
					continue;

				playersJoinedGame.Add(playersInGame[i]);
			}

			if (playersJoinedGame.Count > 0)
				SeatsData.instance.FirePlayersJoinedGame(playersJoinedGame);

			// Stores the current active players as the baseline for the next comparison.
			this.lastGamePlayers = playersInGame;
		}


		private void HandleWaitStatus(SFSObject dataObject)
		{
		}


		/// <summary>
		/// Applies the same dealer rule as HandleInfo: Seven Stud stores the name as bossPlayer,
		/// other games as the dealer.
		/// </summary>
		private void HandleDealerInfo(SFSObject dataObject)
		{
			// Dealer
			var dealerInfoData = new SFSHandlers.DealerInfoData(dataObject);

			if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
			{
				SevenStudCardsData.instance.bossPlayer.Value = dealerInfoData.dealer;
			}
			else
			{
				DealerData.instance.currentDealerUsername.Value = dealerInfoData.dealer;
			}
		}


		/// <summary>
		/// Records both blinds as fresh bets, overwriting any earlier totals, and resets the pots
		/// to a single pot. Example: small blind 5 and big blind 10 give bets of 5 and 10, pots
		/// [15] and a total of 15.
		/// </summary>
		private void HandleBlindInfo(SFSObject dataObject)
		{
			var blindData = new SFSHandlers.BlindInfoData(dataObject);

			// AddOrUpdateItem is keyed by username, so the blind player's entry is created if
			// missing and overwritten otherwise.
			PlayersBetData.instance.AddOrUpdateItem(blindData.smallBlindPlayer,
			(PlayerBetData pd) =>
			{
				pd.lastBetAmount = blindData.smallBlind;
				pd.lastBetType = string.Empty;
				pd.totalBetAmount = blindData.smallBlind;
			});

			PlayersBetData.instance.AddOrUpdateItem(blindData.bigBlindPlayer,
			(PlayerBetData pd) =>
			{
				pd.lastBetAmount = blindData.bigBlind;
				pd.lastBetType = string.Empty;
				pd.totalBetAmount = blindData.bigBlind;
			});

			// Pots
			PotsData.instance.UpdatePots(new double[] { blindData.smallBlind + blindData.bigBlind });
			PotsData.instance.totalPotAmount.Value = blindData.smallBlind + blindData.bigBlind;

			// Blind Players
			BlindPlayersData.instance.smallBlindPlayer.Value = blindData.smallBlindPlayer;
			BlindPlayersData.instance.smallBlindAmount.Value = blindData.smallBlind;
			BlindPlayersData.instance.bigBlindPlayer.Value = blindData.bigBlindPlayer;
			BlindPlayersData.instance.bigBlindAmount.Value = blindData.bigBlind;

			// A blind message means a hand is in progress, so the table is marked running.
			Table.instance.isGameRunning.Value = true;
		}


		/// <summary>
		/// Sets each listed player's bet to their ante and sums the antes. The pots are replaced by
		/// one pot of that sum, while the total pot grows by it. Example: three antes of 2 give
		/// pots [6] and add 6 to the total.
		/// </summary>
		private void HandleAnteDeducted(SFSObject dataObject)
		{
			var potAmount = 0.0;
			var anteData = new SFSHandlers.AnteInfoData(dataObject);

			for (int i = 0; i < anteData.playersName.Length; i++)
			{
				// potAmount holds the full sum at the pot update below only if AddOrUpdateItem
				// runs its callback before returning.
				PlayersBetData.instance.AddOrUpdateItem(anteData.playersName[i],
				(PlayerBetData pd) =>
				{
					pd.lastBetAmount = anteData.deductedAnte[i];
					pd.lastBetType = string.Empty;
					pd.totalBetAmount = anteData.deductedAnte[i];
					potAmount += anteData.deductedAnte[i];
				});
			}

			// Pots
			PotsData.instance.UpdatePots(new double[] { potAmount });
			PotsData.instance.totalPotAmount.Value += potAmount;

			Table.instance.isGameRunning.Value = true;
		}


		private static Dictionary<string, int>	idsDic				= new Dictionary<string, int>();
		private static Action<int, SFSHandlers.ForcedBetData>		forceBetHandleAction	= null;
		private static Action<ShowMuckPlayerData>	showMuckPlayerDataHandleAction	= null;
		private static Action<TexasPlayerCardsData>	texasPlayerCardsDataHandleAction	= null;
		private static Action<BadugiPlayerCardsData>	badugiPlayerCardsDataHandleAction	= null;
		private static Action<SevenStudPlayerCardsData>	sevenStudPlayerCardsDataHandleAction	= null;

		/// <summary>
		/// Schedules each positive forced bet through Delayed.Action with a last argument of 0.5 ×
		/// its index, which staggers them by seat position. The index and the data object are
		/// passed as arguments, so each callback reads its own entry. Example: amounts [0, 5, 10]
		/// skip index 0 and schedule index 1 at 0.5 and index 2 at 1.0.
		/// </summary>
		private void HandleForcedBet(SFSObject dataObject)
		{
			var forcedBetData = new SFSHandlers.ForcedBetData(dataObject);

			for (int i = 0; i < forcedBetData.playerNames.Length; i++)
			{
				// Entries with no amount at that index, or an amount of zero or less, are skipped,
				// but the delay of later entries still depends on their own index.
				if (forcedBetData.forcedBetAmts.HasItem(i) && forcedBetData.forcedBetAmts[i] > 0)
				{
					new Delayed.Action<int, SFSHandlers.ForcedBetData>((int ii, SFSHandlers.ForcedBetData dd) =>
					{
						PlayersBetData.instance.AddOrUpdateItem(dd.playerNames[ii],
						(PlayerBetData pd) =>
						{
							pd.lastBetAmount = dd.forcedBetAmts[ii];
							pd.lastBetType = dd.forcedBetTypes[ii];
							// Forced bets are added to the player's running total, unlike blinds
							// and antes, which replace it.
							pd.totalBetAmount += dd.forcedBetAmts[ii];
						});

						// Pots
						PotsData.instance.AddToLastPot(dd.forcedBetAmts[ii]);
						PotsData.instance.totalPotAmount.Value += dd.forcedBetAmts[ii];
					}, i, forcedBetData, 0.5f * i);
				}
			}
		}


		/// <summary>
		/// Updates only the balance of each listed player, creating a seat entry when the name is
		/// not found.
		/// </summary>
		private void HandleUpdateAmountOfUser(SFSObject dataObject)
		{
			var amountOfUserData = new SFSHandlers.UpdateAmountOfUserData(dataObject);

			for (int i = 0; i < amountOfUserData.playerNames.Length; i++)
			{
				SeatsData.instance.AddOrUpdateItem(amountOfUserData.playerNames[i],
				(SeatData pd) =>
				{
					pd.balance = amountOfUserData.playersAmount[i];
				});
			}
		}


		/// <summary>
		/// Copies the server's turn state into TurnData, when that holder exists. maxRaiseValue
		/// comes from raiseValue, and foldAllowed is the inverse of preventFold.
		/// </summary>
		private void HandleTurnStatus(SFSObject dataObject)
		{
			if (TurnData.instance != null)
			{
				var turnStatusData = new SFSHandlers.TurnStatusData(dataObject);

				TurnData.instance.turnTimeElapsed.Value = turnStatusData.counter;
				TurnData.instance.turnDuration.Value = turnStatusData.bettingTimer;
				TurnData.instance.bankruptcyCall.Value = turnStatusData.bankruptcyCall;
				TurnData.instance.raiseAllowed.Value = turnStatusData.raiseAllowed;
				TurnData.instance.checkAllowed.Value = turnStatusData.checkAllowed;
				TurnData.instance.isBet.Value = turnStatusData.isBet;
				TurnData.instance.bringInValue.Value = turnStatusData.bringInValue;
				TurnData.instance.currentBet.Value = turnStatusData.currentBet;
				TurnData.instance.twoBetAllowed.Value = turnStatusData.twoBetAllowed;
				TurnData.instance.minRaiseValue.Value = turnStatusData.minRaiseValue;
				TurnData.instance.maxRaiseValue.Value = turnStatusData.raiseValue;
				TurnData.instance.bringInAllowed.Value = turnStatusData.isBringIn;
				TurnData.instance.foldAllowed.Value = !turnStatusData.preventFold;
				// turnPlayer is assigned after every other turn field.
				TurnData.instance.turnPlayer.Value = turnStatusData.whoseTurn;
			}
		}


		/// <summary>
		/// Derives each Korean action's availability from its amount: an amount above zero enables
		/// the action.
		/// </summary>
		private void HandleKoreanTurnStatus(SFSObject dataObject)
		{
			if (KoreanTurnData.instance != null)
			{
				var turnStatusData = new SFSHandlers.KoreanTurnStatusData(dataObject);
				var turnData = KoreanTurnData.instance;

				turnData.turnTimeElapsed.Value = turnStatusData.counter;
				turnData.turnDuration.Value = turnStatusData.bettingTimer;
				turnData.checkAllowed.Value = turnStatusData.checkAllowed;
				turnData.foldAllowed.Value = true;
				// Example: anteAmt 0 disables ante, and doubleAmt 8 enables double at 8.
				turnData.anteAllowed.Value = turnStatusData.anteAmt > 0;
				turnData.anteAmt.Value = turnStatusData.anteAmt;
				turnData.doubleAllowed.Value = turnStatusData.doubleAmt > 0;
				turnData.doubleAmt.Value = turnStatusData.doubleAmt;
				// Bet and call share currentBet and are told apart by isBet. With currentBet 20,
				// isBet true allows bet 20 and false allows call 20; currentBet 0 allows neither.
				turnData.betAllowed.Value = turnStatusData.isBet && turnStatusData.currentBet > 0;
				turnData.betAmt.Value = turnStatusData.currentBet;
				turnData.callAllowed.Value = !turnStatusData.isBet && turnStatusData.currentBet > 0;
				turnData.callAmt.Value = turnStatusData.currentBet;
				turnData.halfRaiseAllowed.Value = turnStatusData.halfBet > 0;
				turnData.halfRaiseAmt.Value = turnStatusData.halfBet;
				turnData.fullRaiseAllowed.Value = turnStatusData.fullBet > 0;
				turnData.fullRaiseAmt.Value = turnStatusData.fullBet;
				turnData.bankruptcyCall.Value = turnStatusData.bankruptcyCall;
				turnData.isFirstBet.Value = turnStatusData.isBet;
				turnData.allowedBetType.Value = turnStatusData.allowedBetType;
				turnData.allInAllowed.Value = turnStatusData.allInAllowed;
				turnData.turnPlayer.Value = turnStatusData.whoseTurn;
			}
		}


		/// <summary>
		/// Stores revealed or dealt cards for the current game and fires the matching reveal or
		/// deal events. When the payload is marked beforeWinner, it also opens showing players'
		/// cards one by one in seat order.
		/// </summary>
		private void HandlePlayerCards(SFSObject dataObject)
		{
			var playerCardsData = new SFSHandlers.PlayerCardsData(dataObject);

			// A premature showdown first triggers the table-wide showdown action, before any card
			// data is stored.
			if (playerCardsData.prematureShowdown)
			{
				TableShowDownComponent.TurnShowDownAction();
			}

			// Card strings are split into ints. Any value of 0 or more counts as a known card, so
			// that player is marked as showing; repeated cards only set the same flag again.
			if (playerCardsData.beforeWinner || playerCardsData.afterShowdownCards)
			{
				for (int i = 0; i < playerCardsData.playersName.Length; i++)
				{
					var cardSplit = playerCardsData.cards[i].SplitToIntArray();
					for (int j = 0; j < cardSplit.Length; j++)
					{
						if (cardSplit[j] >= 0)
						{
							ShowMuckData.instance.AddOrUpdateItem(playerCardsData.playersName[i],
							(ShowMuckPlayerData smd) =>
							{
								smd.isShowing = true;
							});
						}
					}
				}
			}

			if (Table.instance.gameType.Value == GameStatics.GameType.Texas)
			{
				for (int i = 0; i < playerCardsData.playersName.Length; i++)
				{
					// Texas: cards are always replaced, while the hand rank and rank cards change
					// only when the payload has them for this index (and, for rank cards, a
					// non-empty string).
					TexasCardsData.instance.AddOrUpdateItem(playerCardsData.playersName[i],
					(TexasPlayerCardsData pd) =>
					{
						pd.cards = playerCardsData.cards[i].SplitToIntArray();

						if (playerCardsData.cardCombination.HasItem(i))
						{
							pd.handRank = playerCardsData.cardCombination[i];
						}

						if (playerCardsData.combinationCards.HasItem(i) &&
							!string.IsNullOrEmpty(playerCardsData.combinationCards[i]))
						{
							pd.handRankCards = playerCardsData.combinationCards[i].SplitToIntArray();
						}
					});
				}

				// The flags are tested in order (premature showdown, after-showdown,
				// distribution), and only the first true one fires events.
				if (playerCardsData.prematureShowdown)
				{
					// A premature showdown starts opening from the server's firstCardPlayer.
					TexasCardsData.instance.distributionStartPlayer = playerCardsData.firstCardPlayer;
					TexasCardsData.instance.FireShowdownCardsOpenedEvent();
				}
				else if (playerCardsData.afterShowdownCards)
				{
					// After showdown, every stored player's cards are opened with sequence index
					// 0, that is, all together.
					TexasCardsData.instance.IterateAllItems<TexasPlayerCardsData>(
					(bcd) =>
					{
						TexasCardsData.instance.FireCardsOpenedEvent(bcd.username, 0);
					});
				}
				else if (playerCardsData.distributionCards)
				{
					// Dealing starts at the seat after the dealer, wrapping around. Example: with
					// 6 seats and the dealer at index 5, dealing starts at index 0. If no seat
					// matches the dealer, distributionStartPlayer keeps its earlier value.
					var seatsDataSize = SeatsData.instance.GetItemsCount();

					for (int i = 0; i < seatsDataSize; i++)
					{
						if (GameStatics.CompareUsernames(SeatsData.instance.GetItem<SeatData>(i).username, DealerData.instance.currentDealerUsername.Value))
						{
							TexasCardsData.instance.distributionStartPlayer = SeatsData.instance.GetItem<SeatData>((i + 1) % seatsDataSize).username;
						}
					}

					TexasCardsData.instance.FireHoleCardDistributedEvents();
				}
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.Badugi)
			{
				// Badugi entries also get a saved copy of the cards and three discard counters
				// when they have none yet.
				for (int i = 0; i < playerCardsData.playersName.Length; i++)
				{
					BadugiCardsData.instance.AddOrUpdateItem(playerCardsData.playersName[i],
					(BadugiPlayerCardsData pd) =>
					{
						pd.cards = playerCardsData.cards[i].SplitToIntArray();

						if (pd.lastCards == null || pd.lastCards.Length == 0)
						{
							// lastCards is filled element by element, so it is a separate array
							// from cards.
							pd.lastCards = new int[pd.cards.Length];
							for (int j = 0; j < pd.lastCards.Length; j++)
							{
								pd.lastCards[j] = pd.cards[j];
							}
						}

						if (pd.discards == null || pd.discards.Length == 0)
						{
							pd.discards = new int[3];
							for (int j = 0; j < pd.discards.Length; j++)
							{
								pd.discards[j] = -1;
							}
						}

						if (playerCardsData.cardCombination.HasItem(i))
						{
							pd.handRank = playerCardsData.cardCombination[i];
						}

						if (playerCardsData.combinationCards.HasItem(i) &&
							!string.IsNullOrEmpty(playerCardsData.combinationCards[i]))
						{
							pd.handRankCards = playerCardsData.combinationCards[i].SplitToIntArray();
						}
					});
				}

				// The distributed flag is set for every Badugi PlayerCards message, whatever the
				// flags say.
				BadugiCardsData.instance.cardsDistributed.Value = true;

				// Badugi has no premature-showdown branch; only after-showdown and distribution
				// are handled.
				if (playerCardsData.afterShowdownCards)
				{
					BadugiCardsData.instance.IterateAllItems<BadugiPlayerCardsData>(
					(bcd) =>
					{
						BadugiCardsData.instance.FireCardsOpenedEvent(bcd.username, 0);
					});
				}
				else if (playerCardsData.distributionCards)
				{
					var seatsDataSize = SeatsData.instance.GetItemsCount();

					for (int i = 0; i < seatsDataSize; i++)
					{
						if (GameStatics.CompareUsernames(SeatsData.instance.GetItem<SeatData>(i).username, DealerData.instance.currentDealerUsername.Value))
						{
							BadugiCardsData.instance.distributionStartPlayer = SeatsData.instance.GetItem<SeatData>((i + 1) % seatsDataSize).username;
						}
					}

					BadugiCardsData.instance.FireCardDistributedEvents();
				}
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
			{
				for (int i = 0; i < playerCardsData.playersName.Length; i++)
				{
					SevenStudCardsData.instance.AddOrUpdateItem(playerCardsData.playersName[i],
					(SevenStudPlayerCardsData pd) =>
					{
						pd.cards = playerCardsData.cards[i].SplitToIntArray();

						if (playerCardsData.cardCombination.HasItem(i))
						{
							pd.handRank = playerCardsData.cardCombination[i];
						}

						if (playerCardsData.combinationCards.HasItem(i) &&
							!string.IsNullOrEmpty(playerCardsData.combinationCards[i]))
						{
							pd.handRankCards = playerCardsData.combinationCards[i].SplitToIntArray();
						}
					});
				}

				// Seven Stud likewise marks cards as distributed on every PlayerCards message.
				SevenStudCardsData.instance.cardsDistributed.Value = true;

				if (playerCardsData.afterShowdownCards)
				{
					SevenStudCardsData.instance.IterateAllItems<SevenStudPlayerCardsData>(
					(bcd) =>
					{
						SevenStudCardsData.instance.FireCardsOpenedEvent(bcd.username, 0);
					});
				}
				else if (playerCardsData.newCard)
				{
					SevenStudCardsData.instance.bossPlayer.Value = playerCardsData.bossPlayer;
					SevenStudCardsData.instance.firstCardPlayer.Value = playerCardsData.firstCardPlayer;
					SevenStudCardsData.instance.FireNewCardDistributedEvents();
				}
				else if (playerCardsData.distributionCards)
				{
					var seatsDataSize = SeatsData.instance.GetItemsCount();

					for (int i = 0; i < seatsDataSize; i++)
					{
						if (GameStatics.CompareUsernames(SeatsData.instance.GetItem<SeatData>(i).username, DealerData.instance.currentDealerUsername.Value))
						{
							// On the initial deal, bossPlayer becomes the seat after the dealer,
							// using the same wrap rule as the other games.
							SevenStudCardsData.instance.bossPlayer.Value = SeatsData.instance.GetItem<SeatData>((i + 1) % seatsDataSize).username;
						}
					}
					SevenStudCardsData.instance.FireCardDistributedEvents();
				}
			}

			// Before winners are announced, showing is recomputed: a player counts as showing only
			// when none of their cards is -1. Players with a missing or empty card string are left
			// unchanged.
			if (playerCardsData.beforeWinner)
			{
				for (int i = 0; i < playerCardsData.playersName.Length; i++)
				{
					var cards = new int[] { -1 };

					if (playerCardsData.cards.HasItem(i) &&
						!string.IsNullOrEmpty(playerCardsData.cards[i]))
					{
						cards = playerCardsData.cards[i].SplitToIntArray();

						ShowMuckData.instance.AddOrUpdateItem(playerCardsData.playersName[i],
						(ShowMuckPlayerData pd) =>
						{
							pd.isShowing = !cards.Contains(-1);
						});
					}
				}

				// The opening order begins at the last bettor's seat; if that player is not found,
				// it begins at seat index 0.
				var seatsDataSize = SeatsData.instance.GetItemsCount();
				var firstOpeningPlayerIndex = 0;
				var openingIndex = 0;

				var lastBetPlayer = PlayersBetData.instance.lastBetPlayer;

                // Collects the computed opening order for the debug log written after the loop.
                var stringBuilder = new StringBuilder();
				stringBuilder.AppendFormat("LastBetPlayer {0}\n", lastBetPlayer.WithColorTag(Color.magenta));

				SeatsData.instance.IterateAllItems<SeatData>(
					(SeatData sd) =>
					{
						if (sd.username.Equals(lastBetPlayer))
						{
							firstOpeningPlayerIndex = sd.index;
						}
                    });

				// Walks backwards over exactly seatsDataSize seats from the start seat. Example: 6
				// seats starting at 2 visit 2, 1, 0, 5, 4, 3. Empty, folded and non-showing seats
				// are skipped and do not consume an opening index.
				for (int i = firstOpeningPlayerIndex; i > firstOpeningPlayerIndex - seatsDataSize; i--)
				{
                    // Adding seatsDataSize before the modulo keeps negative positions in range.
                    // Example: i = -1 with 6 seats gives 5.
                    int actualIndex = (i + seatsDataSize) % seatsDataSize;
					var seatData = SeatsData.instance.GetItem<SeatData>(actualIndex);

					if (seatData == null)
						continue;

					if (Validation.IsNullOrEmpty(seatData.username))
						continue;

					if (FoldedPlayersData.IsPlayerFolded(seatData.username))
						continue;

					if (!ShowMuckData.IsPlayerShowing(seatData.username))
						continue;

                    // openingIndex is the player's position in the reveal sequence, passed to the
                    // current game's card store.
                    switch (Table.instance.gameType.Value)
					{
						case GameStatics.GameType.Texas:
							TexasCardsData.instance.FireCardsOpenedEvent(seatData.username, openingIndex);
							break;
						case GameStatics.GameType.Badugi:
							BadugiCardsData.instance.FireCardsOpenedEvent(seatData.username, openingIndex);
							break;
						case GameStatics.GameType.SevenStud:
							SevenStudCardsData.instance.FireCardsOpenedEvent(seatData.username, openingIndex);
							break;
					}

					openingIndex++;
					stringBuilder.AppendFormat("{0} ii:{1} oi:{2}\n", seatData.username, actualIndex, openingIndex);
                }

                // Writes the opening order, with seat and sequence indexes, to the Unity console
                // in magenta.
                UnityEngine.Debug.Log(stringBuilder.ToString().WithColorTag(Color.magenta));

            }
		}


		/// <summary>
		/// Stores one player's hand rank and rank cards in the current game's card store. A payload
		/// without a player name is taken to refer to the local user.
		/// </summary>
		private void HandlePlayerCombination(SFSObject dataObject)
		{
			var playerCombinationData = new SFSHandlers.PlayerCombinationData(dataObject);

			if (string.IsNullOrEmpty(playerCombinationData.playerName))
				playerCombinationData.playerName = UserStatics.username;

			if (Table.instance.gameType.Value == GameStatics.GameType.Texas)
			{

				TexasCardsData.instance.AddOrUpdateItem(playerCombinationData.playerName,
				(TexasPlayerCardsData pd) =>
				{
					pd.handRank = playerCombinationData.cardCombination;
					pd.handRankCards = playerCombinationData.cards;
				});
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.Badugi)
			{

				BadugiCardsData.instance.AddOrUpdateItem(playerCombinationData.playerName,
				(BadugiPlayerCardsData pd) =>
				{
					pd.handRank = playerCombinationData.cardCombination;
					pd.handRankCards = playerCombinationData.cards;
				});
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
			{

				SevenStudCardsData.instance.AddOrUpdateItem(playerCombinationData.playerName,
				(SevenStudPlayerCardsData pd) =>
				{
					pd.handRank = playerCombinationData.cardCombination;
					pd.handRankCards = playerCombinationData.cards;
				});
			}
		}


		/// <summary>
		/// Applies one player's action. It clears the active turn, updates that player's bet,
		/// records folds and bankruptcy, and updates the pots.
		/// </summary>
		private void HandlePlayerBet(SFSObject dataObject)
		{
			var playerBetData = new SFSHandlers.PlayerBetData(dataObject);

			// Turn
			if (KoreanTurnData.instance != null)
			{
				// The turn player is cleared in both turn holders, so no one appears to be acting
				// until the next turn status arrives.
				KoreanTurnData.instance.turnPlayer.Value = string.Empty;
			}

			if (TurnData.instance != null)
			{
				TurnData.instance.turnPlayer.Value = string.Empty;
			}

			if (PlayersBetData.instance != null)
			{
				PlayersBetData.instance.AddOrUpdateItem(playerBetData.betPlayer,
				(PlayerBetData pd) =>
				{
					// The bet label prefers iBet when present and falls back to betType. The
					// amount is added to the player's running total.
					pd.lastBetType = string.IsNullOrEmpty(playerBetData.iBet) ? playerBetData.betType : playerBetData.iBet;
					pd.lastBetAmount = playerBetData.betAmount;
					pd.totalBetAmount += playerBetData.betAmount;
				});
			}

			// A fold is detected by a case-insensitive "fold" substring. A player is added to the
			// folded list only once, and show/muck is enabled when the folder is the local user.
			if (playerBetData.betType.ToLower().Contains("fold"))
			{
				if (!FoldedPlayersData.instance.ContainsPlayer(playerBetData.betPlayer))
				{
					FoldedPlayersData.instance.AddItem(new FoldedPlayerData()
					{
						username = playerBetData.betPlayer
					});
				}

				if (GameStatics.CompareUsernames(UserStatics.username, playerBetData.betPlayer))
				{
					ShowMuckData.instance.canShowOrMuck.Value = true;
				}
			}

			// Bankrupt players are added once. HandleBettingRoundOver later fills in their side
			// money.
			if (playerBetData.bankrupt)
			{
				if (!BankruptPlayersData.instance.ContainsPlayer(playerBetData.betPlayer))
				{
					BankruptPlayersData.instance.AddItem(new BankruptPlayerData()
					{
						username = playerBetData.betPlayer,
					});
				}
			}

			// Pots
			if (playerBetData.betAmount > 0)
				PotsData.instance.AddToLastPot(playerBetData.betAmount);

			// The last pot grows by the bet locally, but the total is overwritten with the
			// server's figure, so the total always follows the server.
			PotsData.instance.totalPotAmount.Value = playerBetData.totalPotAmt;
		}


		private void HandleBettingRoundOver(SFSObject dataObject)
		{
			var bettingRoundData = new SFSHandlers.BettingRoundData(dataObject);

			// Pots
			PotsData.instance.UpdatePots(bettingRoundData.roundPots);

			// Player
			PlayersBetData.instance.FireBettingRoundOver();

			// Bankrupt players
			for (int i = 0; i < bettingRoundData.roundPotsPlayers.Length; i++)
			{
				// Side money is set only for players already in the bankrupt list, and only when
				// the pot index exists. Example: players ["", "B"] and pots [100, 40] with B
				// bankrupt set B's side money to 40.
				if (!string.IsNullOrEmpty(bettingRoundData.roundPotsPlayers[i]) && bettingRoundData.roundPots.HasItem(i))
				{
					if (BankruptPlayersData.instance.ContainsPlayer(bettingRoundData.roundPotsPlayers[i]))
					{
						BankruptPlayersData.instance.AddOrUpdateItem(bettingRoundData.roundPotsPlayers[i],
						(BankruptPlayerData bpd) =>
						{
							bpd.sideMoney = bettingRoundData.roundPots[i];
						});
					}
				}
			}
		}


		/// <summary>
		/// Builds the result of each player for the hand. It first credits pot winnings per winner,
		/// then subtracts each player's bet and adds refunds, fills in missing hand ranks, copies
		/// the results into the last-stage list and fires the end-of-stage events.
		/// </summary>
		private void HandleWinner(SFSObject dataObject)
		{
			var winnerData = new SFSHandlers.WinnerData(dataObject);

			// Both winner lists are cleared first, so results from the previous hand never mix
			// with these.
			WinnersData.instance.ClearList();
			WinnersDataLastStage.instance.ClearList();

			// Turn
			if (KoreanTurnData.instance != null)
			{
				KoreanTurnData.instance.turnPlayer.Value = string.Empty;
			}

			if (BadugiCardsData.instance != null)
			{
				BadugiCardsData.instance.discardingTurnPlayer.Value = string.Empty;
			}

			for (int i = 0; i < winnerData.potWinners.Length; i++)
			{
				// Each pot carries comma-separated winners and amounts and '!'-separated hand
				// ranks, matched by position j.
				var potWinners = winnerData.potWinners[i].SplitToStringArray(',');
				var potWinnersAmount = winnerData.awardedPotAmounts[i].SplitToDoubleArray(-1, ',');
				var handRanks = winnerData.winCombination[i].SplitToStringArray('!');

				for (int j = 0; j < potWinners.Length; j++)
				{
					WinnersData.instance.AddOrUpdateItem(potWinners[j],
					(WinnerData pd) =>
					{
						// A winner is credited only when an amount exists at their position (j
						// less than the amount count). Pot 0 is the main pot and every later pot
						// is a side pot.
						if (1 + j <= potWinnersAmount.Length)
						{
							if (i == 0)
							{
								pd.isMainPotWinner = true;
							}
							else
							{
								pd.isSidePotWinner = true;
							}

							// netAmount accumulates across pots, while awardedPotAmount and
							// handRank keep the values from the last pot the player won.
							pd.netAmount += potWinnersAmount[j];
							pd.awardedPotAmount = potWinnersAmount[j];
							pd.handRank = handRanks[j];
						}
					});

					// Show/muck is enabled only when the local user won a pot and the first winBy
					// entry contains "FOLD", case-insensitively.
					if (GameStatics.CompareUsernames(potWinners[j], UserStatics.username) &&
						winnerData.winBy.HasItem(0) &&
						winnerData.winBy[0].ToUpper().Contains("FOLD"))
					{
						ShowMuckData.instance.canShowOrMuck.Value = true;
					}
				}
			}

			for (int i = 0; i < winnerData.playerNames.Length; i++)
			{
				WinnersData.instance.AddOrUpdateItem(winnerData.playerNames[i],
				(WinnerData wd) =>
				{
					// The player's bet is subtracted after all winnings are added, with a missing
					// or unparsable bet counted as 0. Example: bet 50 and a main pot of 120 give a
					// net of 70.
					wd.netAmount -= winnerData.playerBetAmounts.GetSafe(i).ParseToDouble(0);

					// Every refund whose name matches this player is added back. Example: bet 30
					// and refund 10 with no winnings give a net of -20.
					for (int j = 0; j < winnerData.refundPlayers.Length; j++)
					{
						if (winnerData.refundPlayers[j].Equals(winnerData.playerNames[i]) && winnerData.refundAmount.HasItem(j))
						{
							wd.netAmount += winnerData.refundAmount[j];
						}
					}

					// Players without a rank from the pot data take it from the current game's
					// card store. If it is still empty and the net is zero or less, they get the
					// localized "Fold" label.
					if (string.IsNullOrEmpty(wd.handRank))
					{
						if (Table.instance.gameType.Value == GameStatics.GameType.Texas)
						{
							var playerCards = TexasCardsData.instance.GetItem(wd.username);
							if (playerCards != null)
							{
								wd.handRank = playerCards.handRank;
							}

							if (string.IsNullOrEmpty(wd.handRank) && wd.netAmount <= 0)
							{
								wd.handRank = Localization.GetString("fold_btn", "Fold");
							}
						}
						else if (Table.instance.gameType.Value == GameStatics.GameType.Badugi)
						{
							var playerCards = BadugiCardsData.instance.GetItem(wd.username);
							if (playerCards != null)
							{
								wd.handRank = playerCards.handRank;
							}

							if (string.IsNullOrEmpty(wd.handRank) && wd.netAmount <= 0)
							{
								wd.handRank = Localization.GetString("fold_btn", "Fold");
							}
						}
						else if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
						{
							var playerCards = SevenStudCardsData.instance.GetItem(wd.username);
							if (playerCards != null)
							{
								wd.handRank = playerCards.handRank;
							}

							if (string.IsNullOrEmpty(wd.handRank) && wd.netAmount <= 0)
							{
								wd.handRank = Localization.GetString("fold_btn", "Fold");
							}
						}
					}

					// The same WinnerData instance is added to the last-stage list after its
					// values are final.
					WinnersDataLastStage.instance.AddItem(wd);
				});
			}

			WinnersData.instance.FireWinnersAnnounced();
			// The stage ends with the current stage number, after the winners event has fired.
			Table.instance.FireStageEnded((int)Table.instance.stageNumber.Value);
		}


		/// <summary>
		/// Starts a new hand. It confirms leaving first if the server accepted a sit-out request,
		/// then resets dealer, bets, pots, show/muck, winners, kicks and the current game's cards,
		/// and finally marks the game as not running.
		/// </summary>
		private void HandleGameRestarted(SFSObject dataObject)
		{
			print("HandleGameRestarted :: optedForSitOutNext: " + optedForSitOutNext);
			// optedForSitOutNext is read here but not reset, so it stays true until a later server
			// reply changes it.
			if (optedForSitOutNext)
			{
				Table.instance.ConfirmLeave();
			}

			// Dealer
			DealerData.instance.currentDealerUsername.Value = string.Empty;

			// Player bets
			PlayersBetData.instance.ClearList();

			// Bankrupt players
			BankruptPlayersData.instance.ClearList();

			// Folded players
			FoldedPlayersData.instance.ClearList();

			// Pots
			PotsData.instance.UpdatePots(null);
			PotsData.instance.totalPotAmount.Value = 0;

			// Bankrupt players
			BankruptPlayersData.instance.ClearList();

			// Folded players
			FoldedPlayersData.instance.ClearList();

			// Show Muck
			ShowMuckData.instance.canShowOrMuck.Value = false;
			ShowMuckData.instance.ClearList();

			// Table's own restart step runs after show/muck is reset and before the winners and
			// kicks are cleared.
			Table.instance.GameRestarted();

			// Winners
			WinnersData.instance.ClearList();

			// Kick Out Players
			KickedOutPlayersData.instance.ClearList();

			if (Table.instance.gameType.Value == GameStatics.GameType.Texas)
			{
				// Community Cards
				TexasCardsData.instance.cardsDistributed.Value = false;
				TexasCardsData.instance.ClearList();
				// All community card slots go back to -2, meaning no card.
				for (int i = 0; i < TexasCardsData.instance.communityCards.Length; i++)
				{
					TexasCardsData.instance.communityCards[i].Value = -2;
				}
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.Badugi)
			{
				// Round
				BadugiRoundData.instance.currentRound.value = BadugiRound.Unknown;

				// Player Cards
				BadugiCardsData.instance.distributeAnimationDuration = 0.1f;
				BadugiCardsData.instance.cardsDistributed.Value = false;
				BadugiCardsData.instance.discardingTurnPlayer.Value = string.Empty;
				BadugiCardsData.instance.ClearList();
			}
			else if (Table.instance.gameType.Value == GameStatics.GameType.SevenStud)
			{
				// Player Cards
				SevenStudCardsData.instance.cardsDistributed.Value = false;
				SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Stopped;
				SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Stopped;
				SevenStudCardsData.instance.ClearList();
			}

			// The game stays marked as not running until a blind or ante message sets it running.
			Table.instance.isGameRunning.Value = false;
		}


		/// <summary>
		/// Copies the new jackpot amount into JackpotData.
		/// </summary>
		private void HandleJackpotUpdateData(SFSObject dataObject)
		{
			var jackpotUpdateData = new SFSHandlers.JackpotUpdateData(dataObject);

			JackpotData.instance.jackpotAmount.Value = jackpotUpdateData.jackpotAmount;
		}


		private void HandleJackpotHitData(SFSObject dataObject)
		{
			var jackpotHitData = new SFSHandlers.JackpotHitData(dataObject);

			// Passes the winners and the amount won to JackpotData's hit event without changing
			// local totals.
			JackpotData.instance.FireJackpotHit(jackpotHitData.jackpotWinners, jackpotHitData.jackpotAmountWon);
		}


		private void HandleEmojiChatData(SFSObject dataObject)
		{
			var emojiChatHandler = new SFSHandlers.EmojiChatHandler(dataObject);

			// Forwards the parsed emoji message, unchanged, to EmojiChatData.
			EmojiChatData.instance.FireEmojiChatRecieve(emojiChatHandler);
		}


		private void HandleSitOutPlayersData(SFSObject dataObject)
		{
			var sitoutHandler = new SFSHandlers.SitOutPlayersHandler(dataObject);

			// Hands the server's sit-out player list to SitOutData.
			SitOutData.instance.OnSitOutDataChanged(sitoutHandler.sitOutPlayers);
		}


		private void HandleShowMuckData(SFSObject dataObject)
		{
			var showMuckHandler = new SFSHandlers.ShowMuckExtData(dataObject);

			// Passes the server's canShow value to ShowMuckData.
			ShowMuckData.instance.OnShowMuckDataUpdate(showMuckHandler.canShow);
		}

		private void HandleSkipBettingRounds(SFSObject dataObject)
		{
		}

		private void HandleShowMuckBlock(SFSObject dataObject)
		{
			// Withdraws the show/muck option until a fold or winner message enables it again.
			ShowMuckData.instance.canShowOrMuck.Value = false;
		}
		#endregion
		// Texas
		#region
		private void HandlePlace3Cards(SFSObject dataObject)
		{
			// Fills flop slots 0–2 from the payload at the same indexes, leaving slots the payload
			// lacks unchanged. The flop event fires even when no card was written.
			var place3CardsData = new SFSHandlers.Place3CardsData(dataObject);

			for (int i = 0; i < 3; i++)
			{
				if (place3CardsData.communityCards != null && place3CardsData.communityCards.HasItem(i))
				{
					TexasCardsData.instance.communityCards[i].Value = place3CardsData.communityCards[i];
				}
			}

			TexasCardsData.instance.FireFlopCardDistributedEvent();
		}


		private void HandlePlace4Cards(SFSObject dataObject)
		{
			var place4CardsData = new SFSHandlers.Place4CardsData(dataObject);

			// The turn card is read from payload index 3, so the payload carries the full
			// community array rather than just the new card.
			int i = 3;
			if (place4CardsData.communityCards != null && place4CardsData.communityCards.HasItem(i))
			{
				TexasCardsData.instance.communityCards[i].Value = place4CardsData.communityCards[i];
			}

			TexasCardsData.instance.FireTurnCardDistributedEvent();
		}


		private void HandlePlace5Cards(SFSObject dataObject)
		{
			var place5CardsData = new SFSHandlers.Place5CardsData(dataObject);

			// The river uses index 4 in both the payload and the table, following the same rule as
			// the turn.
			int i = 4;
			if (place5CardsData.communityCards != null && place5CardsData.communityCards.HasItem(i))
			{
				TexasCardsData.instance.communityCards[i].Value = place5CardsData.communityCards[i];
			}

			TexasCardsData.instance.FireRiverCardDistributedEvent();
		}
		#endregion
		// Badugi
		#region
		private void HandleBadugiDiscardTurnStatus(SFSObject dataObject)
		{
			// Starts a Badugi discard turn. It sets the timer, the elapsed time, the acting player
			// and the round number, and marks the discarding round as active.
			var discardTurnStatusData = new SFSHandlers.DiscardTurnStatusData(dataObject);

			BadugiCardsData.instance.discardingTurnDuration.Value = discardTurnStatusData.discardingTimer;
			BadugiCardsData.instance.discardingTurnTimeElapsed.Value = discardTurnStatusData.counter;
			BadugiCardsData.instance.discardingTurnPlayer.Value = discardTurnStatusData.whoseTurn;
			BadugiRoundData.instance.currentRound.value = (BadugiRound)discardTurnStatusData.roundNo;
			BadugiRoundData.instance.isDiscardingRound.Value = true;
		}


		private void HandleBadugiDiscardedCards(SFSObject dataObject)
		{
			var badugiDiscardedCardsData = new SFSHandlers.BadugiDiscardedCardsData(dataObject);
			// Converts the round into a zero-based discard slot, so round 1 writes discards[0].
			// The value must fall within 0–2 for the three-entry array.
			var ri = (int)BadugiRoundData.instance.currentRound.value - 1;

			BadugiCardsData.instance.AddOrUpdateItem(badugiDiscardedCardsData.playerName,
			(BadugiPlayerCardsData pd) =>
			{
				for (int i = 0; i < badugiDiscardedCardsData.playersName.Length; i++)
				{
					// Finds the acting player's entry in the payload. The local user's previous
					// cards are kept in lastCards before the new cards replace them.
					if (GameStatics.CompareUsernames(badugiDiscardedCardsData.playersName[i], badugiDiscardedCardsData.playerName))
					{
						if (GameStatics.CompareUsernames(badugiDiscardedCardsData.playerName, UserStatics.username))
						{
							pd.lastCards = pd.cards;
						}
						pd.cards = badugiDiscardedCardsData.cards[i].SplitToIntArray();
					}
				}

				// Records how many cards were replaced in this round, 0 when no indexes were sent.
				// Example: replaced indexes [0, 2] in round 2 set discards[1] to 2.
				if (pd.discards != null)
				{
					if (badugiDiscardedCardsData.replacedCardsIndexes == null ||
						badugiDiscardedCardsData.replacedCardsIndexes.Length == 0)
					{
						pd.discards[ri] = 0;
					}
					else
					{
						pd.discards[ri] = badugiDiscardedCardsData.replacedCardsIndexes.Length;
					}
				}
			});

			// The replace event fires after the stored cards are updated, with the server's
			// replaced indexes.
			BadugiCardsData.instance.FireCardsReplacedEvent(badugiDiscardedCardsData.playerName, badugiDiscardedCardsData.replacedCardsIndexes);
		}


		/// <summary>
		/// Ends a discard round by clearing the acting player and the discarding flag.
		/// </summary>
		private void HandleBadugiDiscardingRoundOver(SFSObject dataObject)
		{
			var discardingRoundOverData = new SFSHandlers.DiscardingRoundOverData(dataObject);

			BadugiCardsData.instance.discardingTurnPlayer.Value = string.Empty;
			BadugiRoundData.instance.isDiscardingRound.Value = false;
		}
		#endregion
		// SevenStud
		#region Seven Stud
		private void HandleStartCardSelectionTimer(SFSObject dataObject)
		{
			// In the four-card game, selection is a discard round and face-up selection stays
			// stopped. Otherwise discarding is marked finished and the face-up round starts.
			if (SevenStudCardsData.instance.isFourCardGame.Value)
			{
				SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Started;
				SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Stopped;
			}
			else
			{
				SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Finished;
				SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Started;
			}
		}


		/// <summary>
		/// Ends both selection rounds together, whichever one was running.
		/// </summary>
		private void HandleStopCardSelectionTimer(SFSObject dataObject)
		{
			SevenStudCardsData.instance.discardingRoundState.Value = ProcessState.Finished;
			SevenStudCardsData.instance.faceUpRoundState.Value = ProcessState.Finished;
		}
		#endregion

		/// <summary>
		/// Asks the server to sit the player out from the next hand. The server's reply, not the
		/// click itself, sets optedForSitOutNext, which HandleGameRestarted acts on.
		/// </summary>
		public void OnLeaveButtonClick()
		{
			var dataObject = new SFSObject();
			dataObject.PutBool("sitOutNextHand", true);
			Table.instance.SendMessageToServerAwaited("SitOutNextHand",
				dataObject, this.OnHandleSitoutNextHand, null);
		}

		/// <summary>
		/// Withdraws the sit-out request by sending false. The server's reply again decides the
		/// local flag.
		/// </summary>
		public void OnLeaveCancelButtonClick()
		{
			var dataObject = new SFSObject();
			dataObject.PutBool("sitOutNextHand", false);
			Table.instance.SendMessageToServerAwaited("SitOutNextHand",
				dataObject, this.OnHandleSitoutNextHand, null);
		}

		/// <summary>
		/// Both requests share this callback. The flag takes the server's leavingStatus, so it
		/// reflects the server's decision rather than which button was pressed.
		/// </summary>
		private void OnHandleSitoutNextHand(SFSObject dataObject)
		{
			this.optedForSitOutNext = dataObject.GetBool("leavingStatus");
		}
	}
}
