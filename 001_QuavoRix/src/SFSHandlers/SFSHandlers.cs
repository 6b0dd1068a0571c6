/*
 * Defines SmartFoxServer 2X message types, each pairing a command name in a Cmd (or cmd) constant
 * with that command's payload. Inbound classes copy keys from a received SFSObject into public
 * fields in their constructor, mostly through the Safe getter extensions. Outbound classes expose
 * a static OutObject that builds the request SFSObject, usually stamping the current user's id
 * from UserStatics.id. List replies arrive as parallel arrays: one array is read first, and its
 * Length is passed to the getters for the remaining arrays so that index i across all of them
 * describes one entry. Some classes serve both directions, parsing the reply and building the
 * request for the same command.
 */
using System;
using Sfs2X.Entities.Data;
using UnityEngine;

namespace SFSHandlers {

	/// <summary>
	/// Payload for a single item added to the user's inventory: its identity and images, its
	/// consume state, its purchase record, and the origin, person and method of the addition.
	/// </summary>
	public class NewItemInInventoryData
	{
		public const string Cmd = "NewItemInInventory";

		public NewItemInInventoryData(SFSObject dataObject)
		{
			newItem = dataObject.GetBoolSafe("newItem");
			itemId = dataObject.GetIntSafe("itemId");
			itemName = dataObject.GetUtfStringSafe("itemName");
			itemType = dataObject.GetUtfStringSafe("itemType");
			thumbImage = dataObject.GetUtfStringSafe("thumbImage");
			itemImage = dataObject.GetUtfStringSafe("itemImage");

			// Both itemId and purchaseId are kept because the consume and gift requests in this
			// namespace take that pair to address an owned entry.
			itemConsumeStatus = dataObject.GetBoolSafe("itemConsumeStatus");
			purchaseId = dataObject.GetIntSafe("purchaseId");
			// Dates stay as the server's strings and are not parsed here, so callers must parse or
			// format them themselves.
			itemPurchaseDate = dataObject.GetUtfStringSafe("itemPurchaseDate");
			newItemOrigin = dataObject.GetUtfStringSafe("newItemOrigin");
			newItemAddingPerson = dataObject.GetUtfStringSafe("newItemAddingPerson");
			itemAddMethod = dataObject.GetUtfStringSafe("itemAddMethod");
			itemExpiryDate = dataObject.GetUtfStringSafe("itemExpiryDate");
		}

		public bool newItem;
		public string newItemOrigin;
		
		public string newItemAddingPerson;

		public int itemId;

		public string itemName;

		public string itemType;

		public string thumbImage;

		public string itemImage;

		public bool itemConsumeStatus;

		public int purchaseId;

		public string itemPurchaseDate;

		public string itemAddMethod;
		
		public string itemExpiryDate;
	}

	/// <summary>
	/// Update for one inventory entry, addressed by the same itemId and purchaseId pair;
	/// itemRemoved and its origin and person fields describe a removal.
	/// </summary>
	public class InventoryItemUpdateData
	{		
		public const string Cmd = "InventoryItemUpdate";

		public InventoryItemUpdateData(SFSObject dataObject)
		{
			itemId = dataObject.GetIntSafe("itemId");
			purchaseId = dataObject.GetIntSafe("purchaseId");

			itemRemoved = dataObject.GetBoolSafe("itemRemoved");
			itemRemovalOrigin = dataObject.GetUtfStringSafe("itemRemovalOrigin");
			itemRemovalPerson = dataObject.GetUtfStringSafe("itemRemovalPerson");
		}
		public int itemId;
		public int purchaseId;
		
		public bool itemRemoved;
		public string itemRemovalOrigin;
		public string itemRemovalPerson;
	}
	/// <summary>
	/// Batch form of the new-item notice, in which every field is an array and position i across
	/// all of them describes the i-th awarded item.
	/// </summary>
	public class NewItemsAwardedData
	{
		public const string Cmd = "NewItemsAwarded";

		public NewItemsAwardedData(SFSObject dataObject)
		{
			// itemId is read first because its Length is handed to every later getter; with three
			// ids, each other array is requested with length 3 so that they index together.
			itemId = dataObject.GetIntArraySafe("itemId");
			itemName = dataObject.GetUtfStringArraySafe("itemName", itemId.Length);
			itemType = dataObject.GetUtfStringArraySafe("itemType", itemId.Length);
			thumbImage = dataObject.GetUtfStringArraySafe("thumbImage", itemId.Length);
			itemImage = dataObject.GetUtfStringArraySafe("itemImage", itemId.Length);
			itemConsumeStatus = dataObject.GetBoolArraySafe("itemConsumeStatus", itemId.Length);
			purchaseId = dataObject.GetIntArraySafe("purchaseId", itemId.Length);
			itemPurchaseDate = dataObject.GetUtfStringArraySafe("itemPurchaseDate", itemId.Length);
			itemAddMethod = dataObject.GetUtfStringArraySafe("itemAddMethod", itemId.Length);
			itemExpiryDate = dataObject.GetUtfStringArraySafe("itemExpiryDate", itemId.Length);
		}

