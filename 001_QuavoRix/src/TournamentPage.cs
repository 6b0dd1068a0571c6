/*
 * Drives a tournament details page. A tournament id arrives from a selected list item, a redirect
 * saved before login, or a tap. The page then requests details from the server and fills the
 * detail, blind-level, prize-pool and registration widgets from the reply. Server pushes for
 * cancellation, status, players and level changes all pass through one handler, which drops them
 * while the page is hidden or when they name another tournament. Status and player pushes lead to
 * a single re-request one second later. Registration goes through confirmation popups to one
 * request method, and a ten-second polling loop schedules refreshes around registration and start
 * times.
 */
using UnityEngine;
using System.Collections;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using System;
using System.Linq;
using UnityEngine.UI;
using Logs;

public class TournamentPage : MonoBehaviour
{
    /// <summary>
    /// When assigned, every request and subscription goes through this connection and its last
    /// joined room; when null, the static SFS calls are used instead.
    /// </summary>
    public ServerConnection serverConnection;
    public TournamentCollection collection;

    /// <summary>
    /// Source of player rows; any of its four change events recomputes remaining players, the
    /// enrolled count, the top ranker and the winners list.
    /// </summary>
    public TournamentPlayersCollection playersCollection;

    public UICollectionViewBase tournamentsCollectionView;

    public GlobalPokerRoomsManager roomsManager;

    /// <summary>
    /// True while QueueInfoRefresh_c is waiting its one second, so pushes that arrive in that
    /// window do not start a second refresh.
    /// </summary>
    private bool reqQueued = false;

    public GameObject tournamentPage;
    /// <summary>
    /// Shown after a successful detail response and hidden by ResetInfo; noDataElements below work
    /// the other way round and are shown by OnGetTournamentInfoFail.
    /// </summary>
    public GameObject[] infoElements;
    public GameObject[] noDataElements;
    public GameObject loadingIndicatorDetails;
    public GameObject loadingIndicatorPrizePool;
    public GameObject loadingIndicatorBlindUp;
    public GameObject loadingIndicatorPlayers;
    public GameObject liveIndicator;
    /// <summary>
    /// Zero means no tournament is loaded: GetTournamentInfo treats it as a failure, and
    /// DBSERVERFIX idles while it is not positive. ResetPage sets it back to zero.
    /// </summary>
    public int tournamentId;

    public uString tournamentName;
    public uImage thumbnail, banner;

    public string gameNameKey;
    public GameStatics.GameType gameType;
    public uString gameName;

    public string statusKey;
    public GameStatics.TournamentStatus statusCode;
    public uString status;

    public uString statusMsg;
    public uEnum_TournamentStatus statusObjects;

    public string moneyTypeKey;
    public uString moneyType;
    public uNumber buyIn;
    public uNumber ticketsRequired;
    public uBool addOnAllowed;
    public uNumber addOnAmount;
    public uNumber addOnTimes;
    public uBool rebuyAllowed;
    public uNumber rebuyTimes;
    public uBool doubleBuyInAllowed;
    public uNumber startingChips;
    public uString enrolledPlayers;
    public uNumber prizePool;
    public uBool registered;
    public uDateTime tournamentStartTime;
    public uDateTime registrationStartTime;
    public uDateTime registrationEndTime;
    /// <summary>
    /// Minutes before tournament start at which a registered player loses the option to unregister
    /// once registration is over; read in UpdateRegistrationElements.
    /// </summary>
    public int cancellationWndowTime;

    public uString r_errorMsg;
    public Toggle r_doubleBuyInToggle;

    public uNumber currentLevel;
    public uNumber nextLevel;
    public uString currentStakes;
    public uString nextStakes;
    public uNumber remainingPlayers;
    public uDateTime nextLevelStartTime;
    public uDateTime nextBreakStartTime;

    /// <summary>
    /// Parallel arrays filled by PopulatePrizePoolDetails, where index i of ranks, rates and
    /// amounts describes the same prize row.
    /// </summary>
    public string[] prizePoolRanks;
    public float[] prizePoolRates;
    public double[] prizePoolAmounts;

    public Text topRankerNameText;
    public Text topRankerAmountText;
    public uImage topRankerAvatarImage;

    public UIList blindsList;
    public GameObject blindTitle;
    public GameObject anteTitle;
    public UIList prizePoolList;
    public UIList prizePoolPlayersList;
    /// <summary>
    /// Usernames in the same order as playersCollection, rebuilt from scratch on every players
    /// change.
    /// </summary>
    string[] playerNames;

    /// <summary>
    /// Shared by OnEnable and InitRegistrationButtons so the four button listeners are added only
    /// once, whichever runs first.
    /// </summary>
    bool r_initialized;
    public Panel registerPopUp;
    public Button registerPromptButton;
    public Button unregisterPromptButton;
    public Button cancelRegisterationButton;
    public Button registerButton;

    [Space]
    public int testCurrentLevel = 1;
    public int testUpTime = 1;
    public bool testIsBreak;

    /// <summary>
    /// Pending timer that hides the unregister button when the cancellation window closes.
    /// ResetRegistrationInfo cancels it so a timer left over from an earlier tournament or refresh
    /// cannot fire on the current page.
    /// </summary>
    public Delayed.Action<bool> unregisterDeactivateAction;

