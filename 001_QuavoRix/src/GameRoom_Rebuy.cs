/*
 * Runs the rebuy panel, where the slider picks a buy-in amount. OnBalanceUpdated works out the
 * allowed minimum and maximum from the table limits, the player's balance and any seat rebuy
 * value. OnSliderChange then maps the slider position onto that range and shows the result. Rebuy
 * sends the rounded amount, and success and failure both close the panel. Enabling the object
 * subscribes to slider and balance events, and disabling it unsubscribes.
 */
using Math = System.Math;
using UnityEngine;
using UnityEngine.UI;

using Sfs2X.Entities.Data;

public partial class GameRoom_Rebuy : MonoBehaviour {
    public GameRoom gameRoom;
    public uSlider slider;
    public Text sliderValueText;
    public Button closeBtn;

    public Button rebuyButton;
    public uScroller balleceText;
    public Text balanceLoadingText;

    //Buy chip button
    public Button buyChipBtn;

    public uMask cashFlag;
    public uMask chipFlag;

    void OnEnable() {
        slider.OnValueChange += OnSliderChange;
        ((RectTransform)slider.targetSlider.transform).gameObject.SetActive(false);
        ((RectTransform)slider.targetSlider.transform).gameObject.SetActive(true);
        closeBtn.onClick.AddListener(Close);
        rebuyButton.onClick.AddListener(Rebuy);

        Cashier.onChipBalanceUpdated += OnBalanceUpdated;
        Cashier.onCashBalanceUpdated += OnBalanceUpdated;

        // Only the flag matching the table's money type is shown.
        cashFlag.targetGraphic.gameObject.SetActive(gameRoom.table.gameInfo.moneyType.Equals("real_money"));
        chipFlag.targetGraphic.gameObject.SetActive(gameRoom.table.gameInfo.moneyType.Equals("virtual_money"));
        // Called with null, so chip-table balances come from the chip balance on enable.
        OnBalanceUpdated(null);
    }

    void OnDisable() {
        slider.OnValueChange -= OnSliderChange;
        closeBtn.onClick.RemoveListener(Close);
        rebuyButton.onClick.RemoveListener(Rebuy);
        Cashier.onChipBalanceUpdated -= OnBalanceUpdated;
        Cashier.onCashBalanceUpdated -= OnBalanceUpdated;
    }