		public int[] itemId;

		public string[] itemName;

		public string[] itemType;

		public string[] thumbImage;

		public string[] itemImage;

		public bool[] itemConsumeStatus;

		public int[] purchaseId;

		public string[] itemPurchaseDate;

		public string[] itemAddMethod;
		
		public string[] itemExpiryDate;
	}

	/// <summary>
	/// Outbound-only request: the constructor is empty and the class has no fields, so callers use
	/// OutObject directly.
	/// </summary>
	public class ConsumeItemFromInventoryData{
		public const string Cmd = "ConsumeItemFromInventory";

		public ConsumeItemFromInventoryData()
        {
        }
		/// <summary>
		/// UserStatics.id is read at call time, so it should hold the logged-in user's id before
		/// this builds the request.
		/// </summary>
		public static SFSObject OutObject(int itemId, int purchaseId)
        {
			SFSObject o = new SFSObject();
			o.PutInt("userId", UserStatics.id);
			o.PutInt("itemId", itemId);
			o.PutInt("purchaseId", purchaseId);
			return o;
		}
	}

	/// <summary>
	/// Serves both directions of the gift command: the constructor parses the reply's status and
	/// gifted item, and OutObject builds the request.
	/// </summary>
	public class SendGiftsToFriendsData{
		public const string Cmd = "SendGiftsToFriends";

		public SendGiftsToFriendsData(SFSObject dataObject)
		{
			status = dataObject.GetBoolSafe("status");
			itemId = dataObject.GetIntSafe("itemId");
			itemName = dataObject.GetUtfStringSafe("itemName");
			purchaseId = dataObject.GetIntSafe("purchaseId");
		}
		public bool status;
		public int itemId;
		public string itemName;
		public int purchaseId;
		/// <summary>
		/// The sender is sent as a numeric id under fromUserId, while the recipient is named by
		/// username under toUserName.
		/// </summary>
		public static SFSObject OutObject(string friendUsername, int itemId, int purchaseId)
        {
			SFSObject o = new SFSObject();
			o.PutInt("fromUserId", UserStatics.id);
			o.PutUtfString("toUserName", friendUsername);
			o.PutInt("itemId", itemId);
			o.PutInt("purchaseId", purchaseId);
			return o;
		}
	}

	/// <summary>
	/// Reply to an item history query, with parallel arrays sized from itemName plus a status flag
	/// and a message; OutObject builds the query.
	/// </summary>
	public class ItemHistoryData
    {
		public ItemHistoryData(SFSObject dataObject)
		{
			status = dataObject.GetBoolSafe("status");
			// itemName is read without a length, and its Length then sets the length requested for
			// every following array.
			itemName = dataObject.GetUtfStringArraySafe("itemName");
			itemAmount = dataObject.GetDoubleArraySafe("itemAmount",itemName.Length);
			date = dataObject.GetUtfStringArraySafe("date", itemName.Length);
			itemStatus = dataObject.GetUtfStringArraySafe("itemStatus", itemName.Length);
			itemGiftedToOrBy = dataObject.GetUtfStringArraySafe("itemGiftedToOrBy", itemName.Length);

			message = dataObject.GetUtfStringSafe("message");
		}
		public const string Cmd = "ItemHistory";
		public bool status;
		public string[] itemName;
		public double[] itemAmount;
		public string[] date;
		public string[] itemGiftedToOrBy;
		public string[] itemStatus;
		public string message;
		/// <summary>
		/// Sent as its integer value, so member order is the wire encoding: All is 0, Purchased 1,
		/// Used 2, Received 3 and Gifted 4; reordering or inserting members changes what the server
		/// receives.
		/// </summary>
		public enum FilterKey
		{
			All,
			Purchased,
			Used,
			Received,
			Gifted
        }
		private DateTimeExt.FormattingHelp help;

		public static SFSObject OutObject(DateTime fromDate, DateTime toDate, FilterKey filterKey, string itemType)
        {
			SFSObject o = new SFSObject();
			o.PutInt("userId", UserStatics.id);
			// The time parts are fixed in the format strings, so fromDate always becomes midnight
			// and toDate becomes 23:59:59. Both end days are therefore covered in full: a toDate
			// at 10:15 still includes that evening's entries.
			o.PutUtfString("fromDate", fromDate.ToString("yyyy-MM-dd 00:00:00"));
			o.PutUtfString("toDate", toDate.ToString("yyyy-MM-dd 23:59:59"));
			o.PutInt("filterKey", (int)filterKey);
			o.PutUtfString("itemType", itemType);
			return  o;
        }
	}