    /// <summary>
    /// Every event subscription here is undone in OnDisable. Button listeners are the exception:
    /// they stay on the buttons, so they are added only on the first enable.
    /// </summary>
    void OnEnable()
    {
        LobbyMain.LoggedIn += OnLobbyLogin;
        tournamentsCollectionView.selectedItem.Updated += SelectedItem_Updated;
        SFS.ExtensionResponseReceived += OnExtensionResponseReceived;
        Localization.CurrentLanguageUpdated += UpdateLocalizedTexts;

        TimeZoneData.currentTimeZoneOffset.Updated += UpdateStatusMsg;

        if (serverConnection != null)
        {
            serverConnection.ServerMessageReceived += OnExtensionResponseReceived;
        }

        if (!r_initialized)
        {
            registerPromptButton.onClick.AddListener(OnRegisterPromptButtonClick);
            unregisterPromptButton.onClick.AddListener(OnUnregisterPromptButtonClick);
            cancelRegisterationButton.onClick.AddListener(OnCancelRegistrationButtonClick);
            registerButton.onClick.AddListener(OnRegisterButtonClick);

            r_initialized = true;
        }

        playersCollection.Updated += OnPlayersCollectionUpdated;
        playersCollection.ItemUpdated += OnPlayersCollectionUpdated;
        playersCollection.ItemAdded += OnPlayersCollectionUpdated;
        playersCollection.ItemRemoved += OnPlayersCollectionUpdated;

        // Starts the polling loop by name. It idles while no tournament is loaded.
        StartCoroutine("DBSERVERFIX");
    }

    void OnDisable()
    {
        LobbyMain.LoggedIn -= OnLobbyLogin;
        tournamentsCollectionView.selectedItem.Updated -= SelectedItem_Updated;
        SFS.ExtensionResponseReceived -= OnExtensionResponseReceived;
        Localization.CurrentLanguageUpdated -= UpdateLocalizedTexts;

        TimeZoneData.currentTimeZoneOffset.Updated -= UpdateStatusMsg;

        if (serverConnection != null)
        {
            serverConnection.ServerMessageReceived -= OnExtensionResponseReceived;
        }

        playersCollection.Updated -= OnPlayersCollectionUpdated;
        playersCollection.ItemUpdated -= OnPlayersCollectionUpdated;
        playersCollection.ItemAdded -= OnPlayersCollectionUpdated;
        playersCollection.ItemRemoved -= OnPlayersCollectionUpdated;
    }

    /// <summary>
    /// Drops the room name so pushes from serverConnection share the same handling as SFS extension
    /// responses.
    /// </summary>
    private void OnExtensionResponseReceived(string _extName, string _roomName, SFSObject _dataObject)
    {
        OnExtensionResponseReceived(_extName, _dataObject);
    }

    /// <summary>
    /// Nothing is processed while the page is hidden. A GetTournamentInfo reply is handled before
    /// the tournament id check, so any such reply updates the page and replaces tournamentId with
    /// the id in its payload.
    /// </summary>
    void OnExtensionResponseReceived(string _extName, SFSObject _dataObject)
    {
        if (!pageOpened)
        {
            return;
        }

        switch (_extName)
        {
            case "GetTournamentInfo":
                OnGetTournamentInfo(_dataObject);
                return;
        }

        // Messages whose tournamentId differs from the open tournament are dropped. Messages
        // without that key pass through, and if reading the id throws, the empty catch also lets
        // the message through.
        try
        {
            if (_dataObject.ContainsKey("tournamentId") && tournamentId != _dataObject.GetInt("tournamentId"))
            {
                return;
            }
        }
        catch {}

        switch (_extName)
        {
            case "TournamentCancelled":
                OnTournamentCancelled(_dataObject);
                break;
            case "TournamentUpdate":
                TournamentStatusUpdated(_dataObject);
                break;
            case "TournamentCurrentLevelUpdate":
                OnTournamentLevelUp(_dataObject);
                break;
            case "TourPlayerUpdate":
                TournamentPlayersUpdated(_dataObject);
                break;
        }
    }

    /// <summary>
    /// A null selection or a view that is not a TournamentItem throws on the cast or dereference.
    /// In that case the catch clears the page and shows the no-data elements.
    /// </summary>
    void SelectedItem_Updated()
    {
        try
        {
            ListItem _li = tournamentsCollectionView.selectedItem.Value;
            TournamentItem tournamentItem = (TournamentItem) _li.view;
            OpenPage(tournamentItem.id);
            print("tPage " + tournamentItem.id);
        }
        catch
        {
            ResetPage();
            OnGetTournamentInfoFail(string.Empty);
            print("tPage none");
        }
    }

    /// <summary>
    /// The saved redirect is deleted before the page opens, so a stored tournament id is acted on
    /// only once per saved file.
    /// </summary>
    void OnLobbyLogin()
    {
        RedirectRequest _redirectRequest = LocalData.Load<RedirectRequest>(RedirectRequest.commonFileName, string.Empty);
        if ((_redirectRequest != null) && (_redirectRequest.tournamentId > 0))
        {
            _redirectRequest.DeleteFile();

            OpenPage(_redirectRequest.tournamentId);
        }
    }

    /// <summary>
    /// Matches by name rather than id; a matching cancellation hides and clears the page.
    /// </summary>
    void OnTournamentCancelled(SFSObject dataObj)
    {
        string _tournamentName = dataObj.GetUtfStringSafe("tournamentName");
        if (_tournamentName.Equals(tournamentName.Value))
        {
            ClosePage();
        }
    }

    /// <summary>
    /// A status change does not patch fields locally; it only schedules a full info re-request for
    /// the open tournament.
    /// </summary>
    void TournamentStatusUpdated(SFSObject dataObj)
    {
        int _tournamentId = dataObj.GetInt("tournamentId");
        if (tournamentId == _tournamentId)
        {
            if (!reqQueued)
            {
                QueueInfoRefresh();
            }
        }
    }

    void TournamentPlayersUpdated(SFSObject dataObj)
    {
        int _tournamentId = dataObj.GetInt("tournamentId");
        if (tournamentId == _tournamentId)
        {
            if (!reqQueued)
            {
                QueueInfoRefresh();
            }
        }
    }

    /// <summary>
    /// Debounce: the first push starts a one-second wait, and pushes during that wait are absorbed.
    /// For example, player updates at 0.0 s, 0.3 s and 0.8 s lead to one request at about 1.0 s.
    /// </summary>
    void QueueInfoRefresh()
    {
        if (!reqQueued)
        {
            StartCoroutine("QueueInfoRefresh_c");
        }
    }