    /// <summary>
    /// Only acts when the panel is closed. SetActive runs OnEnable first, which sets the limits, so
    /// the slider text and button are refreshed after the limits are ready.
    /// </summary>
    public void Open() {
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
            OnSliderChange();
            rebuyButton.interactable = true;
        }
    }

    /// <summary>
    /// Hiding the object triggers OnDisable, which drops the subscriptions. The balance animation
    /// and loading text are also reset for the next open.
    /// </summary>
    public void Close() {
        gameObject.SetActive(false);

        balleceText.RemoveAnimations();
        balanceLoadingText.gameObject.SetActive(false);
        balanceLoadingText.text = "0";
    }

    /// <summary>
    /// Recomputes minBuyIn and maxBuyIn. These fields are shared with OnSliderChange, which reads
    /// them on every slider move.
    /// </summary>
    void OnBalanceUpdated(string n) {
        Debug.Log("OnBalanceUpdated: " + n);
        // The buy-chips row is shown only when chips are below the table minimum, whatever the
        // table's money type.
        buyChipBtn.transform.parent.gameObject.SetActive(Cashier.chipBalance < gameRoom.table.gameInfo.minBuyIn);
        buyChipBtn.interactable = true;
        if (gameRoom.table.thisSeat != null && gameRoom.table.thisSeat.roomUserInfo != null) {
            slider.maxDecimal = gameRoom.table.thisSeat.roomUserInfo.rebuy;
        } else {
            slider.maxDecimal = gameRoom.table.gameInfo.maxBuyIn;
        }
        slider.Reset();

        // Real-money tables always use the available cash. Other tables use cash only when the
        // event argument is "cash", and chips otherwise.
        var balance = gameRoom.table.gameInfo.moneyType.Equals("real_money") ? Cashier.availableCashBalance : "cash".Equals(n) ? Cashier.availableCashBalance : Cashier.chipBalance;
        // Both limits are capped at the balance. For example, min 100, max 1000 and balance 500
        // give 100 to 500, while a balance of 50 gives 50 to 50.
        minBuyIn = gameRoom.table.gameInfo.minBuyIn > balance ? (float)balance : (float)gameRoom.table.gameInfo.minBuyIn;
        maxBuyIn = gameRoom.table.gameInfo.maxBuyIn > balance ? (float)balance : (float)gameRoom.table.gameInfo.maxBuyIn;
        if (gameRoom.table.thisSeat != null && gameRoom.table.thisSeat.roomUserInfo != null) {
            // When the player is seated with room info, the seat's rebuy value replaces the capped
            // maximum.
            maxBuyIn = gameRoom.table.thisSeat.roomUserInfo.rebuy;
        }
        OnSliderChange();
    }

    float minBuyIn;
    float maxBuyIn;
    float value;
    char prevDecimal = default(char);
    float buyInRange;
    void OnSliderChange() {
        buyInRange = Mathf.Max(0f, maxBuyIn - minBuyIn);
        value = (float)slider.Value;
        // Once the game has ended, the whole range can be used. During play the range is capped at
        // four big blinds: with min 100, max 1000 and big blind 10, the range is 40, so slider 0.5
        // gives 120 instead of 550.
        if (gameRoom.table.timer.endOfGameReached) {
            buyInRange = Mathf.Max(0f, maxBuyIn - minBuyIn);
        } else {
            buyInRange = Mathf.Min((float)(gameRoom.table.gameInfo.bigBlind * 4), Mathf.Max(0f, maxBuyIn - minBuyIn));
        }
        value = minBuyIn + ((float)slider.Value * buyInRange);
        sliderValueText.text = ((UserStatics.currencySign + " ") + value.ToString("0.00####"));
        // The display keeps two decimals by cutting off the rest, so 12.349 shows as 12.34. Rebuy
        // rounds the same value to 12.35.
        sliderValueText.text = sliderValueText.text.Substring(0, sliderValueText.text.IndexOf('.') + 3);
        if (prevDecimal.GetHashCode() % 2 == 0 && prevDecimal.GetHashCode() != (sliderValueText.text[sliderValueText.text.Length - 1].GetHashCode() % 2)) { SoundManager.instance.slider.Play(); } // Play slider sounds to user on increments of 2.
        prevDecimal = sliderValueText.text[sliderValueText.text.Length - 1];
        // The balance animation follows the unrounded value.
        balleceText.MoveTo(value);
    }

    /// <summary>
    /// Sends the buy-in rounded to two decimals along with the table ids and balances. The button
    /// is disabled until the panel is opened again. An exception while building or sending is
    /// swallowed and leaves the button enabled.
    /// </summary>
    public void Rebuy() {
        try {
            SFSObject dataObject = new SFSObject();
            dataObject.PutInt("serverId", gameRoom.table.gameInfo.serverId);
            dataObject.PutInt("stakeId", gameRoom.table.gameInfo.stakeId);
            dataObject.PutInt("gameTypeId", gameRoom.table.gameInfo.gameTypeId);
            dataObject.PutInt("stadiumId", gameRoom.table.gameInfo.stadiumId);
            dataObject.PutInt("userId", UserStatics.id);
            dataObject.PutInt("XP", Cashier.xp);
            dataObject.PutLong("availableCash", (long)Cashier.availableCashBalance);
            dataObject.PutLong("cash", Cashier.cashBalance);
            dataObject.PutLong("chips", (long)Cashier.chipBalance);
            dataObject.PutLong("urCash", Cashier.userRealMoney);
            dataObject.PutLong("urChips", Cashier.userVirtualMoney);
            dataObject.PutDouble("buyInAmount", Math.Round(value, 2));

            if (gameRoom.serverConnection != null) {
                gameRoom.serverConnection.SendMessageToServerAwaited("Rebuy", gameRoom.sfsRoomName, dataObject, OnRebuySuccess, OnRebuyPanelFail);
            } else {
                SFS.CallExtension("Rebuy", dataObject, OnRebuySuccess, OnRebuyPanelFail);
            }

            rebuyButton.interactable = false;
        } catch {}
    }

    /// <summary>
    /// Both outcomes only close the panel; the reply data and error text are not shown.
    /// </summary>
    public void OnRebuySuccess(SFSObject dataObject) {
        Close();
    }

    public void OnRebuyPanelFail(string error) {
        Close();
    }
}
