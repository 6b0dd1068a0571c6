/*
 * Runs the tournament layer of a game room. Server messages arrive both from the global SFS event
 * and from the room's own connection, and both are subscribed in OnEnable. They are filtered by
 * room name, then by isActive, then by tournament id, and sent to handlers for rank, levels and
 * blinds, add-on and rebuy, the timer popup and the winner screens. Info sets tournamentId, which
 * then filters later messages. Each player list is stored and re-read by a 3-second delayed check
 * that detects when the user is alone at a table or has been eliminated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
using Facebook.Unity;

public class TournamentTable : MonoBehaviour
{
	public GameRoom gameroom;
	public int tournamentId;
	public string tournamentName;

	public bool isActive = false;

	public GameObject[] tournamentPlayerElements;
    public GameObject[] tournamentSpectatorElements;
    public GameObject[] nonTournamentElements;

	/// <summary>
	/// True once the local user's name appears in a player list. OnTPI_c compares it with the
	/// newest list to tell seated, alone and eliminated apart.
	/// </summary>
	bool _imPlayer = false;

    #region Rank indicator

	[Header("Rank Indicator")]
	public TextEffectScroll rankScroll;
	public Text rankPlaceHolderText;
	public CurveTween rankUpAnim;
	public CurveTween rankDownAnim;
	public CurveTween arrowZoomAnim;
    
	public int rank = 0;

	public Image rankArrowImage;
	public Sprite[] rankArrowSprites;
	/// <summary>
	/// A value of 1 is the improving state, where the rank number falls, and 0 is the worsening
	/// state. The index also sets the arrow's X rotation to 180 * index.
	/// </summary>
	public int rankArrowIndex = 1;
	public int testRank;

    #endregion

    #region Winner Screen

	[Header("Winner Screen")]
	public GameObject winnerScreen;
	public ChildToggler trophyToggle;
	public Image winnerAvatarImage;
	public Text winnerRankText;
	public Text winnerNameText;
	public Text winnerLevelText;
	public Text winnerPrizeText;
	public Text winnerBestHandText;
	public Text winnerGamesWonText;

	Download.Image downloadProcess;

	public string testWinnerName;
	public string testWinnerAvatarImageUrl;
	public int testWinnerRank;
	public string testWinnerLevel;
	public double testWinnerPrize;
	public string testWinnerBestHand;
	public int testWinnerGamesWon;

    #endregion

    #region Levels

	[Header("Levels")]
	public UITimeTicker nextLevelTimer;
	public uString currentLevel;
	public uString nextLevel;
	public uString currentBlinds;
	public uString nextBlinds;
	public bool currentLevelIsBreak;
	public bool nextLevelIsBreak;
	public DateTime nextLevelTime;
	public uDateTime nextLevelStartTime;
	TimeSpan nextLevelcountdown;
	public Text currentLevelText1;
	public Text currentLevelText2;
	public Text nextLevelText1;
	public Text nextLevelText2;

	public string testCurrentLevel;
	public string testNextLevel;
	public string testCurrentBlinds;
	public string testNextBlinds;
	public int secondsToNextLevel;

    #endregion

    #region AddOn

	[Header("AddOn")]
	public uBool addOnAllowed;
	public uNumber addOnAmt;
	public Panel addOnPanel;

    #endregion

    #region Rebuy

	[Header("Rebuy")]
	public uBool rebuyAllowed;
	public uNumber rebuysLeft;
	public uNumber rebuyAmt;
	public Panel rebuyPanel;

    #endregion

    #region Popups

	[Header("Popups")]
	public UIPopUp timerPopup;
	public UITimeTicker timerPopupTicker;
	public Text timerPopupWhiteText;
	public Text timerPopupRedText;
	public Text timerPopupGoldText;
	TimeSpan popupDismissCountdown;
	/// <summary>
	/// The pending automatic close of the timer popup. It is cancelled and replaced each time the
	/// popup is shown again.
	/// </summary>
	Delayed.Action<bool> dismissAction;

	public int testRemainingSeconds = 100;
	public string testWhiteText = string.Empty;
	public string testRedText = string.Empty;
	public string testGoldText = string.Empty;

    #endregion

	void Start()
    {
	}
    

    #region SFS

    void OnEnable()
    {
		SFS.ExtensionResponseReceived += SFS_ExtensionResponseReceived;

		if (gameroom.serverConnection != null)
			gameroom.serverConnection.ServerMessageReceived += SFS_ExtensionResponseReceived;
	}

	void OnDisable()
    {
		SFS.ExtensionResponseReceived -= SFS_ExtensionResponseReceived;

        if (gameroom.serverConnection != null)
            gameroom.serverConnection.ServerMessageReceived -= SFS_ExtensionResponseReceived;
	}

	void SFS_ExtensionResponseReceived(string cmd, string roomName, SFSObject dataObj)
    {
        // A null or empty room name passes as a message for every room. A named message passes
        // only when it matches this room; for example, one for "T2" is dropped while this room is
        // "T1".
        if (!string.IsNullOrEmpty(roomName) && !roomName.Equals(gameroom.sfsRoomName))
            return;

        SFS_ExtensionResponseReceived(cmd, dataObj);
    }

    void SFS_ExtensionResponseReceived(string cmd, SFSObject dataObj)
    {
        // Every message, Info included, is ignored until SetAsTournamentTable(true) sets isActive.
        if (!isActive)
            return;
        
		if (cmd.Equals("Info"))
        {
			OnInfo(dataObj);
			return;
		}

		// Common responses:
        if (cmd.Equals("DestroyedRooms"))
        {
			string[] destroyRooms = dataObj.GetUtfStringArraySafe("destroyedRoom");
			// The room exits only if it was destroyed and the winner screen is not showing, so the
			// final results stay on screen.
			if (destroyRooms.Contains(gameroom.sfsRoomName) && !gameroom.tournament.winnerScreen.activeInHierarchy)
				gameroom.Exit();
			
			return;
		}
		else if (cmd.Equals("RoomSwitch"))
        {
			SFSHandlers.RoomSwitchData data = new SFSHandlers.RoomSwitchData(dataObj);

			// For a real table change, this room exits when its name already equals the
			// destination table. When it is the source table, it takes the new name instead, so
			// the same view follows the player.
			if (!data.previousTable.Equals(data.currentTable))
            {
				if (gameroom.sfsRoomName.Equals(data.currentTable))
                {
					if (!gameroom.tournament.winnerScreen.activeInHierarchy)
						gameroom.Exit(false);
				} 
                else if (gameroom.sfsRoomName.Equals(data.previousTable))
                {
					gameroom.sfsRoomName = data.currentTable;
					GameRoomsManager.UpdateOpenedGameRoom(data.currentTable);
				}
			}
		}

		try
        {
			// Messages carrying another tournament's id stop here. Before OnInfo runs,
			// tournamentId still holds its inspector value.
			if (dataObj.ContainsKey("tournamentId") && tournamentId != dataObj.GetInt("tournamentId"))
				return;
		}
		catch {} // Do nothing, there can be messages without tournamentId (PlayerInfo)

        // Specific responses:
		switch (cmd)
        {
			case "TournamentCurrentLevelUpdate":
				OnTournamentLevelUp(dataObj);
				break;

			case "Rank":
				OnTournamentPlayerRank(dataObj);
				break;

			case "TourTblMsg":
				OnTournamentTableMessage(dataObj);
				break;

			case "Winner":
				OnTableWinner(dataObj);
                break;

			case "TournamentWinner":
				OnTournamentWinner(dataObj);
				break;

			case "PlayersInfo":
				OnTablePlayersInfo(dataObj);
				break;

			default:
				break;
		}
    }

    #endregion
    #region Connection

    public void SetAsTournamentTable()
    {
		SetAsTournamentTable(true);
	}

    /// <summary>
    /// Shows the player and spectator elements and hides the non-tournament ones, or does the
    /// reverse when val is false. SetSpectatorMode(true) then hides the player elements again, so
    /// the view starts as spectator until a player list names the local user.
    /// </summary>
    public void SetAsTournamentTable(bool val)
    {
		isActive = val;

		for(int i = 0; i < tournamentPlayerElements.Length; i++)
			tournamentPlayerElements[i].SetActive(val);

		for (int i = 0; i < tournamentSpectatorElements.Length; i++)
			tournamentSpectatorElements[i].SetActive(val);

		for(int i = 0; i < nonTournamentElements.Length; i++)
			nonTournamentElements[i].SetActive(!val);

		SetSpectatorMode(true);
	}

    #endregion
    #region Rank indicator

	void OnTournamentPlayerRank(SFSObject dataObj)
    {
		UpdateRank(dataObj.GetIntSafe("rank"));
	}

	void SetUpRankIndicator(int _initialRank = 0, bool _goingUp = true)
    {
		int arrowIndex = _goingUp ? 1 : 0;
		rankArrowImage.sprite = rankArrowSprites[arrowIndex];
		rankArrowIndex = arrowIndex;
		rankArrowImage.transform.localEulerAngles = new Vector3(180 * arrowIndex, 0f, 0f);

		// Because rank is assigned before UpdateRank, the old and new ranks are equal, so the
		// number is redrawn and the arrow shown or hidden without any arrow tween.
		rank = _initialRank;
		UpdateRank(rank);
	}

	public void UpdateRank(int newRank)
    {
		int oldRank = rank;
		rank = newRank;

		rankScroll.Begin(oldRank, newRank, 10, 0.2f, oldRank > newRank);
		rankPlaceHolderText.text = string.Empty;

		// Adds one "0" for each of 1000, 100 and 10 that newRank is below, stopping at the first
		// it reaches. Rank 7 gives "000", 42 gives "00", 150 gives "0", and 1234 gives an empty
		// string.
		for (int i = 3; i > 0; --i)
        {
			if (newRank >= Mathf.Pow(10, i))
				break;
			else
				rankPlaceHolderText.text += "0";
		}

		// A rank of 0 or less means no rank, so the arrow's parent is hidden and no tween runs.
		rankArrowImage.transform.parent.gameObject.SetActive(rank > 0);

		// Arrow anim:
		if (rank > 0)
        {
			// Running tweens are ended first, so each rank change starts from a settled state.
			rankUpAnim.EndTween();
			rankDownAnim.EndTween();
			arrowZoomAnim.EndTween();

			// A lower rank number is an improvement. If the arrow shows the worsening state it
			// flips; otherwise the up tween plays. The zoom plays in either case, and equal ranks
			// animate nothing.
			if (newRank < oldRank)
            { 
				if (rankArrowIndex == 0)
					FlipArrow();
				else
					rankUpAnim.StartTween();
			
				arrowZoomAnim.StartTween();
			} 
			else if (newRank > oldRank)
            { 
				if (rankArrowIndex == 1)
					FlipArrow();
				else
					rankDownAnim.StartTween();
			
				arrowZoomAnim.StartTween();
			}
		}
	}

	public void FlipArrow()
    {
		// The index toggles first, and the coroutine is then restarted by name, so a flip already
		// in progress is replaced rather than run twice.
		rankArrowIndex = 1 - rankArrowIndex;
		StopCoroutine("FlipArrowAnim_c");
		StartCoroutine("FlipArrowAnim_c");
	}

	IEnumerator FlipArrowAnim_c()
    {
		float d = 0.3f; // Anim total time
		float t = 0;
		bool changedImage = false;
		// Turns from the old state's angle to the new one: index 1 goes from 0 to 180 degrees and
		// index 0 from 180 to 0, over 0.3 s.
		float sRot = 180 * (1 - rankArrowIndex);
		float eRot = 180 * rankArrowIndex;

		while (t < d)
        {
			rankArrowImage.transform.localEulerAngles = new Vector3(Mathf.Lerp(sRot, eRot, (t*1)/d), 0f, 0f);
			
			// The sprite swaps once, just past the halfway point, while the arrow is edge-on near
			// 90 degrees.
			if (t > d/2 && !changedImage)
            {
				rankArrowImage.sprite = rankArrowSprites[rankArrowIndex];
				changedImage = true;
			}

			t += Time.deltaTime;
			yield return null;
		}

		// Snaps to the exact end angle, since the last frame usually leaves t short of d.
		rankArrowImage.transform.localEulerAngles = new Vector3(eRot, 0f, 0f);
	}

	public void TestRank()
    {
		UpdateRank(testRank);
	}

    #endregion
    #region Winner

	void OnTournamentWinner(SFSObject dataObj)
    {
		SFSHandlers.TournamentWinnerHandler h = new SFSHandlers.TournamentWinnerHandler(dataObj);

		// Look for tournament winner inside event
		int winnerIndex = 0;
		// Uses the local user's entry when it is present, and the first entry (index 0) otherwise.
		for (int i = 0; i < h.winnerUser.value.Length; i++)
        {
			if (h.winnerUser.value[i].Equals(UserStatics.username))
            {
				winnerIndex = i;
				break;
			}	       
		}

		// On an empty list the search loop does nothing, and a generic end popup is shown instead
		// of the winner screen.
		if (h.winnerUser.value.Length == 0)
        {
			Popup.Show("Tournament Over!", "Thank you for playing!", "Go to Lobby", LeaveTournamentTable);
			return;
		}

		// Every per-winner array is read at the same index, so the arrays must run parallel to
		// winnerUser and be at least as long.
		ShowWinnerScreen(h.winnerUser.value[winnerIndex],
						 h.winnerAvatar.value[winnerIndex],
						 h.winnerRank.value[winnerIndex],
						 h.winnerLevel.value[winnerIndex],
						 h.prize.value[winnerIndex],
						 h.bestHand.value[winnerIndex],
						 h.totalHandsWon.value[winnerIndex]);
	}

	void ShowWinnerScreen(string username, string avatarUrl, int rank, string level, double prize, string bestHand, int gamesWon)
    {
		if (downloadProcess != null)
			downloadProcess.Cancel();

		downloadProcess = new Download.Image(GameStatics.BaseURLAvatar + avatarUrl, winnerAvatarImage);
		winnerNameText.text = username;
		winnerRankText.text = rank.ToString();
		winnerLevelText.text = level;
		winnerPrizeText.text = prize.ToFormattedString(true, false, UserStatics.currencySign);
		winnerBestHandText.text = bestHand;
		winnerGamesWonText.text = gamesWon.ToString();
		// The trophy child is rank - 1, clamped to the child count. Rank 1 shows child 0, and rank
		// 5 with three children shows child 2.
		trophyToggle.ToggleAtIndex(Mathf.Clamp(rank - 1, 0, trophyToggle.transform.childCount - 1));

		winnerScreen.SetActive(true);
	}

	void TestWinner()
    {
		SFSObject dataObj = new SFSObject();
		dataObj.PutIntArray("winnerRank", new int[]{1,2,3});
		dataObj.PutUtfStringArray("winnerUser", new string[]{"kiki","kaka","koko"});
		dataObj.PutDoubleArray("prize", new double[]{100000,50000,25000});
		dataObj.PutIntArray("totalHandsWon", new int[]{10,7,3});
		dataObj.PutUtfStringArray("bestHand", new string[]{"Pair","Pair","Pair"});
		dataObj.PutUtfStringArray("winnerLevel", new string[]{"Lv. 135","Lv. 162","Lv. 120"});

		Debug.Log(dataObj.GetDumpFull());
		SFS.FireExtensionResponseReceived("TournamentWinner", "Lobby", dataObj);
	}

    #endregion
    #region Levels

	void OnTournamentLevelUp(SFSObject dataObj)
    {
		print(dataObj.GetDumpFull());
		HideTimerPopup();
        
		SFSHandlers.TournamentCurrentLevelUpdateData h = new SFSHandlers.TournamentCurrentLevelUpdateData(dataObj);

		// The stored start time is now plus the remaining seconds, minus the local time offset.
		// The on-screen countdown below uses the raw seconds.
		DateTime newNextLevelTime = DateTime.Now.Add(TimeSpan.FromSeconds(h.remainingSeconds)).Subtract(DateTimeExt.LocalTimeOffsetSpan);
		int secondsToNextLevel = (int)h.remainingSeconds;

		nextLevelStartTime.Value = newNextLevelTime; // To keep track of the new timer on disconnects

		// The next level is always passed as not a break, whatever the server sent.
		UpdateLevels(h.isBreak, h.currentLevel.ToString(), h.currentStake, false, h.nextLevel.ToString(), h.nextStake, secondsToNextLevel);

		// UpdateLevels has just copied h.isBreak into currentLevelIsBreak.
		if (currentLevelIsBreak) // Need to show popup for level break
			ShowTimerPopup(secondsToNextLevel, Localization.GetString("nextLevel", "Next Level") + " - " + Localization.GetString("blind", "Blind"), "BREAK TIME!", nextLevel.Value + " - " + nextBlinds.Value);

		// Every level change closes the add-on. In this class it is set from server data again
		// only in OnInfo.
		addOnAllowed.Value = false;
	}

	public void UpdateLevels(bool _currentLevelIsBreak,
		string _currentLevel,
		string _currentBlinds,
		bool _nextLevelIsBreak,
		string _nextLevel,
		string _nextBlinds,
		int _secondsToNextLevel)
    {
		currentLevelIsBreak = _currentLevelIsBreak;
		currentLevel.Value = _currentLevel;
		currentBlinds.Value = _currentBlinds;

		nextLevelIsBreak = _nextLevelIsBreak;
		nextLevel.Value = _nextLevel;
		nextBlinds.Value = _nextBlinds;

		// The countdown target is the local time now plus the seconds, recomputed on every call.
		nextLevelTime = DateTime.Now.Add(TimeSpan.FromSeconds(_secondsToNextLevel));

		UpdateLevelsIndicators();
	}

	public void UpdateLevelsIndicators()
    {
		// Each text field is optional, and null ones are skipped. A break shows the word BREAK in
		// red with blank blinds; otherwise the level appears as "LV" plus its number in white.
		if (currentLevelIsBreak)
        {
			if (currentLevelText1 != null)
				currentLevelText1.text = Localization.GetString("break", "BREAK").ToUpper();
			if (currentLevelText1 != null)
				currentLevelText1.color = Color.red;

			if (currentLevelText2 != null)
				currentLevelText2.text = "--/--";
		}
        else
        {
			if (currentLevelText1 != null)
				currentLevelText1.text = "LV" + currentLevel.Value;
			if (currentLevelText1 != null)
				currentLevelText1.color = Color.white;
			if (currentLevelText2 != null)
				currentLevelText2.text = currentBlinds.Value;
		}

		if (nextLevelIsBreak)
        {
			if (nextLevelText2 != null)
				nextLevelText2.text = Localization.GetString("break", "BREAK").ToUpper();
			if (nextLevelText2 != null)
				nextLevelText2.color = Color.red;
		} 
        else 
        {
			if (nextLevelText2 != null)
				nextLevelText2.text = nextBlinds.Value;
			if (nextLevelText2 != null)
				nextLevelText2.color = Color.white;
		}

		// The level clock restarts from nextLevelTime on every refresh.
		nextLevelTimer.StartClock(nextLevelTime);
	}

	public void TestLevelIndicators()
    {
		UpdateLevels(false, testCurrentLevel, testCurrentBlinds, false, testNextLevel, testNextBlinds, secondsToNextLevel);
	}

    #endregion

    #region AddOn / Rebuy

    public void OnAddOnBtnClick() 
    {
		SendAddOnRequest();
	}

	void SendAddOnRequest()
    {
		// The add-on is cleared before sending and stays cleared even on failure. The room's own
		// connection is used when it exists, and the global SFS extension call otherwise.
		addOnAllowed.Value = false;

		if (gameroom.serverConnection != null)
			gameroom.serverConnection.SendMessageToServerAwaited("AddOnChips", gameroom.sfsRoomName, new SFSObject(), OnAddOn, OnAddOnFail);
        else
			SFS.CallExtension("AddOnChips", new SFSObject(), OnAddOn, OnAddOnFail);
    }

    void OnAddOn(SFSObject dataObj)
    {
        // A reply with addOnStatus false becomes a failure that carries the server message. A
        // reply without that key counts as success.
        if (dataObj.ContainsKey("addOnStatus") && !dataObj.GetBool("addOnStatus"))
        {
            OnAddOnFail(dataObj.GetUtfStringSafe("message"));
            return;
        }

		addOnAmt.Value = dataObj.GetDoubleSafe("addedChipCount");
		addOnPanel.Activate();
	}

    void OnAddOnFail(string error)
    {
		// The error string is used as a localization key, with the generic error message as
		// fallback.
		Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}

    public void OnRebuyBtnClick()
    {
		// Cleared before sending and set back to true by OnRebuyFail, so a failed rebuy can be
		// tried again.
		rebuyAllowed.Value = false;

        var dataObj = new SFSObject();
        dataObj.PutInt("userId", UserStatics.id);
        dataObj.PutUtfString("amount", "0");

        if (gameroom.serverConnection != null)
            gameroom.serverConnection.SendMessageToServerAwaited("RebuyChips", gameroom.sfsRoomName, dataObj, OnRebuy, OnRebuyFail);
        else
            SFS.CallExtension("RebuyChips", dataObj, OnRebuy, OnRebuyFail);
	}

	void OnRebuy(SFSObject dataObj)
    {
		if (dataObj.ContainsKey("rebuyStatus") && !dataObj.GetBool("rebuyStatus"))
		{
			OnRebuyFail(dataObj.GetUtfStringSafe("message"));
			return;
		}

        rebuyAmt.Value = dataObj.GetDoubleSafe("addedChipCount");
		// Rebuys left is set to 1 rather than counted down, so rebuyAllowed is true again after
		// every successful rebuy.
		rebuysLeft.Value = 1;
		rebuyAllowed.Value = rebuysLeft.Value > 0;
		rebuyPanel.Activate();
	}

	void OnRebuyFail(string error)
    {
		rebuyAllowed.Value = true;
        Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
	}

    #endregion

    #region Timer Popup

	/// <summary>
	/// Each of the three text lines is hidden when its string is empty. The clock counts down from
	/// now plus remainingSeconds.
	/// </summary>
	public void ShowTimerPopup(int remainingSeconds, string white, string red = "", string gold = "")
    {
		timerPopupWhiteText.text = white;
		timerPopupWhiteText.gameObject.SetActive(white.Length>0);
		timerPopupRedText.text = red;
		timerPopupRedText.gameObject.SetActive(red.Length>0);
		timerPopupGoldText.text = gold;
		timerPopupGoldText.gameObject.SetActive(gold.Length>0);

		timerPopupTicker.StartClock(DateTime.Now.Add(TimeSpan.FromSeconds(remainingSeconds)));
		timerPopup.Open();

		// Cancelling the earlier pending close keeps an older schedule from closing this newer
		// popup early.
		if (dismissAction != null)
			dismissAction.CancelAction();

		// Closes the popup, with animation, when the countdown ends.
		dismissAction = new Delayed.Action<bool>(HideTimerPopup, true, remainingSeconds);
	}

	public void HideTimerPopup(bool animate = false)
    {
		// Closes without animation by default. The level-up handler uses this to clear any popup
		// before it may show the break popup.
		timerPopup.Close(animate);
		StopCoroutine("PopupTimer_c");
	}

	public void TestTImerPopup()
    {
		ShowTimerPopup(testRemainingSeconds, testWhiteText, testRedText, testGoldText);
	}

    #endregion

    void SetSpectatorMode(bool active)
    {
		// True hides the player-only elements and false shows them. Spectator elements are left as
		// they are.
		for(int i = 0; i < tournamentPlayerElements.Length; i++)
            tournamentPlayerElements[i].SetActive(!active);
	}

	void OnInfo(SFSObject dataObject)
    {
		Debug.Log("Tournament OnInfo");
		// The tournament id set here filters the tournament id of every later message.
		tournamentId = dataObject.GetInt("tournamentId");

		string startTimeStr = dataObject.GetUtfStringSafe("startTime");
		DateTime startTime = DateTimeExt.ParseGMTToLocal(ref startTimeStr);
		double remainingSecondsToTournamentStart = startTime.Subtract(DateTime.Now).TotalSeconds;
		Debug.Log("remainingSecondsToTournamentStart " + remainingSecondsToTournamentStart);
		// The start popup shows only when the start is strictly between 0 and 9999 seconds away.
		// For example, 45.7 s shows a 45 s countdown, while past or far-off starts show nothing.
		if (remainingSecondsToTournamentStart > 0 && remainingSecondsToTournamentStart < 9999)
			ShowTimerPopup((int)remainingSecondsToTournamentStart, Localization.GetString("tour_about_to_start", "Tournament about to start!"), string.Empty, string.Empty);

		addOnAllowed.Value = dataObject.GetBool("addOnChipsAllowed");
		rebuyAllowed.Value = dataObject.GetBool("rebuyAllowed");

		// Applies the current rank again with the arrow in its improving state and no tween.
		SetUpRankIndicator(rank);
		// The Info payload is also read as a player list.
		OnTablePlayersInfo(dataObject);
	}

	void OnTournamentTableMessage(SFSObject dataObj)
    {
		SFSHandlers.TournamentTableMessageData h = new SFSHandlers.TournamentTableMessageData(dataObj);
		Popup.Show(Localization.GetString(h.titleKey), Localization.GetString(h.msgKey), Localization.CommonStrings.ok, Popup.Dismiss);
	}

	#region PlayersInfo

    /// <summary>
    /// The latest player list. OnTPI_c reads it after its delay, so only the list that arrived last
    /// is judged.
    /// </summary>
    SFSObject lastPlayersInfo = null;

	void OnTablePlayersInfo(SFSObject dataObject)
    {
		lastPlayersInfo = dataObject;

        var h = new SFSHandlers.PlayersInfoData(dataObject);
		string[] playersNameReceived = h.playersName;

		// The view starts as spectator and switches to player only when the local name is found.
		// Here _imPlayer is only ever set to true; the delayed check then sets it to the current
		// state.
		SetSpectatorMode(true);
		for(int i = 0; i < playersNameReceived.Length; i++)
        {
			if (!string.IsNullOrEmpty(playersNameReceived[i]) && playersNameReceived[i].Equals(UserStatics.username))
            {
				_imPlayer = true;
				SetSpectatorMode(false);
			}
		}
		// Restarting drops any pending check, so a burst of lists within 3 seconds leads to a
		// single evaluation.
		StopCoroutine("OnTPI_c");
		StartCoroutine("OnTPI_c");
	}
    
	IEnumerator OnTPI_c()
    {
		yield return new WaitForSeconds(3f);

		// Seat checks are skipped while the winner screen is showing.
		if (winnerScreen.activeSelf)
			yield break;

		var data = new SFSHandlers.PlayersInfoData(lastPlayersInfo);
		
        string[] playersNameReceived = data.playersName;
		int totalPlayers = 0;
		bool imPlayerNow = false;
		for (int i = 0; i < playersNameReceived.Length; i++)
        {
			if (!string.IsNullOrEmpty(playersNameReceived[i]))
            {
				totalPlayers++;

				if (playersNameReceived[i].Equals(UserStatics.username))
					imPlayerNow = true;
			}
		}

		// When the user is still seated but is the only non-empty name at the table, the alone
		// popup is shown.
		if (_imPlayer && imPlayerNow && totalPlayers == 1)
			Popup.Show(Localization.GetString("you_alone", "You're Alone"), Localization.GetString("had_to_put_on_empty_table\uFEFF", "We had to put you on an empty table, you'll be back in game from next level"), Localization.CommonStrings.ok, Popup.Dismiss);

		// Seated before but missing now means the run is over, and the prompt offers to stay or
		// leave.
		if (_imPlayer && !imPlayerNow)
			gameroom.quitPrompt.Activate(Localization.GetString("tough_luck", "Tough Luck!"),
										Localization.GetString("your_run_in_this_tournament_is_over", "Your run in this tournament is over, Thank you for playing!!"),
										Localization.CommonStrings.ok, Popup.Dismiss,
										Localization.CommonStrings.exit, LeaveTournamentTable);

		// Saved for the next comparison, so a user who never sat never gets the elimination
		// prompt.
		_imPlayer = imPlayerNow;
	}

    #endregion

    void OnTableWinner(SFSObject dataObject)
    {
		// Something to fill the gap between "TourTblMsg" and "TournamentWinner"
		StopCoroutine("ShowWaitOtherTables");
		StartCoroutine("ShowWaitOtherTables");
	}

	IEnumerator ShowWaitOtherTables()
    {
		yield return new WaitForSeconds(15f);

		// After 15 s, the 300-second waiting popup shows only if the level timer's difference is
		// zero or less and no hand is running at this table.
		if (nextLevelTimer.diff.TotalSeconds <= 0 && !gameroom.table.gameRunning)
			ShowTimerPopup(300, Localization.GetString("waiting_other_tables", "Waiting for other tables to finish!"), string.Empty, string.Empty);
	}

	public void LeaveTournamentTable()
    {
		LeaveTournamentTable(true);
	}

	public void LeaveTournamentTable(bool leaveRoom)
    {
		// A redirect request naming this tournament id is saved first. The room then goes to the
		// lobby, passing leaveRoom through.
		new TournamentPage.RedirectRequest { tournamentId = tournamentId }.SaveFile(true);
		gameroom.GoToLobby(leaveRoom);
	}
}