    /// <summary>
    /// reqQueued is raised before the wait and lowered only after the request has been sent, which
    /// closes the window that absorbs extra pushes.
    /// </summary>
    IEnumerator QueueInfoRefresh_c()
    {
        reqQueued = true;

        yield return new WaitForSeconds(1f);

        GetTournamentInfo();
        
        reqQueued = false;
    }

    /// <summary>
    /// A status key containing "cancel" in any letter case shows an informational popup instead of
    /// opening the page.
    /// </summary>
    void OnTournamentItemTapped(TournamentItem ti)
    {
        if (ti.statusKey.ToLower().Contains("cancel"))
        {
            Popup.Show(Localization.GetString("tournament_cancelled", "Tournament Cancelled"), Localization.GetString("tournament_cancelled_check_others", "This tournament has been cancelled, please check out other available tournaments"), Localization.CommonStrings.ok, Popup.Dismiss);
        }
        else
        {
            OpenPage(ti.id);
        }
    }

    /// <summary>
    /// Follows the page object's own active flag, so the page counts as open even when a parent
    /// object is inactive.
    /// </summary>
    bool pageOpened
    {
        get { return tournamentPage.activeSelf; }
    }

    /// <summary>
    /// Opening the tournament already shown does nothing. Otherwise ResetPage runs first, which
    /// zeroes tournamentId, so the new id is assigned only afterwards. The info request and the
    /// players collection are then pointed at it.
    /// </summary>
    public void OpenPage(int tId)
    {
        if (pageOpened && tournamentId == tId)
        {
            return;
        }

        ResetPage();

        tournamentId = tId;

        if (!tournamentPage.activeSelf)
        {
            tournamentPage.SetActive(true);
        }

        GetTournamentInfo();
        playersCollection.UpdateTournamentId(tId);
    }

    /// <summary>
    /// Hides the page first and then clears its state, leaving tournamentId at zero.
    /// </summary>
    void ClosePage()
    {
        if (tournamentPage.activeSelf)
        {
            tournamentPage.SetActive(false);
        }

        ResetPage();
    }

    /// <summary>
    /// Resolves texts again from the stored keys, so a language switch updates the page without
    /// asking the server.
    /// </summary>
    void UpdateLocalizedTexts()
    {
        moneyType.Value = Localization.FindString(moneyTypeKey);
        gameName.Value = Localization.FindString(gameNameKey);
        UpdateStatusMsg();
    }
    
    /// <summary>
    /// Sends the request, shows all three section spinners and restarts the five-second timeout.
    /// Stopping the timer before starting it keeps one timer, measured from the latest request.
    /// </summary>
    void GetTournamentInfo()
    {
        if (tournamentId == 0)
        {
            OnGetTournamentInfoFail(string.Empty);
            return;
        }

        SFSObject dataObject = new SFSObject();
        dataObject.PutInt("tournamentId", tournamentId);
        dataObject.PutInt("userId", UserStatics.Id.Value);

        if (serverConnection != null)
        {
            serverConnection.SendMessageToServer("GetTournamentInfo", serverConnection.lastJoinedRoom, dataObject);
        }
        else
        {
            SFS.SendExtensionRequest("GetTournamentInfo", dataObject);
        }

        loadingIndicatorDetails.SetActive(true);
        loadingIndicatorBlindUp.SetActive(true);
        loadingIndicatorPrizePool.SetActive(true);

        StopCoroutine("TimeoutInfo");
        StartCoroutine("TimeoutInfo");
    }

    /// <summary>
    /// Runs to the end only if OnGetTournamentInfo has not stopped it within five seconds. It then
    /// shows the no-data elements, and only the details spinner is hidden.
    /// </summary>
    System.Collections.IEnumerator TimeoutInfo()
    {
        yield return new WaitForSeconds(5f);

        OnGetTournamentInfoFail(string.Empty);
    }
    
