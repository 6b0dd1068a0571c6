/*
 * Runs the in-table popups for free chips, rebuying chips and using owned shop items, all backed
 * by server requests. Every request goes through the room's own server connection when it has one,
 * and through the global SFS extension call otherwise. Opening the rebuy popup starts three
 * requests at once: cashier balance, rebuy limits and owned items. Their replies can arrive in any
 * order and fill shared fields (myBalance, minRebuy, maxRebuy) that the slider reads. Each request
 * adds one to loadingProcesses and each reply or failure takes one away, so the loading indicator
 * stays up until the last pending call finishes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;

public partial class GameRoom_Rebuy : MonoBehaviour {
	public GameTable gameTable;

	public GameObject freeChipsScreen;
	public GameObject rebuyChipsScreen;

	public GameObject[] cashItems = new GameObject[0];
	public GameObject[] chipItems = new GameObject[0];

	[Space(5), Header("For free Coins")]
	public uNumber freeChipsAmount;
	public uNumber remainingCount;
	public Text remainingCountText, amountText;

	[Space(10), Header("For Rebuy")]
	public double myBalance;
	public uNumber minRebuy;
	public uNumber maxRebuy;
	public double alreadyRebuy;
	public double rebuyAmt;
	public Slider rebuySlider;
	public Text rebuyAmtText;

	public UIList myItems;
	public Button rebuyBtn;

	public uBool rebuyAvailable;
	public uBool itemsAvailable;

	public int m_loadingProcesses;
	public GameObject loadingIndicator;
	/// <summary>
	/// Counts requests still in flight. The setter shows the indicator while the count is above
	/// zero, hides it otherwise, and clamps negative values back to 0.
	/// </summary>
	public int loadingProcesses {
		get { return m_loadingProcesses; }
		set {
			m_loadingProcesses = value;
			if (m_loadingProcesses > 0) {
				loadingIndicator.SetActive(true);
			}
			else {
				loadingIndicator.SetActive(false);
				m_loadingProcesses = 0;
			}
		}
	}

	public void OnGetChipsBtnClick()
    {
		OpenRebuyPopup();
    }
	public void OnRebuyChipsBtnClick()
    {
		OpenRebuyPopup();
    }

	/// <summary>
	/// Asks the server how many free chips a refill gives and how many refills are left. The
	/// free-chips screen opens only when the reply arrives.
	/// </summary>
	public void TryGetFreeChips() {
		if (gameRoom.serverConnection != null) {
			gameRoom.serverConnection.SendMessageToServerAwaited(SFSHandlers.GetFreeChipsData.Cmd, gameRoom.sfsRoomName, SFSHandlers.GetFreeChipsData.OutObj(gameTable.gameInfo.gameKey, gameTable.gameInfo.moneyType), HandleGetFreeChipsInfo);
		}
		else {
			SFS.CallExtension(SFSHandlers.GetFreeChipsData.Cmd, SFSHandlers.GetFreeChipsData.OutObj(gameTable.gameInfo.gameKey, gameTable.gameInfo.moneyType), HandleGetFreeChipsInfo);
		}
	}
	private void HandleGetFreeChipsInfo(SFSObject dataObject) {
		SFSHandlers.GetFreeChipsData resp = new SFSHandlers.GetFreeChipsData(dataObject);
		freeChipsAmount.Value = resp.refilledChips;
		remainingCount.Value = resp.remainingAttempts;
		if (remainingCountText) {
			remainingCountText.text = resp.remainingAttempts.ToString();
		}
		if (amountText) {
			amountText.text = resp.refilledChips.ToFormattedString();
		}
		freeChipsScreen.SetActive(true);
	}

	/// <summary>
	/// Only a seated player can rebuy. rebuyAvailable is reset to true here and can be turned off
	/// by any of the replies that follow.
	/// </summary>
	private void OpenRebuyPopup() {
		if (gameTable.myCurrentState != GameTable.MyState.Player) {
			Toast.Show(Localization.GetString("join_the_table_first", "Join the table first!"));
			return;
		}
		rebuyAvailable.Value = true;
		GetCashierDetails();
		GetRebuyInfo();
		GetMyItems();

		// Shows the cash entries for real-money tables and the chip entries for every other money
		// type.
		bool isRealMoney = gameRoom.table.gameInfo.moneyType.Equals("real_money");
		for (int i = 0; i < cashItems.Length; i++) {
			cashItems[i].SetActive(isRealMoney);
		}
		for (int i = 0; i < chipItems.Length; i++) {
			chipItems[i].SetActive(!isRealMoney);
		}
		rebuyChipsScreen.SetActive(true);
	}

	private void CloseRebuyPopup() {
		rebuyChipsScreen.SetActive(false);
	}

	/// <summary>
	/// Called by both the rebuy-info and cashier replies, so whichever arrives last sets the range.
	/// Each call also resets the slider to the minimum.
	/// </summary>
	private void UpdatePopup() {
		rebuySlider.minValue = (float)minRebuy.Value;
		rebuySlider.maxValue = (float)maxRebuy.Value;
		rebuySlider.value = (float)minRebuy.Value;
	}

	//On Failed to Initialize Rebuy
	private void OnFailedToInitializeRebuy(string error) {
		CloseRebuyPopup();
		Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}

	public void GetRebuyInfo() {
		SFSObject dataObject = new SFSObject();
		if (gameRoom.serverConnection != null) {
			gameRoom.serverConnection.SendMessageToServerAwaited("RebuyInfo", gameRoom.sfsRoomName, dataObject, OnGetRebuyInfo, OnGetRebuyInfoFail);
		}
		else {
			SFS.CallExtension("RebuyInfo", dataObject, OnGetRebuyInfo, OnGetRebuyInfoFail);
		}
		loadingProcesses++;
	}
	/// <summary>
	/// Turns the server's balance limits into amounts to add on top of the chips already on the
	/// seat. Example: minBalance 100, maxBalance 500, rebuyCredit 100 and seat 30 give min 70 and
	/// max 500-100-30 = 370. With a seat of 120, the min becomes -20 and is raised to 1.
	/// </summary>
	public void OnGetRebuyInfo(SFSObject dataObject) {
		loadingProcesses--;

		alreadyRebuy = dataObject.GetDoubleSafe("rebuyCredit");
		minRebuy.Value = dataObject.GetDoubleSafe("minBalance") - gameTable.mySeat.amount.Value;
		maxRebuy.Value = dataObject.GetDoubleSafe("maxBalance") - alreadyRebuy - gameTable.mySeat.amount.Value;
		// A maximum below 1 means nothing can be added. The popup stays open, but rebuy is flagged
		// unavailable.
		if (maxRebuy.Value < 1) {
			rebuyAvailable.Value = false;
			Toast.Show(Localization.GetString("your_balance_already_more_then_maximum_amount_allowed", "Can't Rebuy!\nYour balance is already more than maximum"));
		}
		if (minRebuy.Value < 1) {
			minRebuy.Value = 1;
		}
		UpdatePopup();
	}
	private void OnGetRebuyInfoFail(string error) {
		loadingProcesses--;
		rebuyAvailable.Value = false;
		OnFailedToInitializeRebuy(error);
	}

	private void GetCashierDetails() {
		SFSObject dataObject = new SFSObject();
		dataObject.PutInt("user_id", UserStatics.id);
		if (gameRoom.serverConnection != null) {
			gameRoom.serverConnection.SendMessageToServerAwaited("UserCashierInfo", gameRoom.sfsRoomName, dataObject, OnGetCashierDetails, OnGetCashierDetailsFail);
		}
		else {
			SFS.CallExtension("UserCashierInfo", dataObject, OnGetCashierDetails, OnGetCashierDetailsFail);
		}
		loadingProcesses++;
	}
	public void OnGetCashierDetails(SFSObject dataObject) {
		loadingProcesses--;
		// The balance that limits the slider comes from availableAmount on real-money tables and
		// from chipsAmount on every other table.
		if (this.gameTable.gameInfo.moneyType.Equals("real_money")) {
			myBalance = dataObject.GetDoubleSafe("availableAmount");
		}
		else {
			myBalance = dataObject.GetDoubleSafe("chipsAmount");
		}
		UpdatePopup();
	}
	private void OnGetCashierDetailsFail(string error) {
		loadingProcesses--;
		rebuyAvailable.Value = false;
		OnFailedToInitializeRebuy(error);
	}

	/// <summary>
	/// Keeps the chosen amount within what the player owns. With a balance of 50 and a slider range
	/// up to 370, dragging to 200 snaps back to 50.
	/// </summary>
	public void OnRebuySliderValChange(float v) {
		if (rebuySlider.value > myBalance) {
			rebuySlider.value = (float)myBalance;
		}
		rebuyAmt = rebuySlider.value;
		rebuyAmtText.text = "$" + FormattedString.FromDouble(rebuyAmt);
		rebuyBtn.interactable = rebuyAmt <= myBalance;
	}

	public void RebuyBtnClick() {
		RebuyRequest(rebuySlider.value);
	}

	/// <summary>
	/// The seat check is repeated because the player may have left the table after the popup
	/// opened. The amount is floored and sent as a string, so 70.8 is sent as "70".
	/// </summary>
	public void RebuyRequest(double amt) {
		if (gameTable.myCurrentState != GameTable.MyState.Player) {
			Toast.Show(Localization.GetString("join_the_table_first", "Join the table first!"));
			return;
		}
		SFSObject dataObject = new SFSObject();
		dataObject.PutInt("userId", UserStatics.id);
		dataObject.PutUtfString("amount", Math.Floor(amt).ToString());
		if (gameRoom.serverConnection != null) {
			gameRoom.serverConnection.SendMessageToServerAwaited("RebuyChips", gameRoom.sfsRoomName, dataObject, OnRebuy, OnRebuyFail);
		}
		else {
			SFS.CallExtension("RebuyChips", dataObject, OnRebuy, OnRebuyFail);
		}
		loadingProcesses++;
	}
	/// <summary>
	/// A reply can still report failure through rebuyStatus. In that case it goes through
	/// OnRebuyFail, which does the counter decrement, so the counter is not decremented twice.
	/// </summary>
	private void OnRebuy(SFSObject dataObject) {
		if (!dataObject.GetBool("rebuyStatus")) {
			OnRebuyFail(dataObject.GetUtfString("message"));
			return;
		}
		loadingProcesses--;
		Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("amount_added_success", "Amount added, it will be available from next stage."), Localization.CommonStrings.ok, Popup.Dismiss);
		CloseRebuyPopup();
	}
	private void OnRebuyFail(string error) {
		loadingProcesses--;
		Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}


	/// <summary>
	/// Requests the player's inventory items, filtered to "cash" on real-money tables and "chip"
	/// otherwise. itemsAvailable stays false until a reply shows at least one usable item.
	/// </summary>
	private void GetMyItems() {
		itemsAvailable.Value = false;
		string type = "chip";
		if (this.gameTable.gameInfo.moneyType.Equals("real_money")) {
			type = "cash";
		}
		SFSObject dataObject = new SFSObject();
		dataObject.PutInt("userid", UserStatics.id);
		dataObject.PutUtfString("item_type", type);
		if (gameRoom.serverConnection != null) {
			gameRoom.serverConnection.SendMessageToServerAwaited("GetMyItems", gameRoom.sfsRoomName, dataObject, OnGetMyItems, OnGetMyItemsFail);
		}
		else {
			SFS.CallExtension("GetMyItems", dataObject, OnGetMyItems, OnGetMyItemsFail);
		}
		loadingProcesses++;
	}
	/// <summary>
	/// Rebuilds the visible list from the reply. Items of another money type and items already
	/// consumed are skipped. validCounts still counts matching items when no list is assigned, so
	/// itemsAvailable reflects the data, not the UI.
	/// </summary>
	private void OnGetMyItems(SFSObject dataObject) {
		loadingProcesses--;
		SFSHandlers.GetMyItemsData items = new SFSHandlers.GetMyItemsData(dataObject);
		int validCounts = 0;
		if (myItems != null) {
			myItems.ClearItems();
		}
		for (int i = 0; i < items.itemsId.Length; i++) {
			if (!GameStatics.CompareMoneyTypes(items.itemType[i], gameRoom.table.gameInfo.moneyType)) {
				continue;
			}
			if (items.itemConsumeStatus[i] == true) {
				continue;
			}
			if (myItems != null) {
				ShopItem item = myItems.AddNewItem().GetComponent<ShopItem>();
				item.id = items.itemsId[i];
				item.type = items.itemType[i];
				item.itemName.Value = items.itemName[i];
				// Image and thumbnail URLs are built from the shared shop image base plus the file
				// names in the reply.
				item.image.url = GameStatics.BaseUrlShopItemsImage + items.itemImage[i];
				item.thumbnail.url = GameStatics.BaseUrlShopItemsImage + items.thumbImage[i];
				item.purchaseId = items.purchaseId[i];
				item.purchaseDate = items.itemPurchaseDate[i];
				item.consumed = items.itemConsumeStatus[i];
			}
			validCounts++;
		}
		itemsAvailable.Value = validCounts > 0;
	}
	private void OnGetMyItemsFail(string error) {
		loadingProcesses--;
	}

	/// <summary>
	/// Consumes one owned item, identified by item id and purchase id, from the player's inventory.
	/// </summary>
	public void ConsumeItem(ShopItem item) {
		this.loadingProcesses++;//+1
		SFSObject dataObject = new SFSObject();
		dataObject.PutInt("userId", UserStatics.id);
		dataObject.PutInt("itemId", item.id);
		dataObject.PutInt("purchaseId", item.purchaseId);
		if (gameRoom.serverConnection != null) {
			gameRoom.serverConnection.SendMessageToServerAwaited("ConsumeItemFromInventory", gameRoom.sfsRoomName, dataObject, OnConsumeItemFromInventory, OnConsumeFailed);
		}
		else {
			SFS.CallExtension("ConsumeItemFromInventory", dataObject, OnConsumeItemFromInventory, OnConsumeFailed);
		}
	}
	private void OnConsumeItemFromInventory(SFSObject dataObject) {
		loadingProcesses--;//-1
		Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("item_used_success", "Item used successfully"), Localization.CommonStrings.ok, Popup.Dismiss);
		// Using an item can change the balance, so cashier details are fetched again. That fetch
		// adds its own entry to the loading counter.
		GetCashierDetails();
	}
	private void OnConsumeFailed(string error) {
		loadingProcesses--;//-1
		Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}
}
