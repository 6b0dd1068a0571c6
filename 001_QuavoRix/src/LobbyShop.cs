/*
 * Runs the lobby cashier's agent deposit and payout screens. The deposit and withdraw buttons are
 * refused while the chip switch is on; otherwise each opens its panel. Opening the deposit screen
 * asks the server for the agent's bank entries, fills the country and bank dropdowns from them and
 * shows the chosen entry's details, and a deposit then sends an amount to that agent. The payout
 * screen collects the user's own bank details and sends a payout request. Each request adds a
 * hidden loading process, which its success or failure callback removes.
 */
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using System.Collections.Generic;

public class LobbyShop : MonoBehaviour
{
    [SerializeField]
    private ServerConnection serverConnection;
    [SerializeField]
    private Panel shopPanel;
    [SerializeField]
    private Button depositBtn;
    [SerializeField]
    private Button withdrawBtn;
    [SerializeField]
    private UISwitch cashSw;
    [SerializeField]
    private UISwitch chipSw;
    [SerializeField]
    private Panel depositPanel;
    [SerializeField]
    private Panel withdrawPanel;
    /// <summary>
    /// Holds the agent's bank entries as parallel arrays, where index i of each array describes the
    /// same entry. It stays unset until the first successful agent info reply, and the dropdown
    /// handlers read it.
    /// </summary>
    private SFSHandlers.GetAgentInfoData agentInfoData;
    [Header("Deposit")]
    public TMPro.TMP_Dropdown agentBankCountryDD;
    public TMPro.TMP_Dropdown agentBankNameDD;
    public uString agentAccNo_str;
    public uString agentBank_str;
    public uString agentBankACName_str;
    public uString agentBankAddress_str;
    public uString agentBIC_str;
    /// <summary>
    /// Guards against adding the deposit button and dropdown listeners more than once, since the
    /// open handler runs on every visit.
    /// </summary>
    private bool agentDepositButtonsAssigned;
    public Panel agentDepositScreen;
    public UIInputField agentDepositAmtUIInput;
    public UIInputField agentDepositorNameUIInput;
    private int agentId = -1;
    private string agentName = string.Empty;
    private string bankName = string.Empty;
    private string bankAccount = string.Empty;
    private string bankBic = string.Empty;
    public Button agentDepositButton;

    [Header("Payout")]
    public uNumber availPayoutBalNum;
    public UIInputField agentPayoutAmtUIInput;
    public UIInputField agentPayoutNameUIInput;
    public UIInputField agentPayoutAccNoUIInput;
    public UIInputField agentPayoutBankUIInput;
    public UIInputField agentPayoutBICUIInput;
    public Button agentPayoutButton;
    public Panel agentPayoutPanel;
    private bool agentPayoutButtonsAssigned;

    private void OnEnable()
    {
        // The payout panel is optional. Its Activated event resets the payout form each time the
        // panel opens.
        if(agentPayoutPanel != null)
        {
            agentPayoutPanel.Activated += OnAgentPayoutScreenOpen;
        }
        depositBtn.onClick.AddListener(DepositBtnClick);
        withdrawBtn.onClick.AddListener(WithdrawBtnClick);
    }

    private void OnDisable()
    {
        if (agentPayoutPanel != null)
        {
            agentPayoutPanel.Activated -= OnAgentPayoutScreenOpen;
        }
        // Removes exactly the listeners that OnEnable added, so disabling and re-enabling the
        // object never doubles them.
        depositBtn.onClick.RemoveListener(DepositBtnClick);
        withdrawBtn.onClick.RemoveListener(WithdrawBtnClick);
    }

