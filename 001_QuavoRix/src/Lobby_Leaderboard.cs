/*
 * Runs a leaderboard screen: toggles or switches pick a scope (global or friends) and a ranking
 * type, GetLeaderboard turns that choice into two sorting ids and sends them to a server
 * extension, and the success or failure callback fills the list and the top-ranked slots. The
 * loadingProcesses counter is shared by the request and both callbacks, blocks a second request
 * while one is pending and drives the loading indicator. Each callback ends by calling
 * GetLeaderboard again, so a selection changed during loading is fetched once the reply arrives.
 * Event hooks are attached in OnEnable and detached in OnDisable.
 */
using System;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class Lobby_Leaderboard : MonoBehaviour
{
	public GameObject loadingIndicator;

	[HideInInspector] public int m_loadingProcesses;

	public int loadingProcesses
	{
		get {return m_loadingProcesses;}
		// A value of zero or below hides the indicator and is clamped to zero, so an extra
		// decrement cannot leave the counter negative.
		set
		{
			m_loadingProcesses = value;
			if(m_loadingProcesses > 0)
				loadingIndicator.SetActive(true);
			else
			{
				loadingIndicator.SetActive(false);
				m_loadingProcesses = 0;
			}
		}
	}

	public Panel leaderboardPanel;

	public Toggle globalToggle, friendsToggle;
	public Toggle handsLeadersToggle, potLeadersToggle, chipsLeadersToggle;
	public UISwitch handsLeadersSwitch, potLeadersSwitch, chipsLeadersSwitch;

	private bool buttonsInitialized;

	/// <summary>
	/// Both arrays are indexed by sortingId2 (1 hands, 2 pot, 3 chips); entry 0 only fills the slot
	/// below the first id.
	/// </summary>
	private string[] leaderboardDataTitlesKey = new string[] {string.Empty, "hands_won", "biggest_pot", "most_chips"};
	private string[] leaderboardDataTitles = new string[] {string.Empty, "HANDS WON", "BIGGEST POT", "MOST CHIPS"};
	public uString leaderboardDataTitle;
	/// <summary>
	/// Ids of the last request sent; GetLeaderboard compares against them to skip a repeat request.
	/// </summary>
	private int lastsortingId1 = 1, lastsortingId2 = 1;

	public LeaderboardItem myEntry;
	public LeaderboardItem[] rankedEntries;

	public UIList leaderboardList;
	public int listStartRank;

	public Text listStatusText;

	public Color[] listeItemsBgColors;

	private void OnEnable()
	{
		// The flag keeps repeated enables from subscribing the same handlers twice.
		if(!buttonsInitialized)
		{
			leaderboardPanel.Activated += OnLeaderboardScreenOpen;

			globalToggle.onValueChanged.AddListener(OnAnyToggleValChange);
			friendsToggle.onValueChanged.AddListener(OnAnyToggleValChange);

			if(handsLeadersToggle != null)
				handsLeadersToggle.onValueChanged	.AddListener(OnAnyToggleValChange);
			if(potLeadersToggle != null)
				potLeadersToggle.onValueChanged		.AddListener(OnAnyToggleValChange);
			if(chipsLeadersToggle != null)
				chipsLeadersToggle.onValueChanged	.AddListener(OnAnyToggleValChange);

			if(handsLeadersSwitch != null)
				handsLeadersSwitch.SwitchedOn	+= OnTypeSwitchChanged;
			if(potLeadersSwitch != null)
				potLeadersSwitch.SwitchedOn		+= OnTypeSwitchChanged;
			if(chipsLeadersSwitch != null)
				chipsLeadersSwitch.SwitchedOn	+= OnTypeSwitchChanged;

			buttonsInitialized = true;
		}

		Localization.CurrentLanguageUpdated += Localization_CurrentLanguageUpdated;
	}

	private void OnDisable()
	{
		if(buttonsInitialized)
		{
			leaderboardPanel.Activated -= OnLeaderboardScreenOpen;

			globalToggle.onValueChanged	.RemoveListener(OnAnyToggleValChange);
			friendsToggle.onValueChanged.RemoveListener(OnAnyToggleValChange);

			if(handsLeadersToggle != null)
				handsLeadersToggle.onValueChanged	.RemoveListener(OnAnyToggleValChange);
			if(potLeadersToggle != null)
				potLeadersToggle.onValueChanged		.RemoveListener(OnAnyToggleValChange);
			if(chipsLeadersToggle != null)
				chipsLeadersToggle.onValueChanged	.RemoveListener(OnAnyToggleValChange);

			if(handsLeadersSwitch != null)
				handsLeadersSwitch.SwitchedOn	-= OnTypeSwitchChanged;
			if(potLeadersSwitch != null)
				potLeadersSwitch.SwitchedOn		-= OnTypeSwitchChanged;
			if(chipsLeadersSwitch != null)
				chipsLeadersSwitch.SwitchedOn	-= OnTypeSwitchChanged;

			buttonsInitialized = false;
		}

		Localization.CurrentLanguageUpdated -= Localization_CurrentLanguageUpdated;
	}

	private void Localization_CurrentLanguageUpdated()
	{
		leaderboardDataTitle.Value = Localization.GetString(leaderboardDataTitlesKey[lastsortingId2], leaderboardDataTitles[lastsortingId2]);
	}

	private void OnLeaderboardScreenOpen()
	{
		// No real id is -1, so the next GetLeaderboard call cannot match and will send a request
		// even for the same selection as before.
		lastsortingId1 = -1;
		lastsortingId2 = -1;

		globalToggle.isOn = true;

		if(handsLeadersSwitch != null)
			handsLeadersSwitch.Set(true);
		if(handsLeadersToggle != null)
			handsLeadersToggle.isOn = true;
	}

	private void OnAnyToggleValChange(bool b)
	{
		if(b)
		{
			// Guests may not view friends: NotGuest is called and global is switched back on after
			// 0.2 seconds, which raises this handler again for the global toggle.
			if(friendsToggle.isOn && UserStatics.isGuest)
			{
				GuestManager.NotGuest();
				new Delayed.Action(()=> {globalToggle.isOn = true;}, 0.2f);
			}
			else
				GetLeaderboard();
		}
	}

	private void OnTypeSwitchChanged()
	{
		GetLeaderboard();
	}

	public void GetLeaderboard()
	{
		//a = 1 global; a = 2 friends, b = 1 hands; b = 2 pot; b = 3 chips
		int sortingId1 = friendsToggle.isOn ? 2 : 1;
		int sortingId2 = 0;
		// The toggle set wins when present, otherwise the switches are read; for example pot on
		// and chips off gives 2.
		if(chipsLeadersToggle != null)
			sortingId2 = chipsLeadersToggle.isOn ? 3 : potLeadersToggle.isOn ? 2 : 1;
		else
			sortingId2 = chipsLeadersSwitch.isOn ? 3 : potLeadersSwitch.isOn ? 2 : 1;

		if(lastsortingId1 == sortingId1 && lastsortingId2 == sortingId2)
			return;

		// Only one request at a time; the callback's closing GetLeaderboard call picks up a
		// selection skipped here.
		if(loadingProcesses != 0)
			return;

		lastsortingId1 = sortingId1;
		lastsortingId2 = sortingId2;

		leaderboardDataTitle.Value = Localization.GetString(leaderboardDataTitlesKey[sortingId2], leaderboardDataTitles[sortingId2]);

		listStatusText.text = string.Empty;

		// Clears the player's own row so old values are not shown while loading.
		myEntry.rank.Value		= 0;
		myEntry.data.Value		= 0;

		if(myEntry.chipImage != null)
			myEntry.chipImage.SetActive(sortingId2 > 1);

		SFSObject dataObj = new SFSObject();
		dataObj.PutInt("sortingId1", lastsortingId1);
		dataObj.PutInt("sortingId2", sortingId2);
		SFS.CallExtension("LeaderBoard", dataObj, OnGetLeaderboard, OnGetLeaderboardFail);
		leaderboardList.ClearItems();
		// Both callbacks decrement this again.
		loadingProcesses++;
	}

	public void OnGetLeaderboard(SFSObject dataObj)
	{
		// A false dbResult goes to the fail handler, which does the decrement, so none is done
		// here.
		if(!dataObj.GetBool("dbResult"))
		{
			OnGetLeaderboardFail(dataObj.GetUtfString("message"));
			return;
		}

		loadingProcesses--;

		SFSHandlers.LeaderboardData leaderboardData = new SFSHandlers.LeaderboardData(dataObj);
		leaderboardList.ClearItems();

		listStatusText.text = string.Empty;

		List<LeaderboardItem> items = new List<LeaderboardItem>();
		// Row 0 fills the player's own entry; a later row i fills a new list item when i is at
		// least listStartRank, and rankedEntries[i - 1] when that slot exists. With listStartRank
		// 4 and three ranked slots, rows 1 to 3 fill only slots and row 4 onward only list items.
		for(int i = 0; i < leaderboardData.ids.Length; i++)
		{
			items.Clear();

			if(i == 0)
			{
				if(myEntry != null)
					items.Add(myEntry);
			}
			else
			{
				if(i >= listStartRank)
					items.Add(leaderboardList.AddNewItem().GetComponent<LeaderboardItem>());

				if(rankedEntries.Length > i - 1)
				{
					items.Add(rankedEntries[i - 1]);
					rankedEntries[i - 1].gameObject.SetActive(true);
				}
			}

			for(int k = 0; k < items.Count; k++)
			{
				LeaderboardItem item = items[k];
				item.id = leaderboardData.ids[i];
				item.rank.Value      = leaderboardData.ranks[i];
				item.username.Value  = leaderboardData.names[i];
				item.avatar.url	     = GameStatics.BaseURLAvatar + leaderboardData.avatars[i];
				item.level.Value     = leaderboardData.levels[i];
				item.data.Value      = leaderboardData.data[i];
				item.country.Value   = leaderboardData.country[i];
				item.countryFlag.url = GameStatics.BaseURLFlags + leaderboardData.countryFlags[i];

				// Colours cycle by row; with two colours, even rows take the first.
				item.bgColor = listeItemsBgColors[i % listeItemsBgColors.Length];

				if(item.chipImage != null)
					item.chipImage.SetActive(lastsortingId2 > 1);
			}
		}

		// Hides slots past the returned rows: with three ids (own row plus two), slots from index
		// 2 on are hidden; Max keeps the start at 0 for an empty reply.
		for(int i = Mathf.Max(0, leaderboardData.ids.Length - 1); i < rankedEntries.Length; i++)
			rankedEntries[i].gameObject.SetActive(false);

		// Fetches a selection changed during loading; an unchanged one returns at the last-id
		// check.
		GetLeaderboard();
	}

	public void OnGetLeaderboardFail(string error)
	{
		// The last ids already hold the failed selection, so the closing GetLeaderboard call does
		// not retry it, only a selection changed meanwhile.
		loadingProcesses--;

		listStatusText.text = SFSExt.FormattedError(error);

		for(int i = 0; i < rankedEntries.Length; i++)
			rankedEntries[i].gameObject.SetActive(false);

		GetLeaderboard();
	}
}