	/// <summary>
	/// Tournament lobby listing: dbResult and message report the query outcome, and the arrays hold
	/// one tournament per index, sized from tournamentId.
	/// </summary>
	public class GetTournamentsListData
	{
		public GetTournamentsListData(SFSObject dataObject)
		{
			dbResult = dataObject.GetBoolSafe("dbResult");
			message = dataObject.GetUtfStringSafe("message");
			tournamentId = dataObject.GetIntArraySafe("tournamentId");
			tournamentName = dataObject.GetUtfStringArraySafe("tournamentName", tournamentId.Length);
			tournamentThumbnail = dataObject.GetUtfStringArraySafe("tournamentThumbnail", tournamentId.Length);
			tournamentType = dataObject.GetUtfStringArraySafe("tournamentType", tournamentId.Length);
			startTime = dataObject.GetUtfStringArraySafe("startTime", tournamentId.Length);
			// The field regEndTime is filled from the wire key registrationEndTime, so search for
			// the key when tracing this value from the server.
			regEndTime = dataObject.GetUtfStringArraySafe("registrationEndTime", tournamentId.Length);
			tournamentStatus = dataObject.GetUtfStringArraySafe("tournamentStatus", tournamentId.Length);
			gameName = dataObject.GetUtfStringArraySafe("gameName", tournamentId.Length);
			startingChips = dataObject.GetDoubleArraySafe("startingChips", tournamentId.Length);
			moneyType = dataObject.GetUtfStringArraySafe("moneyType", tournamentId.Length);
			bettingType = dataObject.GetUtfStringArraySafe("bettingType", tournamentId.Length);
			prizePool = dataObject.GetDoubleArraySafe("prizePool", tournamentId.Length);
			buyIn = dataObject.GetDoubleArraySafe("buyIn", tournamentId.Length);
			enrolled = dataObject.GetUtfStringArraySafe("enrolled", tournamentId.Length);
			tournamentCancellationTime = dataObject.GetIntArraySafe("tournamentCancellationTime", tournamentId.Length);
		}

		public const string Cmd = "GetTournamentsList";

		public bool dbResult;

		public string message;
		public int[] tournamentId;
		public string[] tournamentName;
		public string[] tournamentThumbnail;
		public string[] tournamentType;
		public string[] startTime;
		public string[] regEndTime;
		public string[] tournamentStatus;
		public string[] gameName;
		public double[] startingChips;
		public string[] moneyType;
		public string[] bettingType;
		public double[] prizePool;
		public double[] buyIn;
		public string[] enrolled;
		public int[] tournamentCancellationTime;
	}

	/// <summary>
	/// Level clock update for one tournament, giving the current and next level, their stakes, a
	/// start time and the seconds left.
	/// </summary>
	public class TournamentCurrentLevelUpdateData
    {
		public TournamentCurrentLevelUpdateData(SFSObject dataObject)
		{
			this.tournamentId = dataObject.GetIntSafe("tournamentId");
			this.isBreak = dataObject.GetBool("isBreak");
			this.upTime = dataObject.GetIntSafe("upTime");
			this.currentLevel = dataObject.GetIntSafe("currentLevel");
			this.nextLevel = dataObject.GetIntSafe("nextLevel");
			this.currentStake = dataObject.GetUtfString("currentStake");
			this.nextStake = dataObject.GetUtfString("nextStake");
			this.startTime = dataObject.GetUtfString("startTime");
			// The wire key secondsLeft is read as a long into remainingSeconds.
			this.remainingSeconds = dataObject.GetLong("secondsLeft");
			// During a break the next-level fields are overwritten with the current ones,
			// discarding the server's next values. A break reported at currentLevel 4 with
			// nextLevel 5 ends up with nextLevel 4, and nextStake equal to currentStake.
			if (this.isBreak)
			{
				this.nextLevel = this.currentLevel;
				this.nextStake = this.currentStake;
			}
		}
		public const string Cmd = "TournamentCurrentLevelUpdate";
		public int tournamentId;
		
		public bool isBreak;

		public int currentLevel;

		public string currentStake;

		public int upTime;

		public string startTime;

		public long remainingSeconds;

		public int nextLevel;

		public string nextStake;
	}


	/// <summary>
	/// Carries the previous and current table names of a room switch as plain strings.
	/// </summary>
	public class RoomSwitchData
	{
		public RoomSwitchData(SFSObject dataObject)
		{
			previousTable = dataObject.GetUtfStringSafe("previousTable");
			currentTable = dataObject.GetUtfStringSafe("currentTable");
		}
		public const string Cmd = "RoomSwitch";
		public string currentTable;
		public string previousTable;
	}