    void DepositBtnClick()
    {
        // Deposits are only offered for cash. While the chip switch is on, an error popup replaces
        // the panel.
        if (chipSw.isOn)
        {
            Popup.Show(
                Localization.CommonStrings.errorTitle,
                Localization.GetString("chip_deposit_is_not_allowed", Localization.CommonStrings.errorMessage),
                Localization.CommonStrings.ok,
                Popup.Dismiss
            );
        }
        else
        {
            depositPanel.Activate();
            // The fields are cleared and agent info is requested again on every open, so the
            // details always come from a fresh reply.
            OnAgentDepositScreenOpen();
        }
    }

    void WithdrawBtnClick()
    {
        if (chipSw.isOn)
        {
            Popup.Show(
                Localization.CommonStrings.errorTitle,
                Localization.GetString("chip_withdraw_is_not_allowed", Localization.CommonStrings.errorMessage),
                Localization.CommonStrings.ok,
                Popup.Dismiss
            );
        }
        else
        {
            withdrawPanel.Activate();
        }
    }

    //DEPOSIT VIA AGENT

    public void OnAgentDepositScreenOpen()
    {
        agentDepositAmtUIInput.text = string.Empty;
        agentBank_str.Value = string.Empty;
        agentAccNo_str.Value = string.Empty;
        GetAgentInfo();

        if (agentDepositorNameUIInput)
        {
            agentDepositorNameUIInput.text = UserStatics.fullName.Split(' ')[0];
            agentDepositorNameUIInput.text = UserStatics.username;
        }

        // Without this flag, each visit would attach the dropdown handlers again, and one
        // selection would then refill the details several times.
        if (!agentDepositButtonsAssigned)
        {
            agentDepositButton.onClick.RemoveAllListeners();
            agentDepositButton.onClick.AddListener(OnDepositViaAgentButtonClick);
            agentDepositButtonsAssigned = true;
            if (agentBankCountryDD != null)
            {
                agentBankCountryDD.onValueChanged.AddListener(OnAgentBankCountryChanged);
            }
            if (agentBankNameDD != null)
            {
                agentBankNameDD.onValueChanged.AddListener(OnAgentBankNameChanged);
            }
        }
    }

    public void GetAgentInfo()
    {
        var sfsObject = new SFSObject();
        sfsObject.PutInt("userId", UserStatics.id);
        serverConnection.SendMessageToServerAwaited("GetAgentInfo", string.Empty, sfsObject, OnGetAgentInfoSuccess, OnGetAgentInfoFailure);
        LoadingIndicator.StaticInstance.AddProccess("gAgent", "HIDDEN");
        // The deposit button stays disabled until the agent info reply arrives. Only the success
        // callback turns it back on, so no transfer can go out without an agent id.
        agentDepositButton.interactable = false;
    }

    void OnAgentBankCountryChanged(int v)
    {
        // Reads the selected text rather than the index v. The bank list is then built from every
        // entry whose country matches. For example, countries [A, B, A] with banks [X, Y, Z] give
        // [X, Z] when A is selected.
        var _val = agentBankCountryDD.options[agentBankCountryDD.value].text;
        List<string> bankNames = new List<string>();
        for (int i = 0; i < agentInfoData.bankCountry.Length; i++)
        {
            if (agentInfoData.bankCountry[i].Equals(_val))
            {
                bankNames.Add(agentInfoData.bankName[i]);
            }
        }
        agentBankNameDD.ClearOptions();
        agentBankNameDD.AddOptions(bankNames);
        agentBankNameDD.value = 0;
        // Called directly because assigning a value equal to the current one may not raise
        // onValueChanged, and the details must still follow the new bank list.
        OnAgentBankNameChanged(0);
    }

    void OnAgentBankNameChanged(int v)
    {
        var bankCountry = agentBankCountryDD.options[agentBankCountryDD.value].text;
        var bName = agentBankNameDD.options[agentBankNameDD.value].text;

        // Picks the first entry that matches both the bank name and the country. If none matches,
        // the details shown before are left unchanged.
        for (int i = 0; i < agentInfoData.bankCountry.Length; i++)
        {
            if (agentInfoData.bankName[i].Equals(bName) && agentInfoData.bankCountry[i].Equals(bankCountry))
            {
                FillAgentDetails(i);
                break;
            }
        }
    }