    /// <summary>
    /// A reply with detailResult true overwrites the cached tournament fields. Blinds, prize pool,
    /// registration buttons and texts are then rebuilt whatever that flag was, each using its own
    /// result flag or the cached fields.
    /// </summary>
    void OnGetTournamentInfo(SFSObject dataObj)
    {
        StopCoroutine("TimeoutInfo");
        loadingIndicatorDetails.SetActive(false);

        if (dataObj.GetBool("detailResult"))
        {
            tournamentId = dataObj.GetIntSafe("tournamentId");
            tournamentName.Value = dataObj.GetUtfStringSafe("tournamentName");
            gameNameKey = dataObj.GetUtfStringSafe("gameName");
            gameType = GameStatics.GetGameType(gameNameKey);
            statusKey = dataObj.GetUtfStringSafe("tournamentStatus");
            moneyTypeKey = dataObj.GetUtfStringSafe("moneyType");
            buyIn.Value = dataObj.GetDoubleSafe("buyIn");
            ticketsRequired.Value = dataObj.GetIntSafe("ticketCount");
            rebuyTimes.Value = dataObj.GetIntSafe("rebuyIn");
            // Both permissions come from their counts. For example, rebuyIn 2 makes rebuy allowed,
            // and 0 makes it not allowed. Only a doubleBuyIn value of 1 enables double buy-in.
            rebuyAllowed.Value = rebuyTimes.Value > 0;
            doubleBuyInAllowed.Value = dataObj.GetIntSafe("doubleBuyIn") == 1;
            addOnAmount.Value = dataObj.GetIntSafe("addOnAmount");
            addOnTimes.Value = dataObj.GetIntSafe("addOnAllowed");
            addOnAllowed.Value = addOnTimes.Value > 0;
            startingChips.Value = dataObj.GetDoubleSafe("startingChips");
            registrationStartTime.stringValue = dataObj.GetUtfStringSafe("regStartTime");
            registrationEndTime.stringValue = dataObj.GetUtfStringSafe("regEndTime");
            tournamentStartTime.stringValue = dataObj.GetUtfStringSafe("tournamentStartTime");
            cancellationWndowTime = dataObj.GetIntSafe("tournamentCancellationTime");
            prizePool.Value = dataObj.GetDoubleSafe("prizePool");
            registered.Value = dataObj.GetBoolSafe("isRegistered");
            enrolledPlayers.Value = dataObj.GetUtfStringSafe("enrolled");
            // The image field is a comma-separated list: the first entry is the thumbnail and the
            // second is the banner. If there is only one entry, the index throws and the banner
            // URL keeps its previous value.
            try
            {
                thumbnail.url = GameStatics.BaseURLTournamentImages + dataObj.GetUtfString("tournamentImage").Split(',')[0];
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
            try
            {
                banner.url = GameStatics.BaseURLTournamentImages + dataObj.GetUtfString("tournamentImage").Split(',')[1];
            }
            catch {}

            // The status enum is derived from the key here and drives the status objects, the
            // messages, the blind timing and the registration buttons.
            statusCode = GameStatics.GetTournamentStatus(statusKey);
            statusObjects.Value = statusCode;
            UpdateStatusMsg();

            if (infoElements != null)
            {
                for (int i = 0; i < infoElements.Length; i++)
                {
                    infoElements[i].SetActive(true);
                }
            }
        }
        else
        {
            OnGetTournamentInfoFail(string.Empty);
        }

        // ResetInfo does not clear gameType or statusCode. When detailResult is false, these calls
        // therefore work with the values from the last successful reply.
        PopuplateBlindDetails(dataObj);
        PopulatePrizePoolDetails(dataObj);
        UpdateRegistrationElements();
        UpdateLocalizedTexts();

        playersCollection.UpdateTournamentStatus(statusCode);

        // For an ended tournament this replaces any next-level time set by PopuplateBlindDetails
        // with the tournament start time.
        if (statusCode == GameStatics.TournamentStatus.Ended)
        {
            nextLevelStartTime.stringValue = tournamentStartTime.stringValue;
        }
    }

    /// <summary>
    /// Every ten seconds it checks whether the current local time lies within one minute of a
    /// schedule boundary. The boundaries are registration start while Recent, registration end for
    /// any status below Ended, and tournament start for any status other than Live. A boundary in
    /// range schedules a page refresh and a list reload ten seconds later.
    /// </summary>
    System.Collections.IEnumerator DBSERVERFIX()
    {
        while (true)
        {
            if (tournamentId <= 0)
            {
                yield return new WaitForSeconds(10f);
                continue;
            }

            if (statusCode == GameStatics.TournamentStatus.Recent)
            {
                // Example: with registration start at 12:00 local and the clock at 11:59:30, the
                // difference is 0.5 minutes, which lies between -1 and 1. Each ten-second pass
                // inside that two-minute window schedules another refresh pair.
                if(Extensions.IsInBetween(DateTimeExt.ParseGMTToLocal(registrationStartTime.stringValue).Subtract(DateTime.Now).TotalMinutes, -1, 1))
                {
                    print("need a time machine!");
                    new Delayed.Action(QueueInfoRefresh, 10f);
                    new Delayed.Action(collection.LoadItems, 10f);
                }
            }

            // Relies on enum order: every status whose value is below Ended takes part in this
            // check.
            if (statusCode < GameStatics.TournamentStatus.Ended)
            {
                if (Extensions.IsInBetween(DateTimeExt.ParseGMTToLocal(registrationEndTime.stringValue).Subtract(DateTime.Now).TotalMinutes, -1, 1))
                {
                    print("NEED A TIME MACHINE!");
                    new Delayed.Action(QueueInfoRefresh, 10f);
                    new Delayed.Action(collection.LoadItems, 10f);
                }
            }

            if (statusCode != GameStatics.TournamentStatus.Live)
            {
                if (Extensions.IsInBetween(DateTimeExt.ParseGMTToLocal(tournamentStartTime.stringValue).Subtract(DateTime.Now).TotalMinutes, -1, 1))
                {
                    print("NEED A MOTHERFUCKING TIME MACHINE!");
                    new Delayed.Action(QueueInfoRefresh, 10f);
                    new Delayed.Action(collection.LoadItems, 10f);
                }
            }

            yield return new WaitForSeconds(10f);
        }
    }
    
    /// <summary>
    /// Hides the details spinner and shows every no-data element. The passed error text is not
    /// displayed.
    /// </summary>
    void OnGetTournamentInfoFail(string error)
    {
        loadingIndicatorDetails.SetActive(false);

        if (noDataElements != null)
        {
            for (int i = 0; i < noDataElements.Length; i++)
            {
                noDataElements[i].SetActive(true);
            }
        }
    }
    
    /// <summary>
    /// Texas games show the blind header and all other game types show the ante header. The rows
    /// get matching flags below.
    /// </summary>
    void PopuplateBlindDetails(SFSObject dataObj)
    {
        loadingIndicatorBlindUp.SetActive(false);

        blindsList.ClearItems();

        switch (gameType)
        {
            case GameStatics.GameType.Texas:
                blindTitle.SetActive(true);
                anteTitle.SetActive(false);
                break;
            case GameStatics.GameType.Badugi:
                blindTitle.SetActive(false);
                anteTitle.SetActive(true);
                break;
            default:
                blindTitle.SetActive(false);
                anteTitle.SetActive(true);
                break;
        }

        if (dataObj.GetBool("blindResult"))
        {
            // The other arrays are requested at the length of levels so that index i lines up
            // across all five.
            int[] levels = dataObj.GetIntArraySafe("blindLevel", 0);
            double[] antes = dataObj.GetDoubleArraySafe("anteAmount", levels.Length);
            string[] stakes = dataObj.GetUtfStringArraySafe("stake", levels.Length);
            int[] upTimes = dataObj.GetIntArraySafe("levelUpTime", levels.Length);
            bool[] selected = dataObj.GetBoolArraySafe("isActive", levels.Length);

            // A backward pass keeps only the last true isActive flag. For example, [true, false,
            // true, false] becomes [false, false, true, false].
            bool wasLive = false;
            for (int i = selected.Length - 1; i >= 0; i--)
            {
                if (wasLive)
                {
                    selected[i] = false;
                }

                if (selected[i])
                {
                    wasLive = true;
                }
            }

            // Tracks whether any row stayed selected after the backward pass; if none did, the
            // no-live-level defaults below are used.
            bool foundLive = false;

            for (int i = 0; i < levels.Length; i++)
            {
                TournamentBlindItem ti = blindsList.AddNewItem().GetComponent<TournamentBlindItem>();

                ti.ante.Value = antes[i];
                ti.blind.Value = stakes[i];
                ti.Level = levels[i];
                ti.timeGap.Value = upTimes[i];
                ti.selected.Value = selected[i];
                ti.isBlindGame.Value = gameType == GameStatics.GameType.Texas;
                ti.isAnteGame.Value = !(gameType == GameStatics.GameType.Texas);

                // The active row sets current and next to its own values first, then tries the
                // following row. On the last level, i + 1 is out of range, the catch swallows it,
                // and next stays equal to current.
                if(ti.selected.Value)
                {
                    foundLive = true;

                    currentLevel.Value = levels[i];
                    currentStakes.Value = stakes[i];

                    nextLevel.Value = levels[i];
                    nextStakes.Value = stakes[i];

                    try
                    {
                        nextLevel.Value = levels[i + 1];
                        nextStakes.Value = stakes[i + 1];
                    }
                    catch
                    {
                    }

                    // While Live, the next level is placed the row's full level length from now,
                    // in UTC, not the time left in the level.
                    if (statusCode == GameStatics.TournamentStatus.Live)
                    {
                        nextLevelStartTime.Value = DateTime.UtcNow.Add(new TimeSpan(0, upTimes[i], 0));
                    }
                }
            }

            // With no active level, the display shows level 0 with "--/--" and level 1 as next. If
            // there are no levels, stakes[0] throws after nextLevel is set, so nextStakes keeps
            // its old value. The next-level time falls back to the tournament start.
            if(!foundLive)
            {
                currentLevel.Value = 0;
                currentStakes.Value = "--/--";

                try
                {
                    nextLevel.Value = 1;
                    nextStakes.Value = stakes[0];
                }
                catch
                {
                }

                nextLevelStartTime.stringValue = tournamentStartTime.stringValue;
            }
        }

        print(Extensions.WithColorTag("ts", Color.green) + nextLevelStartTime.Value);
        // Recalculates the break countdown from the rows just built.
        UpdateNextBreakTimer();
    }
    
    /// <summary>
    /// A server push sets the level header directly from the payload, moves the highlighted row
    /// without rebuilding the list, and resets the next-level and break timers.
    /// </summary>
    void OnTournamentLevelUp(SFSObject dataObj)
    {
        var level = new SFSHandlers.TournamentCurrentLevelUpdateData(dataObj);
        
         currentLevel.Value = level.currentLevel;
         nextLevel.Value = level.nextLevel;
         currentStakes.Value = level.currentStake;
         nextStakes.Value = level.nextStake;

        // Rows with Level 0 mark breaks. The first selected row is cleared, then the first break
        // row at or after it is selected. If no row was selected, the search starts from row 0.
        if (level.isBreak)
        {
            int _prevLive = 0;
            for (int i = 0; i < blindsList.items.Count; i++)
            {
                if (blindsList.items[i].GetComponent<TournamentBlindItem>().selected.Value)
                {
                    blindsList.items[i].GetComponent<TournamentBlindItem>().selected.Value = false;
                    _prevLive = i;
                    break;
                }
            }
            for (int i = _prevLive; i < blindsList.items.Count; i++)
            {
                if (blindsList.items[i].GetComponent<TournamentBlindItem>().Level == 0)
                {
                    blindsList.items[i].GetComponent<TournamentBlindItem>().selected.Value = true;
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < blindsList.items.Count; i++)
            {
                blindsList.items[i].GetComponent<TournamentBlindItem>().selected.Value = blindsList.items[i].GetComponent<TournamentBlindItem>().Level == (int) currentLevel.Value;
            }
        }

        if (statusCode == GameStatics.TournamentStatus.Ended)
        {
            nextLevelStartTime.stringValue = tournamentStartTime.stringValue;
        }
        else
        {
            // The countdown comes from the payload's remaining seconds. For example, 90 gives now
            // plus one and a half minutes.
            nextLevelStartTime.Value = DateTimeExt.UtcNow.Add(TimeSpan.FromSeconds((double) level.remainingSeconds));
        }

        UpdateNextBreakTimer();

        // A level update while the cached status is not Live re-requests full info, so the status
        // is refreshed from the server.
        if (statusCode != GameStatics.TournamentStatus.Live)
        {
            GetTournamentInfo();
        }
    }

    /// <summary>
    /// Works only while Live. From the selected row onward it adds up timeGap minutes of non-break
    /// rows until the first Level 0 row, and the break time is now plus that sum. For example, an
    /// active gap of 10 and a next gap of 15 before a break give 25 minutes. With no break row
    /// after the active one, nextBreakStartTime is left unchanged.
    /// </summary>
    void UpdateNextBreakTimer()
    {
        TournamentBlindItem activeItem = null;
        int minutesToBreak = 0;

        if (blindsList.items.Count > 0 && statusCode == GameStatics.TournamentStatus.Live)
        {
            for(int i = 0; i < blindsList.items.Count; i++)
            {
                TournamentBlindItem ti = blindsList.items[i].GetComponent<TournamentBlindItem>();
                if(ti.selected.Value)
                {
                    activeItem = ti;
                }

                if(activeItem == null)
                {
                    continue;
                }

                if(ti.Level == 0)
                {
                    nextBreakStartTime.Value = DateTime.Now.Add(new TimeSpan(0, minutesToBreak, 0));

                    break;
                }
                else
                {
                    minutesToBreak += (int) ti.timeGap.Value;
                }
            }
        }
    }

    /// <summary>
    /// Each amount is the pool times rate divided by 100. For example, a pool of 5000 and a rate of
    /// 25 give 1250. The pool comes from this same reply, or stays at the reset value of 0 when the
    /// details part failed. The rank count drives the loop.
    /// </summary>
    void PopulatePrizePoolDetails(SFSObject dataObj)
    {
        loadingIndicatorPrizePool.SetActive(false);

        prizePoolList.ClearItems();

        if (dataObj.GetBool("prizeResult"))
        {
            prizePoolRanks = dataObj.GetUtfStringArraySafe("playerRank", 0);
            prizePoolRates = dataObj.GetFloatArraySafe("poolPercentage", 0);
            prizePoolAmounts = new double[prizePoolRanks.Length];

            for (int i = 0; i < prizePoolRanks.Length; i++)
            {
                prizePoolAmounts[i] = prizePool.Value * (prizePoolRates[i] / 100);

                TournamentPrizePoolItem pp = prizePoolList.AddNewItem().GetComponent<TournamentPrizePoolItem>();

                pp.rank.Value = prizePoolRanks[i];
                pp.rate.Value = prizePoolRates[i];
                pp.amount.Value = prizePoolAmounts[i];
            }
        }
    }

    /// <summary>
    /// From Ended onward, lists every player with a positive won amount, in collection order.
    /// Before that the list is left empty after clearing.
    /// </summary>
    void PopulatePrizePoolPlayersDetails()
    {
        if (prizePoolPlayersList == null)
        {
            return;
        }

        prizePoolPlayersList.ClearItems();

        if (statusCode >= GameStatics.TournamentStatus.Ended)
        {
            for (int i = 0; i < playersCollection.GetItemsCount(); i++)
            {
                TournamentPlayerData tournamentPlayer = playersCollection.GetItem<TournamentPlayerData>(i);
                if (tournamentPlayer.wonAmount > 0)
                {
                    TournamentPlayerItem ppp = prizePoolPlayersList.AddNewItem().GetComponent<TournamentPlayerItem>();

                    ppp.data = tournamentPlayer;
                }
            }
        }
    }
    
    /// <summary>
    /// Adapter that lets the item-level collection events share the full recompute.
    /// </summary>
    void OnPlayersCollectionUpdated(int arg1, UICollectionItemDataBase arg2)
    {
        OnPlayersCollectionUpdated();
    }

    /// <summary>
    /// While Live, only players seated at a table (with a non-empty table room name) count as
    /// remaining; in any other status, every player counts. From Ended onward, item 0 is shown as
    /// the top ranker.
    /// </summary>
    void OnPlayersCollectionUpdated()
    {
        playerNames = new string[playersCollection.GetItemsCount()];

        int remPlayers = 0;

        for (int i = 0; i < playersCollection.GetItemsCount(); i++)
        {
            TournamentPlayerData tournamentPlayer = playersCollection.GetItem<TournamentPlayerData>(i);
            playerNames[i] = tournamentPlayer.username;

            if (statusCode == GameStatics.TournamentStatus.Live)
            {
                if (!string.IsNullOrEmpty(tournamentPlayer.tableSfsRoomName))
                {
                    remPlayers++;
                }
            }
            else
            {
                remPlayers++;
            }

            if (statusCode >= GameStatics.TournamentStatus.Ended)

            {
                if (i == 0)
                {
                    if (topRankerNameText != null)
                    {
                        topRankerNameText.transform.parent.gameObject.SetActive(true);
                    }
                    
                    if (topRankerNameText != null)
                    {
                        topRankerNameText.text = tournamentPlayer.username;
                    }

                    if (topRankerAmountText != null)
                    {
                        topRankerAmountText.text = tournamentPlayer.amount.ToFormattedString(true, false);
                    }

                    if (topRankerAvatarImage != null)
                    {
                        topRankerAvatarImage.url = GameStatics.BaseURLAvatar + tournamentPlayer.avatar;
                    }
                }
            }
        }

        // The enrolled text has the form "count/limit", and only the count is replaced. For
        // example, "12/50" with 14 players becomes "14/50". Without a slash, the index throws and
        // the text stays unchanged.
        try
        {
            enrolledPlayers.Value = string.Format("{0}/{1}", playersCollection.GetItemsCount(), enrolledPlayers.Value.Split('/') [1]);
        }
        catch
        {
            
        }
            

        remainingPlayers.Value = remPlayers;

        PopulatePrizePoolPlayersDetails();
    }

    /// <summary>
    /// Adds the same listeners as OnEnable under the same flag, so calling both adds them once.
    /// </summary>
    void InitRegistrationButtons()
    {
        if (r_initialized)
        {
            return;
        }

        registerPromptButton.onClick.AddListener(OnRegisterPromptButtonClick);
        unregisterPromptButton.onClick.AddListener(OnUnregisterPromptButtonClick);
        cancelRegisterationButton.onClick.AddListener(OnCancelRegistrationButtonClick);
        registerButton.onClick.AddListener(OnRegisterButtonClick);

        r_initialized = true;
    }
    
    /// <summary>
    /// Hides both buttons and cancels the pending timer, then shows at most one button for the
    /// status. After registration closes, a registered player may unregister until the start time
    /// minus the cancellation window. For example, with a 20:00 start, a 30-minute window and a
    /// 19:00 clock, 1800 seconds remain, and a timer hides the button when they run out.
    /// </summary>
    void UpdateRegistrationElements()
    {
        ResetRegistrationInfo();

        switch (statusCode)
        {
            case GameStatics.TournamentStatus.Registering:
                registerPromptButton.gameObject.SetActive(true);
                break;
            case GameStatics.TournamentStatus.Registered:
                unregisterPromptButton.gameObject.SetActive(true);
                break;
            case GameStatics.TournamentStatus.RegistrationOver:
                if(registered.Value)
                {
                    double _secondsToUnregisterLeft = tournamentStartTime.Value.Subtract(TimeSpan.FromMinutes(cancellationWndowTime)).Subtract(DateTime.Now).TotalSeconds;
                    print("secondssRemainigToUnregister : " + _secondsToUnregisterLeft);
                    if(_secondsToUnregisterLeft > 0)
                    {
                        statusMsg.Value = string.Empty;
                        unregisterPromptButton.gameObject.SetActive(true);
                        // No hide timer is created when the remaining time is 999999 seconds or
                        // more; the button is then simply shown.
                        if(_secondsToUnregisterLeft < 999999)
                            unregisterDeactivateAction = new Delayed.Action<bool>(HideCancelRegisterButton, false, (float)_secondsToUnregisterLeft);
                    }
                }
                break;
        }

        UpdateStatusMsg();
    }

    /// <summary>
    /// Closes the unregister option and sets the closed-registration message once the cancellation
    /// window ends.
    /// </summary>
    void HideCancelRegisterButton(bool b)
    {
        unregisterPromptButton.gameObject.SetActive(false);
        statusMsg.Value = Localization.GetString("registration_are_closed", "Registrations are closed");
    }

    /// <summary>
    /// Opens the register popup with double buy-in off and no error, so state from an earlier
    /// attempt does not carry over.
    /// </summary>
    void OnRegisterPromptButtonClick()
    {
        r_doubleBuyInToggle.isOn = false;
        r_errorMsg.Value = string.Empty;

        registerPopUp.Activate();
    }

    void OnCancelRegistrationButtonClick()
    {
        registerPopUp.Deactivate();
    }

    /// <summary>
    /// After confirmation, sends status 1 with the toggle's double buy-in choice. Both popup
    /// buttons stay disabled until the success or failure callback enables them again.
    /// </summary>
    void OnRegisterButtonClick()
    {
        r_errorMsg.Value = string.Empty;

        Popup.Show(Localization.GetString("are_you_sure", "Are you sure?"), Localization.GetString("click_ok_processed_with_registration", "Click Ok to procceed with registration"), Localization.CommonStrings.ok, () => 
        {
            Popup.Dismiss();

            registerButton.interactable = false;
            cancelRegisterationButton.interactable = false;
            RegisterUnregisterTournamentHandler(1, r_doubleBuyInToggle.isOn, OnRegistrationSuccess, OnRegistrationFail);
            Popup.Dismiss();
            
        }, Localization.CommonStrings.cancel, Popup.Dismiss);
    }

    /// <summary>
    /// Closes the popup, shows the start time converted to local time and re-requests info so the
    /// buttons follow the new registration state.
    /// </summary>
    void OnRegistrationSuccess(SFSObject dataObj)
    {
        registerButton.interactable = true;
        cancelRegisterationButton.interactable = true;
        registerPopUp.Deactivate();

        Popup.Show(Localization.GetString("registration_success"), Localization.GetString("tournament_start", "Tournament Start") + "\n" + DateTimeExt.ParseGMTToLocal(tournamentStartTime.stringValue).ToString(GameStatics.dateTimeFormat), Localization.CommonStrings.ok, Popup.Dismiss);

        GetTournamentInfo();
    }

    /// <summary>
    /// Keeps the popup open and shows the server's error inside it, so the user can retry.
    /// </summary>
    void OnRegistrationFail(string error)
    {
        registerButton.interactable = true;
        cancelRegisterationButton.interactable = true;
        r_errorMsg.Value = error;
    }

    /// <summary>
    /// Sends status 0 without double buy-in. On success the info is refreshed and a refund message
    /// appears. On failure the error string is used as a localization key, with a generic message
    /// as fallback.
    /// </summary>
    void OnUnregisterPromptButtonClick()
    {
        Popup.Show(Localization.GetString("are_you_sure", "Are you sure?"), Localization.GetString("cancel_register_string", "Are you sure, cancel this registered?"), Localization.CommonStrings.yes, () =>
        {
            unregisterPromptButton.interactable = false;

            Popup.Dismiss();

            RegisterUnregisterTournamentHandler(0, false, delegate (SFSObject sfsObj)
            {
                unregisterPromptButton.interactable = true;
                GetTournamentInfo();

                Popup.Show(Localization.CommonStrings.successTitle, Localization.GetString("registration_was_canceled_amount_refund_to_your_account", "Your registration was canceled. Amount will be refunded to your account"), Localization.CommonStrings.ok, Popup.Dismiss);
            }, delegate (string error)
            {
                unregisterPromptButton.interactable = true;
                Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(error, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
            });

        }, Localization.CommonStrings.no, Popup.Dismiss);
    }

    /// <summary>
    /// Builds the shared request, where status 1 registers and 0 unregisters and double buy-in is
    /// sent as 1 or 0. It goes through serverConnection when present, otherwise through SFS, and
    /// both routes hand the reply to the given callbacks.
    /// </summary>
    void RegisterUnregisterTournamentHandler(int status, bool doubleBuyIn, Action<SFSObject> onSuccess, Action<string> onFailure)
    {
        SFSObject dataObj = new SFSObject();
        dataObj.PutInt("tournamentId", tournamentId);
        dataObj.PutInt("userId", UserStatics.id);
        dataObj.PutInt("status", status);
        dataObj.PutInt("isDoubleBuyIn", doubleBuyIn ? 1 : 0);

        if (serverConnection != null)
        {
            serverConnection.SendMessageToServerAwaited("RegisterUnregisterTournament", serverConnection.lastJoinedRoom, dataObj, onSuccess, onFailure);
        }
        else
        {
            SFS.CallExtension("RegisterUnregisterTournament", dataObj, onSuccess, onFailure);
        }
    }

    /// <summary>
    /// Maps the cached status to a single message. Recent shows the registration start converted to
    /// local time. Registering, Registered and any status without its own case clear the message.
    /// </summary>
    public void UpdateStatusMsg()
    {
        switch (statusCode)
        {
            case GameStatics.TournamentStatus.Recent:
                statusMsg.Value = Localization.GetString("registration_will_start_from", "Registrations will start from") + " " + DateTimeExt.ParseGMTToLocal(registrationStartTime.stringValue).ToString(GameStatics.dateTimeFormat);
                break;
            case GameStatics.TournamentStatus.Registering:
                statusMsg.Value = string.Empty;
                break;
            case GameStatics.TournamentStatus.Registered:
                statusMsg.Value = string.Empty;
                break;
            case GameStatics.TournamentStatus.RegistrationOver:
                statusMsg.Value = Localization.GetString("registration_are_closed", "Registrations are closed");
                break;
            case GameStatics.TournamentStatus.RegistrationFull:
                statusMsg.Value = Localization.GetString("tournament_registration_full", "All seats are full");
                break;
            case GameStatics.TournamentStatus.Cancelled:
                statusMsg.Value = "This tournament has been cancelled";
                break;
            case GameStatics.TournamentStatus.Ended:
                statusMsg.Value = Localization.GetString("tournament_has_ended", "Tournament has ended");
                break;
            default:
                statusMsg.Value = string.Empty;
                break;
        }
    }

    /// <summary>
    /// Clears details, the top-ranker panel, the player list and the registration controls, in that
    /// order, and leaves tournamentId at zero.
    /// </summary>
    void ResetPage()
    {
        ResetInfo();
        ResetPlayersInfo();
        playersCollection.ClearList();
        ResetRegistrationInfo();
    }

    /// <summary>
    /// Leaves statusCode, gameType and the text keys as they were; only a successful detail reply
    /// overwrites them.
    /// </summary>
    void ResetInfo()
    {
        tournamentId = 0;
        addOnTimes.Value = 0;
        prizePool.Value = 0;
        registered.Value = false;

        liveIndicator.SetActive(false);

        currentLevel.Value = 0;
        nextLevel.Value = 0;
        currentStakes.Value = string.Empty;
        nextStakes.Value = string.Empty;
        nextBreakStartTime.stringValue = string.Empty;
        nextLevelStartTime.stringValue = string.Empty;

        blindsList.ClearItems();
        prizePoolList.ClearItems();

        if (infoElements != null)
        {
            for (int i = 0; i < infoElements.Length; i++)
            {
                infoElements[i].SetActive(false);
            }
        }

        if (noDataElements != null)
        {
            for (int i = 0; i < noDataElements.Length; i++)
            {
                noDataElements[i].SetActive(false);
            }
        }

        statusMsg.Value = string.Empty;
    }

    /// <summary>
    /// Hides the top-ranker panel through the name text's parent and blanks its texts and avatar.
    /// Each field is checked separately, so any of them may be unassigned.
    /// </summary>
    void ResetPlayersInfo()
    {
        if (topRankerNameText != null)
        {
            topRankerNameText.transform.parent.gameObject.SetActive(false);
        }

        if (topRankerNameText != null)
        {
            topRankerNameText.text = string.Empty;
        }

        if (topRankerAmountText != null)
        {
            topRankerAmountText.text = string.Empty;
        }

        if (topRankerAvatarImage != null)
        {
            topRankerAvatarImage.Value = Download.Image.transparentSprite;
        }
    }

    /// <summary>
    /// Hides both registration buttons and cancels any pending hide timer.
    /// </summary>
    void ResetRegistrationInfo()
    {
        registerPromptButton.gameObject.SetActive(false);
        unregisterPromptButton.gameObject.SetActive(false);

        if(unregisterDeactivateAction != null)
        {
            unregisterDeactivateAction.CancelAction();
        }
    }

    /// <summary>
    /// Raises a fake level update through the SFS event path, so it reaches OnTournamentLevelUp
    /// only while the page is open. It carries no tournamentId, so the id filter lets it through.
    /// </summary>
    public void TestLevelUp()
    {
        SFSObject obj = new SFSObject();
        obj.PutInt("currentLevel", testCurrentLevel);
        obj.PutInt("upTime", testUpTime);
        obj.PutBool("isBreak", testIsBreak);
        SFS.FireExtensionResponseReceived("TournamentCurrentLevelUpdate", "Lobby", obj);
    }

    /// <summary>
    /// Prefers the current user's table. Rows before the user's own row may supply the first table
    /// found among other players. Once the user's row is reached the loop stops, keeping that
    /// earlier table if the user has none. With no tables at all, an empty room name is sent.
    /// </summary>
    public void OpenTable()
    {
        string tableToOpen = string.Empty;
        for (var i = 0; i < playersCollection.GetItemsCount(); i++)
        {
            TournamentPlayerData tournamentPlayer = playersCollection.GetItem<TournamentPlayerData>(i);
            if(tournamentPlayer.username.Equals(UserStatics.username))
            {
                if (!string.IsNullOrEmpty(tournamentPlayer.tableSfsRoomName))
                {
                    tableToOpen = tournamentPlayer.tableSfsRoomName;
                }

                break;
            }
            else if(string.IsNullOrEmpty(tableToOpen))
            {
                if (!string.IsNullOrEmpty(tournamentPlayer.tableSfsRoomName))
                {
                    tableToOpen = tournamentPlayer.tableSfsRoomName;
                }
            }
        }

        // Uses the rooms manager with a fixed zone when one is assigned, and otherwise opens a
        // table flagged as a tournament table through GameRoomsManager.
        if (roomsManager != null)
        {
            roomsManager.LaunchRoom(new ServerRoomLaunchRequest() {roomName = tableToOpen, zoneName = "Tp_Zn_Tournament"});
        }
        else
        {
            var data = new TableRequestData();
            data.roomName = tableToOpen;
            data.isTournamentTable = true;
            GameRoomsManager.OpenGameRoom(data);
        }
    }
    
    /// <summary>
    /// Saved locally under a fixed file name. OnLobbyLogin loads it, deletes the file and opens the
    /// stored tournament when its id is positive. The fileName setter ignores assignments, so the
    /// name cannot change.
    /// </summary>
    [Serializable]
    public class RedirectRequest : LocalDataClass
    {
        public static string commonFileName = "tournamentdata";

        public override string fileName
        {
            get { return commonFileName; }
            set {}
        }

        public int tournamentId;
    }
}