	/// <summary>
	/// Tournament history summary, made of parallel current-tour arrays, one best-tournament record
	/// held as single values, and played and won totals.
	/// </summary>
	public class TournamentHistoryData
	{
		public TournamentHistoryData(SFSObject dataObject)
		{
			this.status = dataObject.GetBoolSafe("status");
			this.message = dataObject.GetUtfStringSafe("message");
			// Unlike the other list replies, each current-tour array is read without a length
			// argument, so each is fetched on its own rather than sized from currentTourId.
			this.currentTourId = dataObject.GetIntArraySafe("currentTourId");
			this.currentTourName = dataObject.GetUtfStringArraySafe("currentTourName");
			this.currentTourRegEndTime = dataObject.GetUtfStringArraySafe("currentTourRegEndTime");
			this.currentTourStartTime = dataObject.GetUtfStringArraySafe("currentTourStartTime");
			this.currentTourEnrolledPlayerCount = dataObject.GetIntArraySafe("currentTourEnrolledPlayerCount");
			this.currentTourMaxAllowedPlayer = dataObject.GetIntArraySafe("currentTourMaxAllowedPlayer");
			this.currentTourBuyIn = dataObject.GetDoubleArraySafe("currentTourBuyIn");
			this.currentTourImage1 = dataObject.GetUtfStringArraySafe("currentTourImage1");
			this.currentTourImage2 = dataObject.GetUtfStringArraySafe("currentTourImage2");
			this.bestTourId = dataObject.GetIntSafe("bestTourId");
			this.bestTourName = dataObject.GetUtfStringSafe("bestTourName");
			this.bestTourImage1 = dataObject.GetUtfStringSafe("bestTourImage1");
			this.bestTourImage2 = dataObject.GetUtfStringSafe("bestTourImage2");
			this.bestTourRank = dataObject.GetIntSafe("bestTourRank");
			this.bestTourPrize = dataObject.GetDoubleSafe("bestTourPrize");
			this.bestTourPlayDate = dataObject.GetUtfStringSafe("bestTourPlayDate");
			this.playedTourCount = dataObject.GetIntSafe("playedTourCount");
			this.wonTourCount = dataObject.GetIntSafe("wonTourCount");
		}
		public const string Cmd = "TournamentHistory";
		public bool status;
		public string message;
		public int[] currentTourId;
		public string[] currentTourName;
		public string[] currentTourRegEndTime;
		public string[] currentTourStartTime;
		public int[] currentTourEnrolledPlayerCount;
		public int[] currentTourMaxAllowedPlayer;
		public double[] currentTourBuyIn;
		public string[] currentTourImage1;
		public string[] currentTourImage2;
		public int bestTourId;
		public string bestTourImage1;
		public string bestTourImage2;
		public string bestTourName;
		public string bestTourPlayDate;
		public double bestTourPrize;
		public int bestTourRank;
		public int playedTourCount;
		public int wonTourCount;
		/// <summary>
		/// The request carries only the current user's id.
		/// </summary>
		public static SFSObject OutObject()
		{
			var r = new SFSObject();
			r.PutInt("userId", UserStatics.id);
			return r;
		}
	}

	/// <summary>
	/// Outbound-only register/unregister request; its constant is spelled cmd in lower case, so
	/// references must use that spelling.
	/// </summary>
	public class RegisterUnregisterTournamentData{
		public RegisterUnregisterTournamentData()
		{
		}
		public const string cmd = "RegisterUnregisterTournament";
		/// <summary>
		/// Booleans go out as ints, with register mapping to status 1 or 0 and doubleBuyIn to
		/// isDoubleBuyIn the same way. Unregistering tournament 7 without a double buy-in sends
		/// tournamentId 7, status 0 and isDoubleBuyIn 0.
		/// </summary>
		public static SFSObject OutObject(int tId, bool register, bool doubleBuyIn)
		{
			var r = new SFSObject();
			r.PutInt("tournamentId", tId);
			r.PutInt("userId", UserStatics.id);
			r.PutInt("status", register ? 1 : 0);
			r.PutInt("isDoubleBuyIn", doubleBuyIn ? 1 : 0);
			return r;
		}
	}

	/// <summary>
	/// Copies the title and msg strings unchanged into titleKey and msgKey.
	/// </summary>
	public class TournamentTableMessageData{
		public const string cmd = "TourTblMsg";
		public TournamentTableMessageData(SFSObject dataObject)
		{
			titleKey = dataObject.GetUtfStringSafe("title");
			msgKey = dataObject.GetUtfStringSafe("msg");
		}
		public string titleKey;
		public string msgKey;
	}

}