    public void OnGetAgentInfoSuccess(SFSObject dataObj)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("gAgent");
        Logs.Add.Info("AgentInfoCallSuccess");
        agentInfoData = new SFSHandlers.GetAgentInfoData(dataObj);

        // Requires at least one entry, because index 0 is read here. The first entry's agent
        // becomes the target of later deposits.
        UserStatics.agentId = agentInfoData.agentId[0];

        if (agentBankCountryDD != null)
        {
            List<string> bankCountries = new List<string>();
            // Removes duplicate countries and keeps the order in which they first appear. For
            // example, [A, B, A] becomes [A, B].
            for (int i = 0; i < agentInfoData.bankCountry.Length; i++)
            {
                if (!bankCountries.Contains(agentInfoData.bankCountry[i]))
                {
                    bankCountries.Add(agentInfoData.bankCountry[i]);
                }
            }
            agentBankCountryDD.ClearOptions();
            agentBankCountryDD.AddOptions(bankCountries);
            agentBankCountryDD.value = 0;
            OnAgentBankCountryChanged(0);
        }
        // With the dropdown at 0, the selected country and bank are those of entry 0, so this
        // agrees with the dropdown chain. Without a country dropdown, this line alone fills the
        // details.
        FillAgentDetails(0);
        agentDepositButton.interactable = true;
    }

    void FillAgentDetails(int i)
    {
        agentBank_str.Value = agentInfoData.bankName[i];
        agentBankACName_str.Value = agentInfoData.bankAcName[i];
        agentAccNo_str.Value = agentInfoData.bankAcNo[i];
        agentBIC_str.Value = agentInfoData.bankSwiftBIC[i];
        agentBankAddress_str.Value = agentInfoData.bankAddress[i];
    }

    public void OnGetAgentInfoFailure(string error)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("gAgent");
        if(agentDepositScreen != null)
        {
            agentDepositScreen.Deactivate();
        }
        // The button stays disabled after a failure, so deposits are impossible until a later open
        // succeeds. The raw error is only logged and never shown to the user.
        agentDepositButton.interactable = false;
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("failed_to_load_agent_details", "Failed to load agent details"), Localization.CommonStrings.ok, Popup.Dismiss);
        Logs.Add.Info("AgentInfoCallFailed: " + error);
    }

    public void OnDepositViaAgentButtonClick()
    {
        double _amount = 0;
        try
        {
            // Parsing uses the current culture. Text that fails to parse and a value of zero or
            // below both get the same toast, so "abc", "0" and "-5" are all rejected.
            _amount = System.Double.Parse(agentDepositAmtUIInput.text);
        }
        catch
        {
            Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
            return;
        }

        if (_amount <= 0)
        {
            Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
            return;
        }
        // Sends from the user to the agent id stored by the last successful agent info reply.
        FundTransferRequest(UserStatics.agentId, UserStatics.id, _amount);
    }


    //Fund transfer
    public void FundTransferRequest(int toId, int fromId, double amount)
    {
        var sfsObject = new SFSObject();
        sfsObject.PutInt("fromUserId", fromId);
        sfsObject.PutInt("toUserId", toId);
        // The amount travels as a string formatted in the invariant culture, not as a double.
        sfsObject.PutUtfString("amount", amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
        serverConnection.SendMessageToServerAwaited("DepositAmount", string.Empty, sfsObject, OnFundTransferRequestSuccess, OnFundTransferRequestFailure);
        LoadingIndicator.StaticInstance.AddProccess("fundTransfer", "HIDDEN");
    }

    void OnFundTransferRequestSuccess(SFSObject dataObj)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("fundTransfer");
        // The reply's reqId is only logged as a reference number. The user sees a generic success
        // popup.
        var id = dataObj.GetInt("reqId");
        Logs.Add.Info("Transfer Request Success.\nRef. No.:" + id);
        depositPanel.Deactivate();
        Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("transfer_request_sent_success", "Tansfer request successfully sent."), Localization.CommonStrings.ok, Popup.Dismiss);
    }

    void OnFundTransferRequestFailure(string error)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("fundTransfer");
        Logs.Add.Info("Transfer Request Failed.\n" + error);
        // The server's error text is used as a localization key. When no translation exists, the
        // generic error message is shown instead.
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);

    }



    //AGENT PAYOUT

    public void OnAgentPayoutScreenOpen()
    {
        print("OnAgentPayoutScreenOpen");
        // All payout fields are emptied each time the panel activates. The submit listener,
        // though, is attached only once.
        agentPayoutAmtUIInput.text = string.Empty;
        agentPayoutNameUIInput.text = string.Empty;
        agentPayoutAccNoUIInput.text = string.Empty;
        agentPayoutBankUIInput.text = string.Empty;
        agentPayoutBICUIInput.text = string.Empty;

        if (!agentPayoutButtonsAssigned)
        {
            agentPayoutButton.onClick.RemoveAllListeners();
            agentPayoutButton.onClick.AddListener(OnPayoutViaAgentButtonClick);
            agentPayoutButtonsAssigned = true;
        }
    }

    void OnCashierUpdate()
    {
        // Copies the cashier's available cash balance into the payout balance display.
        availPayoutBalNum.Value = Cashier.availableCashBalance;
    }

    public void OnPayoutViaAgentButtonClick()
    {
        double _amount = 0;

        try
        {
            _amount = System.Double.Parse(agentPayoutAmtUIInput.text);
        }
        catch
        {
            Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
            return;
        }

        if (_amount <= 0)
        {
            Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
            return;
        }

        // The account name, account number and bank are required. The BIC field is not checked
        // here.
        if (string.IsNullOrEmpty(agentPayoutNameUIInput.text) || string.IsNullOrEmpty(agentPayoutAccNoUIInput.text) || string.IsNullOrEmpty(agentPayoutBankUIInput.text))
        {
            Toast.Show(Localization.GetString("enter_all_fields", "Enter all fields"));
            return;
        }

        var sfsObject = new SFSObject();
        sfsObject.PutInt("fromUserId", UserStatics.id);
        // Parses the same text that already passed the checks above, so it yields the same amount.
        sfsObject.PutDouble("requestAmount", double.Parse(agentPayoutAmtUIInput.text));
        sfsObject.PutUtfString("acName", agentPayoutNameUIInput.text);
        sfsObject.PutUtfString("bankName", agentPayoutBankUIInput.text);
        sfsObject.PutUtfString("acNo", agentPayoutAccNoUIInput.text);

        if (!string.IsNullOrEmpty(agentPayoutBankUIInput.text))
        {
            sfsObject.PutUtfString("bankSwiftBIC", agentPayoutBICUIInput.text);
        }

        // Payouts are always requested as real money.
        sfsObject.PutUtfString("moneyType", "real_money");

        serverConnection.SendMessageToServerAwaited("Payout", string.Empty, sfsObject, OnAgentPayout, OnAgentPayoutFail);

        LoadingIndicator.StaticInstance.AddProccess("payout", "HIDDEN");
    }

    void OnAgentPayout(SFSObject dataObj)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("payout");
        // The withdraw panel closes only when the user dismisses the success popup, not when the
        // reply arrives.
        Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("request_has_sent_to_your_agent", "Request has been sent to your agent."), Localization.CommonStrings.ok, () =>
        {
            Popup.Dismiss();
            withdrawPanel.Deactivate();
        });
    }

    void OnAgentPayoutFail(string error)
    {
        LoadingIndicator.StaticInstance.RemoveProccess("payout");
        // As with deposits, the error string is tried as a localization key, with the generic
        // message as fallback.
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage),
            Localization.CommonStrings.ok, Popup.Dismiss);
    }
}
