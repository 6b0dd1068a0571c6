/*
 * Drives the lobby cashier and shop screens. It copies the static Cashier balances into on-screen
 * texts and number widgets, and chooses whether an item is bought from the account balance or
 * through a payment gateway. It sends transfer, purchase, agent-info and payout requests as
 * SmartFox extension calls. Each request registers a named process with the loading indicator, and
 * both its success and failure callbacks remove that same name before showing a localized popup.
 * The deposit and payout screens are wired through their panels' Activated events, and opening the
 * deposit screen fetches agent bank details that fill the country and bank dropdowns and the agent
 * fields.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using Logs;
using SFSHandlers;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class Lobby_Shop : MonoBehaviour
{
	public LoadingIndicator loadingIndicator;

    [Header("Cashier")]
    public Panel cashierPanel;
    /// <summary>
    /// Each balance kind has a pair of arrays, Text for the formatted string and uNumber for the
    /// raw value, and OnGetCashierDetails fills both.
    /// </summary>
    public Text[] totalBalanceTexts;
    public Text[] availBalanceTexts;
    public Text[] pendingBalanceTexts;
    public Text[] chipBalanceTexts;
    public Text[] goldBalalnceTexts;
    public Text[] ticketBalanceTexts;

    public uNumber[] totalBalanceTextsNum;
    public uNumber[] availBalanceTextsNum;
    public uNumber[] pendingBalanceTextsNum;
    public uNumber[] chipBalanceTextsNum;
    public uNumber[] goldBalalnceTextsNum;
    public uNumber[] ticketBalanceTextsNum;

    [Header("BuyItem")]
    public GameObject BuyItemPopup_Balance;
    public ShopItem BalanceBuyItem;

    public GameObject BuyItemPopup_Gateway;
    public ShopItem GatewayBuyItem;

    /// <summary>
    /// Set by OnGetAgentInfoSuccess; the dropdown handlers and FillAgentDetails index into its
    /// parallel arrays, so they depend on that call having run.
    /// </summary>
    GetAgentInfoData agentInfoData;
    int agentId = -1;

    [Header("Deposit")]
    public Panel agentDepositPanel;
    public Dropdown agentBankCountryDD;
    public Dropdown agentBankNameDD;
    public Text agentNameText;
    public Text agentAccNoText;
    public Text agentBankText;
    public Text agentBankAddressText;
    public Text agentBICText;
    public uString agentName_str;
    public uString agentAccNo_str;
    public uString agentBank_str;
    public uString agentBankAddress_str;
    public uString agentBIC_str;
    string agentName = string.Empty;
    string bankName = string.Empty;
    string bankAccount = string.Empty;
    string bankBic = string.Empty;
    /// <summary>
    /// Guards against adding the deposit button and dropdown listeners again each time the deposit
    /// panel opens, which would send one request per added listener on a single click.
    /// </summary>
    bool agentDepositButtonsAssigned;

    public GameObject agentDepositScreen;
    public InputField agentDepositAmtInput;
    public InputField agentDepositorNameInput;
    public UIInputField agentDepositAmtUIInput;
    public UIInputField agentDepositorNameUIInput;
    public Button agentDepositButton;

    [Header("Payout")]
    public Panel agentPayoutPanel;
    public Text availPayoutBalText;
    public uNumber availPayoutBalNum;
    public InputField agentPayoutAmtInput;
    public InputField agentPayoutNameInput;
    public InputField agentPayoutAccNoInput;
    public InputField agentPayoutBankInput;
    public InputField agentPayoutBICInput;
    public UIInputField agentPayoutAmtUIInput;
    public UIInputField agentPayoutNameUIInput;
    public UIInputField agentPayoutAccNoUIInput;
    public UIInputField agentPayoutBankUIInput;
    public UIInputField agentPayoutBICUIInput;

    public Button agentPayoutButton;
    bool agentPayoutButtonsAssigned;

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps exactly one handler per panel while
	/// this component is active; without the removal, re-enabling would run the screen setup twice
	/// on each open.
	/// </summary>
	void OnEnable()
	{
		if(agentPayoutPanel != null)
			agentPayoutPanel.Activated += OnAgentPayoutScreenOpen;
		if(agentDepositPanel != null)
			agentDepositPanel.Activated += OnAgentDepositScreenOpen;
	}
	void OnDisable()
	{
		if(agentPayoutPanel != null)
			agentPayoutPanel.Activated -= OnAgentPayoutScreenOpen;
		if(agentDepositPanel != null)
			agentDepositPanel.Activated -= OnAgentDepositScreenOpen;
	}

	/// <summary>
	/// Only reads the values already held in Cashier and fetches nothing itself. Most Text slots
	/// are skipped when empty, but every slot of the uNumber arrays must be assigned.
	/// </summary>
	public void OnGetCashierDetails()
	{
		print(totalBalanceTexts.Length);
		for(int i=0; i < totalBalanceTexts.Length; i++)
		{
			if(totalBalanceTexts[i])
				totalBalanceTexts[i].text = Cashier.totalCashBalance.ToFormattedString();
		}
		for(int i=0; i < totalBalanceTextsNum.Length; i++)
		{
			totalBalanceTextsNum[i].Value = Cashier.totalCashBalance;
		}

		for(int i=0; i < availBalanceTexts.Length; i++)
		{
			availBalanceTexts[i].text = Cashier.availableCashBalance.ToFormattedString();
		}

		for(int i=0; i < pendingBalanceTexts.Length; i++)
		{
			if(pendingBalanceTexts[i])
				pendingBalanceTexts[i].text = Cashier.pendingCashBalance.ToFormattedString();
		}

		for(int i=0; i < chipBalanceTexts.Length; i++)
		{
			if(chipBalanceTexts[i])
				chipBalanceTexts[i].text = Cashier.chipBalance.ToFormattedString();
		}

		for(int i=0; i < goldBalalnceTexts.Length; i++)
		{
			if(goldBalalnceTexts[i])
				goldBalalnceTexts[i].text = Cashier.goldBalalnce.ToFormattedString();
		}

		for(int i=0; i < ticketBalanceTexts.Length; i++)
		{
			if(ticketBalanceTexts[i])
				ticketBalanceTexts[i].text = Cashier.ticketBalance.ToFormattedString();
		}


		for(int i=0; i < pendingBalanceTextsNum.Length; i++)
		{
			pendingBalanceTextsNum[i].Value = Cashier.pendingCashBalance;
		}
		for(int i=0; i < chipBalanceTextsNum.Length; i++)
		{
			chipBalanceTextsNum[i].Value = Cashier.chipBalance;
		}
		for(int i=0; i < goldBalalnceTextsNum.Length; i++)
		{
			goldBalalnceTextsNum[i].Value = Cashier.goldBalalnce;
		}
		for(int i=0; i < ticketBalanceTextsNum.Length; i++)
		{
			ticketBalanceTextsNum[i].Value = Cashier.ticketBalance;
		}
		
	}

	/// <summary>
	/// The amount is sent as a string formatted with the invariant culture, so 1234.5 becomes
	/// "1234.5" on every device locale, including those that use a comma as the decimal separator.
	/// </summary>
	public void FundTransferRequest(int toId, int fromId, double amount)
	{
		
		SFSObject dataObj = new SFSObject();
        dataObj.PutInt("fromUserId", fromId);
        dataObj.PutInt("toUserId", toId);
        dataObj.PutUtfString("amount", amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
        SFS.CallExtension("DepositAmount", dataObj, OnFundTransferRequestSuccess, OnFundTransferRequestFailure);
		loadingIndicator.AddProccess("fundTransfer", "HIDDEN");
	}
	void OnFundTransferRequestSuccess(ISFSObject dataObj)
	{
		loadingIndicator.RemoveProccess("fundTransfer");
		// The server's request id is shown to the user as the reference number.
		int refNo = dataObj.GetInt("reqId");
		
		Logs.Add.Info("Transfer Request Success.\nRef. No.:" + refNo);
		Popup.Show(Localization.CommonStrings.successTitle, string.Format("{0}\n{1} : {2}",
			Localization.GetString("transfer_request_sent_success", "Tansfer request successfully sent."),
			Localization.GetString("ref_no", "Ref No."), 
			refNo),
			Localization.CommonStrings.ok, Popup.Dismiss
			);
	}
	void OnFundTransferRequestFailure(string error)
	{
		loadingIndicator.RemoveProccess("fundTransfer");
		Logs.Add.Info("Transfer Request Failed.\n" + error);
		// The server error string is used as a localization key, and the generic error message is
		// passed as the fallback for keys without a translation.
		Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}


	/// <summary>
	/// Equal funds are enough: with an available balance of 100, a price of 100 opens the balance
	/// popup, while a price of 100.01 opens the gateway popup.
	/// </summary>
	public void InitiateItemPurchase(ShopItem item)
	{
		if(Cashier.availableCashBalance >= item.effectivePrice.Value)
			OpenBalanceBuyPopup(item);
		else
			OpenGatewayBuyPopup(item);
	}

	public void OpenBalanceBuyPopup(ShopItem item)
    {
        BalanceBuyItem.Populate(item);
        BuyItemPopup_Balance.SetActive(true);
    }
    public void OpenGatewayBuyPopup(ShopItem item)
    {
        GatewayBuyItem.Populate(item);
        BuyItemPopup_Gateway.SetActive(true);
    }

    /// <summary>
    /// Reads the item held by BalanceBuyItem, so OpenBalanceBuyPopup must have populated it first.
    /// </summary>
    public void ConfirmItemPurchaseFromBalance()
    {
        BuyItemPopup_Balance.SetActive(false);
        RequestAddItemToInventory(BalanceBuyItem.id, true, BalanceBuyItem.effectivePrice.Value);
    }
    /// <summary>
    /// payMethod "my_account" is the same value MyItemData.sharable checks, so only balance
    /// purchases can later count as sharable. The price is narrowed to float for the itemAmt field.
    /// </summary>
    void RequestAddItemToInventory(int itemId, bool fromBalance, double amount)
    {
        SFSObject dataObj = new SFSObject();
        dataObj.PutInt("userId", UserStatics.id);
        dataObj.PutInt("itemId", itemId);
        dataObj.PutFloat("itemAmt", (float)amount);
        dataObj.PutUtfString("payMethod", fromBalance ? "my_account" : "Gateway");
        SFS.CallExtension("AddItemToInventory", dataObj, OnAddItemToInventory, OnAddItemToInventoryFail);
		Debug.Log("Ext Request: AddItemToInventory\n" + dataObj.GetDump());

		loadingIndicator.AddProccess("addItem", "HIDDEN");
    }
    void OnAddItemToInventory(ISFSObject dataObject)
    {
		loadingIndicator.RemoveProccess("addItem");
        Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("item_purchased_successfully", "Item purchased successfully"), Localization.CommonStrings.ok, Popup.Dismiss);
    }
    void OnAddItemToInventoryFail(string error)
    {
		loadingIndicator.RemoveProccess("addItem");
        Popup.Show(Localization.CommonStrings.errorTitle,  Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
    }

    /// <summary>
    /// Resets the amount to "0" and prefills the depositor name, then adds the listeners once and
    /// requests agent details. The optional InputField and UIInputField pairs are each checked
    /// before use.
    /// </summary>
    public void OnAgentDepositScreenOpen()
    {
		if(agentDepositAmtInput)
			agentDepositAmtInput.text = "0";
		if(agentDepositAmtUIInput)
			agentDepositAmtUIInput.text = "0";
		if(agentDepositorNameInput)
			agentDepositorNameInput.text = UserStatics.fullName.Split(' ')[0];
		if(agentDepositorNameUIInput)
			agentDepositorNameUIInput.text = UserStatics.fullName.Split(' ')[0];
		if(agentDepositorNameInput)
			agentDepositorNameInput.text = UserStatics.username;
		if(agentDepositorNameUIInput)
			agentDepositorNameUIInput.text = UserStatics.username;

        if(!agentDepositButtonsAssigned)
        {
            agentDepositButton.onClick.AddListener(OnDepositViaAgentButtonClick);
            agentDepositButtonsAssigned = true;

			if(agentBankCountryDD != null)
				agentBankCountryDD.onValueChanged.AddListener(OnAgentBankCountryChanged);
			if(agentBankNameDD != null)
				agentBankNameDD.onValueChanged.AddListener(OnAgentBankNameChanged);
        }

		// Runs on every open, so the agent details are refreshed each time the screen is shown.
		GetAgentInfo();
    }

	#region GetAgentInfo
	public void GetAgentInfo()
	{
		SFSObject sfsObject = new SFSObject();
		sfsObject.PutInt("userId", UserStatics.id);

		SFS.CallExtension("GetAgentInfo", sfsObject, OnGetAgentInfoSuccess, OnGetAgentInfoFailure);

		loadingIndicator.AddProccess("gAgent", "HIDDEN");

		// The deposit button stays disabled until OnGetAgentInfoSuccess enables it, so no transfer
		// can be sent before the agent id is known.
		agentDepositButton.interactable = false;
		
	}
	/// <summary>
	/// The index argument is ignored and the selection is re-read from the dropdown. For example,
	/// with countries [X, X, Y] and banks [A, B, C], choosing X lists A and B.
	/// </summary>
	void OnAgentBankCountryChanged(int v)
	{
		string  country = agentBankCountryDD.options[agentBankCountryDD.value].text;
        List<string> banks = new List<string>();
        for (int i = 0; i < agentInfoData.bankCountry.Length; i++)
        {
            if (agentInfoData.bankCountry[i].Equals(country))
            {
                banks.Add(agentInfoData.bankName[i]);
            }
        }
        agentBankNameDD.ClearOptions();
        agentBankNameDD.AddOptions(banks);
		agentBankNameDD.value = 0;
		// The handler is called directly because assigning value 0 raises onValueChanged only when
		// the index actually changes, and the details must refresh even when it stays at 0.
		OnAgentBankNameChanged(0);
	}

	/// <summary>
	/// Matches on both bank and country, so a bank name that appears under two countries resolves
	/// to the entry of the selected country. Only the first match is used.
	/// </summary>
	void OnAgentBankNameChanged(int v)
	{
		string country = agentBankCountryDD.options[agentBankCountryDD.value].text;
		string bank = agentBankNameDD.options[agentBankNameDD.value].text;
		for(int i=0; i < agentInfoData.bankCountry.Length; i++)
		{
			if(agentInfoData.bankName[i].Equals(bank) && agentInfoData.bankCountry[i].Equals(country))
			{
				FillAgentDetails(i);
				break;
			}

		}
	}
	
	public void OnGetAgentInfoSuccess(SFSObject dataObj)
	{
		
		loadingIndicator.RemoveProccess("gAgent");
		Logs.Add.Info("AgentInfoCallSuccess");
		agentInfoData = new SFSHandlers.GetAgentInfoData(dataObj);
		// Index 0 is read, so the response must hold at least one agent entry. This id becomes the
		// recipient of deposits in OnDepositViaAgentButtonClick.
		UserStatics.agentId = agentInfoData.agentId[0];
		if(agentBankCountryDD != null)
		{
			// Builds a list of unique countries in first-seen order, so [X, Y, X] gives the
			// options X and Y.
			List<string> options = new List<string>();
			for(int i=0; i < agentInfoData.bankCountry.Length; i++)
			{
				if(!options.Contains(agentInfoData.bankCountry[i]))
					options.Add(agentInfoData.bankCountry[i]);
			}
			agentBankCountryDD.ClearOptions();
			agentBankCountryDD.AddOptions(options);
			agentBankCountryDD.value = 0;
			OnAgentBankCountryChanged(0);
		}
		
		// Fills entry 0 even when no country dropdown is assigned and the dropdown path above did
		// not run.
		FillAgentDetails(0);
		agentDepositButton.interactable = true;
	}

	/// <summary>
	/// Copies the same index i from each parallel array into both the Text labels and the uString
	/// values. Only the address Text is optional.
	/// </summary>
	void FillAgentDetails(int i)
	{
		agentNameText.text = agentInfoData.agentName[i];
		agentBankText.text = agentInfoData.bankName[i];
		agentAccNoText.text = agentInfoData.bankAcNo[i];
		agentBICText.text = agentInfoData.bankSwiftBIC[i];

		agentName_str.Value = agentInfoData.agentName[i];
		agentBank_str.Value = agentInfoData.bankName[i];
		agentAccNo_str.Value = agentInfoData.bankAcNo[i];
		agentBIC_str.Value = agentInfoData.bankSwiftBIC[i];
		agentBankAddress_str.Value = agentInfoData.bankAddress[i];

		if(agentBankAddressText != null)
			agentBankAddressText.text = agentInfoData.bankAddress[i];
	}

	public void OnGetAgentInfoFailure(string error)
	{
		loadingIndicator.RemoveProccess("gAgent");
		// On failure the deposit screen is hidden and the button is left disabled, so the user
		// cannot deposit without agent details.
		if (agentDepositScreen != null)
			agentDepositScreen.SetActive(false);

		agentDepositButton.interactable = false;
		Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString("failed_to_load_agent_details", "Failed to load agent details"), Localization.CommonStrings.ok, Popup.Dismiss);
		Logs.Add.Info("AgentInfoCallFailed: " + error);
	}
	#endregion


	#region Deposit funds via agent
	/// <summary>
	/// The InputField is preferred when assigned; otherwise the UIInputField is read. An unparsable
	/// amount or one of zero or less shows a toast and sends nothing.
	/// </summary>
	public void OnDepositViaAgentButtonClick()
	{
		double amt = 0;
		try {
			if(agentDepositAmtInput)
				amt = double.Parse(agentDepositAmtInput.text);
			else
				amt = double.Parse(agentDepositAmtUIInput.text);
		}
		catch 
		{
			Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
			return;
		}

		if (amt <= 0) {
			Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
			return;
		}

		// Transfers from the user's own id to the agent id stored by OnGetAgentInfoSuccess.
		FundTransferRequest(UserStatics.agentId, UserStatics.id, amt);
	}
	#endregion

	#region Agent Payout
	/// <summary>
	/// Refreshes the cashier data and clears both input sets with no null checks, so every payout
	/// InputField and UIInputField must be assigned. The button listener is added only once.
	/// </summary>
	public void OnAgentPayoutScreenOpen()
	{
		print("OnAgentPayoutScreenOpen");
         Cashier.UpdateInfo(); 

		agentPayoutAmtInput.text = "0";
		agentPayoutNameInput.text = string.Empty;
		agentPayoutAccNoInput.text = string.Empty;
		agentPayoutBankInput.text = string.Empty;
		agentPayoutBICInput.text = string.Empty;

		agentPayoutAmtUIInput.text = "0";
		agentPayoutNameUIInput.text = string.Empty;
		agentPayoutAccNoUIInput.text = string.Empty;
		agentPayoutBankUIInput.text = string.Empty;
		agentPayoutBICUIInput.text = string.Empty;

		if(!agentPayoutButtonsAssigned)
		{
			agentPayoutButton.onClick.AddListener(OnPayoutViaAgentButtonClick);
			agentPayoutButtonsAssigned = true;
		}
	}

	void OnCashierUpdate()
    {
        availPayoutBalText.text = Cashier.availableCashBalance.ToString();
        availPayoutBalNum.Value = Cashier.availableCashBalance;
    }
	/// <summary>
	/// Checks run in order: the amount must parse, then be above zero, then all four bank fields
	/// must be non-empty. Only then is a Payout request sent.
	/// </summary>
	public void OnPayoutViaAgentButtonClick()
	{
		double amt = 0;
		print(agentPayoutAmtInput.text);
		try {
			if(agentPayoutAmtInput)
				amt = double.Parse(agentPayoutAmtInput.text);
			else
				amt = double.Parse(agentPayoutAmtUIInput.text);
		}
		catch 
		{
			Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
			return;
		}

		if (amt <= 0) {
			Toast.Show(Localization.GetStringFormat("enterValidX", "Please enter valid {0}", "amount"));
			return;
		}

		// The InputField set is used when the name InputField is assigned, and the UIInputField
		// set otherwise. The amount field was chosen separately above, by whether the amount
		// InputField is assigned.
		if(agentPayoutNameInput)
		{
			if(string.IsNullOrEmpty(agentPayoutNameInput.text) || string.IsNullOrEmpty(agentPayoutAccNoInput.text) || string.IsNullOrEmpty(agentPayoutBankInput.text) || string.IsNullOrEmpty(agentPayoutBICInput.text))
			{
				Toast.Show(Localization.GetString("enter_all_fields", "Enter all fields"));
				return;
			}
			SFSObject dataObj = new SFSObject();
			dataObj.PutInt("fromUserId", UserStatics.id);
			dataObj.PutDouble("requestAmount", double.Parse(agentPayoutAmtInput.text));
			dataObj.PutUtfString("acName", agentPayoutNameInput.text);
			dataObj.PutUtfString("bankName", agentPayoutBankInput.text);
			dataObj.PutUtfString("acNo", agentPayoutAccNoInput.text);
			dataObj.PutUtfString("bankSwiftBIC", agentPayoutBICInput.text);
			// Every payout from this screen is sent with the fixed money type "real_money".
			dataObj.PutUtfString("moneyType", "real_money");
			SFS.CallExtension("Payout", dataObj, OnAgentPayout, OnAgentPayoutFail);

			loadingIndicator.AddProccess("payout", "HIDDEN");
		}
		else
		{
			if(string.IsNullOrEmpty(agentPayoutNameUIInput.text) || string.IsNullOrEmpty(agentPayoutAccNoUIInput.text) || string.IsNullOrEmpty(agentPayoutBankUIInput.text) || string.IsNullOrEmpty(agentPayoutBICUIInput.text))
			{
				Toast.Show(Localization.GetString("enter_all_fields", "Enter all fields"));
				return;
			}
			SFSObject dataObj = new SFSObject();
			dataObj.PutInt("fromUserId", UserStatics.id);
			dataObj.PutDouble("requestAmount", double.Parse(agentPayoutAmtUIInput.text));
			dataObj.PutUtfString("acName", agentPayoutNameUIInput.text);
			dataObj.PutUtfString("bankName", agentPayoutBankUIInput.text);
			dataObj.PutUtfString("acNo", agentPayoutAccNoUIInput.text);
			dataObj.PutUtfString("bankSwiftBIC", agentPayoutBICUIInput.text);
			dataObj.PutUtfString("moneyType", "real_money");
			SFS.CallExtension("Payout", dataObj, OnAgentPayout, OnAgentPayoutFail);

			loadingIndicator.AddProccess("payout", "HIDDEN");
		}
		
		
	}

	void OnAgentPayout(ISFSObject dataObj)
	{
		// Removes the same "payout" process name that both send branches registered.
		loadingIndicator.RemoveProccess("payout");
		Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("request_has_sent_to_your_agent", "Request has been sent to your agent."), Localization.CommonStrings.ok, Popup.Dismiss);
	}

	void OnAgentPayoutFail(string error)
	{
		loadingIndicator.RemoveProccess("payout");
		Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}

	#endregion
}
