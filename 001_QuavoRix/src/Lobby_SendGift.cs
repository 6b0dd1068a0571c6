/*
 * Drives a gift panel that transfers real-money balance to another player by username and offers
 * share-style invites. Opening the transfer panel shows the cached balance and asks the cashier to
 * refresh, and the cashier's start and finish events disable and re-enable the transfer button
 * around that refresh. A click is checked locally before a server extension request is sent.
 * transferPending then keeps the button locked until the request succeeds or fails, even if a
 * cashier refresh finishes in between.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lobby_SendGift : MonoBehaviour
{
    public LoadingIndicator loadingIndicator;
    public Panel sendGiftPanel;

    public Button closeButton;
    public Button sendButton;

    [Header("Transfer Funds")]
    public Button transferFundButton;
    public Text availableAmtText;
    public InputField transferAmtField;
    public InputField transferPlayerIdField;
    public Panel transferFundsPanel;

    string msg = "Install the greatest poker game yet! JALRAVO!!";
    string link = "http://www.poker-studio.example";
    /// <summary>
    /// Set while a FundTransfer request is in flight; OnCashierUpdateFinish reads it so a balance
    /// refresh cannot re-enable the button mid-transfer.
    /// </summary>
    bool transferPending;
    private void OnEnable()
    {
        Cashier.CashierUpdateStarted += OnCashierUpdateStart;
        Cashier.CashierUpdateFinished += OnCashierUpdateFinish;
        if (transferFundsPanel != null)
        {
            transferFundsPanel.Activated += OnTransferScreenOpen;
        }
        if (transferFundButton != null)
        {
            transferFundButton.onClick.AddListener(OnTransferFundBtnClick);
        }
    }
    private void OnDisable()
    {
        Cashier.CashierUpdateStarted -= OnCashierUpdateStart;
        Cashier.CashierUpdateFinished -= OnCashierUpdateFinish;
        if (transferFundsPanel != null)
        {
            transferFundsPanel.Activated -= OnTransferScreenOpen;
        }
        if (transferFundButton != null)
        {
            transferFundButton.onClick.RemoveListener(OnTransferFundBtnClick);
        }
    }

    /// <summary>
    /// Any text that fails to parse, including an empty field, reads as 0, which the click handler
    /// treats as no amount entered; for example "abc" gives 0 and the "Enter amount" toast.
    /// </summary>
    double tranferAmt
    {
        get
        {
            try
            {
                return double.Parse(transferAmtField.text);
            }
            catch
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Shows the last known balance at once, then starts a refresh whose finish event overwrites
    /// the text with the updated figure.
    /// </summary>
    void OnTransferScreenOpen()
    {
        availableAmtText.text = Cashier.availableCashBalance.ToFormattedString(true);
        Cashier.UpdateInfo();
    }

    void OnCashierUpdateStart()
    {
        // The button stays disabled while the cashier refresh runs, and OnCashierUpdateFinish
        // re-enables it unless a transfer is still pending.
        transferFundButton.interactable = false;
    }
    void OnCashierUpdateFinish()
    {
        availableAmtText.text = Cashier.availableCashBalance.ToFormattedString(true);
        transferFundButton.interactable = !transferPending;
    }
    public void OnTransferFundBtnClick()
    {
        // Checks run in order and stop at the first failure: a positive amount, then an amount not
        // above the available balance (50 against a balance of 40 is rejected), then a non-empty
        // player id.
        if (tranferAmt <= 0)
        {
            Toast.Show(Localization.GetStringFormat("enterX", "Enter {0}", "amount"));
            return;
        }
        if (tranferAmt > Cashier.availableCashBalance)
        {
            Toast.Show(Localization.GetString("you_do_not_have_enough_balance", "You don't have enough balance to transfer entered amount"));
            return;
        }
        if (string.IsNullOrEmpty(transferPlayerIdField.text))
        {
            Toast.Show(Localization.GetStringFormat("enterX", "Enter {0}", "player_id"));
            return;
        }

        FundTransfer(tranferAmt, transferPlayerIdField.text);
    }

    void FundTransfer(double amt, string toPlayer)
    {
        var reqObj = new Sfs2X.Entities.Data.SFSObject();
        reqObj.PutUtfString("fromUserName", UserStatics.username);
        reqObj.PutUtfString("toUserName", toPlayer);
        reqObj.PutUtfString("moneyType", "real_money");
        // Formatted with the invariant culture so the server receives a dot decimal separator;
        // 12.5 becomes "12.5".
        reqObj.PutUtfString("amount", amt.ToString(System.Globalization.CultureInfo.InvariantCulture));
        SFS.CallExtension("FundTransfer", reqObj, OnFundTransfer, OnFundTransferFail);
        transferFundButton.interactable = false;
        transferPending = true;
    }

    void OnFundTransfer(Sfs2X.Entities.Data.SFSObject dataObj)
    {
        transferPending = false;
        transferFundButton.interactable = true;
        // On success the inputs are cleared, while the failure handler below leaves them filled so
        // the same transfer can be sent again.
        transferPlayerIdField.text = string.Empty;
        transferAmtField.text = string.Empty;
        Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("successfully_transferred", "Successfully transferred"),
           Localization.CommonStrings.ok, Popup.Dismiss);
    }
    void OnFundTransferFail(string error)
    {
        transferPending = false;
        transferFundButton.interactable = true;
        // The server's error string is used as a localization key, with the generic error message
        // as the fallback text.
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage),
           Localization.CommonStrings.ok, Popup.Dismiss);
    }


    public void SMSInvite()
    {
        // Exceptions from the native share call are caught and their message shown in a popup
        // instead of propagating; EmailInvite does the same.
        try
        {
            NativeShare.SendSMS(string.Empty, msg);
        }
        catch (System.Exception ex)
        {
            Popup.Show("e", ex.Message, "Ok", Popup.Dismiss);
        }
    }

    public void EmailInvite()
    {
        try
        {
            NativeShare.SendEmail(string.Empty, "JalraVo!", msg);
        }
        catch (System.Exception ex)
        {
            Popup.Show("e", ex.Message, "Ok", Popup.Dismiss);
        }
    }


    public void FBInvite()
    {
        FBWrapper.FeedShare(link, "JalraVo!", "Best Poker Game!", msg, null, null);
    }

}
