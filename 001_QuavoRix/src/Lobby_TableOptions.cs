/*
 * Loads the lobby's table filter options (games, servers, stadiums, cards, stakes, limits, player
 * counts, speeds) through SmartFox extension requests and fills three parallel sets of controls
 * with them: the LW set drives the table list view, while the RWO and RWC sets drive quick join
 * and private table creation. Each Get… method seeds a static list with an "all" entry, sends its
 * request only while that list is null, and fills the dropdowns. OnExtensionResponse then routes
 * each reply by command name to an On… handler, which appends the server rows and refills the
 * dropdowns, so a dropdown value lines up with a list index. The option lists are static, so they
 * are shared by all instances and kept across disable, while dropdown values belong to each
 * instance. The table buttons form a carousel whose last entry is the selected game. The request
 * builders index the static lists, which stay null until their Get… method has run;
 * SendAllRequests, hooked to login, does this.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Sfs2X.Entities.Data;

public class Lobby_TableOptions : MonoBehaviour {

    #region General
    /// <summary>
    /// Each request adds a named process and its reply handler removes the same name, so the names
    /// must match in pairs, for example "gameStakes" in GetStakeOptions and OnGetStakes.
    /// </summary>
    public LoadingIndicator loadingIndicator;

    /// <summary>
    /// Both togglers are only ever switched to their first child, by the game dropdown and the
    /// money toggles below.
    /// </summary>
    public ChildToggler listViewsToggler;
    public ChildToggler gameViewToggler;
    #endregion

    #region Game Name
    /// <summary>
    /// Null until GetGameNames first runs. After a server reply it holds ALL GAMES at index 0, the
    /// server's games at 1..n and TOURNAMENTS last, so gamesNameDropdown.value indexes it directly.
    /// </summary>
    public static List<GameOption> loadedGameOptions;
    /// <summary>
    /// Key "0" makes activeGameIs7Stud true for this entry, and id 0 is what OpenCreatePanel
    /// rejects as "no game chosen".
    /// </summary>
    public static GameOption allGamesOption = new GameOption{ id = 0, key = "0", name = "ALL GAMES" };
    /// <summary>
    /// Id -1 keeps list refreshes and table creation from running while it is selected, because
    /// those paths check id &gt;= 0 or id &gt; 0.
    /// </summary>
    public static GameOption tournamentGameOption = new GameOption { id = -1, key = "tournaments", name = "TOURNAMENTS" };

    public class GameOption
    {
        public int id;
        public string key;
        public string name;
    }

    /// <summary>
    /// cashGamesViewToggle also decides the money type for quick join: on means real money, off
    /// means virtual money.
    /// </summary>
    public Toggle cashGamesViewToggle, chipGamesViewToggle;
    public Dropdown money_DD_LW;
    [Space]
    public Dropdown cards_DD_RWO, cards_DD_RWC, cards_DD_LW;
    public class CardOption
    {
        public int val;
        public string name;
        public override string ToString()
        {
            return $"[CardOption:: val:{val} name:{name}]";
        }
    }
    /// <summary>
    /// Fixed here and not loaded from the server. Val is sent as cardType. Index 0 (val 0) is the
    /// "all" entry, which the RWC dropdown leaves out.
    /// </summary>
    private static List<CardOption> loadedCardOptions = new List<CardOption>
    {
        new CardOption{val = 0 , name = "All CARDS" },
        new CardOption{val = 3 , name = "3 CARDS" },
        new CardOption{val = 4 , name = "4 CARDS" },
    };
    #endregion

    #region Stakes
    /// <summary>
    /// Null until GetStakeOptions runs. Index 0 is always allStakesOption because replies only
    /// append, so slider and dropdown positions index it directly.
    /// </summary>
    private static List<StakeOption> loadedStakeOptions;
    [Space]
    public Slider stakesSliderRWO;
    public Text blindsTextRWO;
    public Text buyInsTextRWO;

    public Slider stakesSliderRWC;
    public Text blindsTextRWC;
    public Text buyInsTextRWC;

    public Dropdown stakes_DD_LW;
    public class StakeOption
    {
        public int id;
        public string smallBlind, bigBlind, minBuyIn, maxBuyIn;

        /// <summary>
        /// Example: smallBlind "5" and bigBlind "10" give "5/10". This text labels the stakes
        /// dropdown entries and the slider readouts.
        /// </summary>
        public string blinds => smallBlind + "/" + bigBlind;
        public string buyIns => minBuyIn + "/" + maxBuyIn;

        public override string ToString()
        {
            return $"[StakeOption:id={id}, blinds={blinds}, buyIns={buyIns}]";
        }
    }

    private static StakeOption allStakesOption = new StakeOption { id = 0, smallBlind = "All", bigBlind = "All", minBuyIn = "All", maxBuyIn = "All" };
    #endregion

    #region Limits
    /// <summary>
    /// Seeded with allLimitsOption and filled by OnGetGamePotType. Each id is later sent both as
    /// the game type id and as the pot type id.
    /// </summary>
    private static List<LimitOption> loadedLimitOptions;
    [Space]
    public Dropdown limits_DD_RWO;
    public Dropdown limits_DD_RWC;
    public Dropdown limits_DD_LW;
    class LimitOption
    {
        public int id;
        public string name;
        public override string ToString()
        {
            return $"[LimitOption:: id:{id} name:{name}]";
        }
    }
    static LimitOption allLimitsOption = new LimitOption { id = 0, name = "ALL LIMITS" };
    #endregion

    #region Max Players
    /// <summary>
    /// Names hold the player count as text. Requests send the id, not the count.
    /// </summary>
    private static List<MaxPlayersOption> loadedMaxPlayersOptions;
    [Space]
    public Dropdown maxPlayers_DD_RWO;
    public Dropdown maxPlayers_DD_RWC;
    public Dropdown maxPlayers_DD_LW;

    class MaxPlayersOption
    {
        public int id;
        public string name;
        public override string ToString()
        {
            return $"[MaxPlayersOption::  id:{id} name:{name}]";
        }
    }
    static MaxPlayersOption allMaxPlayersOption = new MaxPlayersOption { id = 0, name = "ALL" };
    #endregion

    #region Speed
    static List<SpeedOption> loadedSpeedOptions;
    [Space]
    public Dropdown speed_DD_RWO;
    public Dropdown speed_DD_RWC;
    public Dropdown speed_DD_LW;

    class SpeedOption
    {
        public int id;
        public string name;
        public override string ToString()
        {
            return $"[SpeedOption:: id:{id} name:{name}]";
        }
    }
    static SpeedOption allSpeedsOption = new SpeedOption { id = 0, name = "ALL" };
    #endregion

    #region Server
    /// <summary>
    /// Stays null until GetServerOptions runs. The list-view, quick-join and channel-save paths
    /// index it with the server dropdown values.
    /// </summary>
    static List<ServerOption> loadedServerOptions = null;
    [Space]
    public Dropdown server_DD_RW;
    public Dropdown server_DD_LW;

    public class ServerOption
    {
        public int id;
        public string name;
    }
    static ServerOption allServerOption = new ServerOption { id = 0, name = "All" };
    #endregion

    #region Stadiums
    /// <summary>
    /// Two lists so that each stadium dropdown can be reloaded for a different server. Both are
    /// recreated, not cleared, when a reload starts.
    /// </summary>
    static List<StadiumOption> loadedStadiumOptionsRW;
    static List<StadiumOption> loadedStadiumOptionsLW;
    [Space]
    public Dropdown stadium_DD_RW;
    public Dropdown stadium_DD_LW;

    public class StadiumOption
    {
        public int id;
        public string name;
    }

    /// <summary>
    /// Mark which stadium list the next GetAllStadiums reply should fill. OnGetAllStadiums resets
    /// both to false after any reply.
    /// </summary>
    public bool requestedStadiumsRW = false;
    public bool requestedStadiumsLW = false;
    static StadiumOption allStadiumOption = new StadiumOption { id = 0, name = "All" };
    #endregion

    #region Create & Tables Section
    /// <summary>
    /// Per-button animations from the last ModifyTableSelection call, kept so that the next call
    /// can stop them before starting its own.
    /// </summary>
    Interpolate.Position[] posAnims;
    Interpolate.Scale[] scaleAnims;

    public UI_Panel PopupPanels;

    /// <summary>
    /// Press flash on the selected table button. It is stopped before a new one starts.
    /// </summary>
    Interpolate.UIGraphicColor btnAnim;
    #endregion

    #region Create Table Section
    [Space]
    public Text optionPanelTitleText;

    [Space]
    public Text createPanelTitleText;
    public InputField roomNameInputField;
    #endregion

    #region Table List View
    [Space]
    public UIList tablesList;
    public UISlideOut tableListViewSlideOut;
    public Dropdown gamesNameDropdown;
    public Text listStatusText;
    public Toggle hideFullTablesToggle;
    public InputField searchTableField;
    public Color[] listItemColors;
    #endregion

    /// <summary>
    /// Target scale and local position for each carousel slot, indexed by slot. Each array needs at
    /// least as many entries as tableButtons.
    /// </summary>
    public float[] tableButtonsScales = new float[0];
    public Vector3[] tableButtonsPositions = new Vector3[0];
    /// <summary>
    /// Sibling index per slot. Each click handler rebuilds it before ModifyTableSelection applies
    /// it.
    /// </summary>
    int[] tableButtonsSiblingIndex = new int[0];

    [Space]
    public List<Transform> tableButtons = new List<Transform>();

    /// <summary>
    /// Subscribes to server replies and to login. The last-session prompt is scheduled with a delay
    /// of 2 in Delayed.Function's units.
    /// </summary>
    private void OnEnable()
    {
        Delayed.Function(AskForLastSessionTable, 2);
        SFS.ExtensionResponseReceived += OnExtensionResponse;
        LobbyMain.LoggedIn += SendAllRequests;
        gamesNameDropdown.onValueChanged.AddListener(OnLWGameTypeValChanged);
    }

    /// <summary>
    /// Undoes OnEnable's subscriptions. Clearing lastTableOfLastSession means a later enable will
    /// not offer the prompt again.
    /// </summary>
    private void OnDisable()
    {
        SFS.ExtensionResponseReceived -= OnExtensionResponse;
        LobbyMain.LoggedIn -= SendAllRequests;

        UserStatics.lastTableOfLastSession = string.Empty;
        gamesNameDropdown.onValueChanged.RemoveListener(OnLWGameTypeValChanged);
    }

    #region Getting Data
    /// <summary>
    /// Runs on login. Every Get… call is lazy except the stadium one, which resets and re-requests
    /// each time. RefreshTablesList is sent at once with whatever is loaded so far; on the first
    /// login that is only the "all" entries at index 0.
    /// </summary>
    public void SendAllRequests()
    {
        Debug.Log("Sending all request", gameObject);
        GetGameNames();
        GetServerOptions();
        GetStadiumOptions();
        GetCardOptions();
        GetSpeedOptions();
        GetStakeOptions();
        GetLimitOptions();
        GetmaxPlayerOptions();
        RefreshTablesList();
    }
    
    /// <summary>
    /// Routes SmartFox extension replies by command name. Commands not listed here are ignored.
    /// </summary>
    void OnExtensionResponse(string cmd, SFSObject responseParams)
    {
        switch (cmd)
        {
            case "GetGameNameOrPotType":
                print("asdasdasd".WithColorTag(Color.blue));
                // Game names and pot types share one command. The reply's type field says which of
                // the two requests it answers.
                string responseType = responseParams.GetUtfString("type");
                if (responseType.Equals("pot"))
                {
                    OnGetGamePotType(responseParams);
                }
                else if(responseType.Equals("game"))
                {
                   OnGetGameNames(responseParams);
                }
                break;
            case "GetAllServers":
                OnGetAllServers(responseParams);
                break;
            case "GetAllStadiums":
                OnGetAllStadiums(responseParams);
                break;
            case "GetRoomNameToJoin":
                OnGetRoomNameToJoin(responseParams);
                break;
            case "GetGameTables":
                OnGetGameTables(responseParams);
                break;
            case "PrivateTableCreation":
                OnGetPrivateTableCreation(responseParams);
                break;
            case "GetStakes":
                OnGetStakes(responseParams);
                break;
            case "GetMaxPlayers":
                OnGetMaxPlayers(responseParams);
                break;
            case "GetGameSpeed":
                OnGetGameSpeed(responseParams);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Starts a fixed table name as a public, non-tournament table.
    /// </summary>
    public void TestStartGame()
    {
        StartGame("1_168195", false, false);
    }
    /// <summary>
    /// Every join path in this class ends here, handing the table name and both flags to
    /// GameRoom.RequestGameStart.
    /// </summary>
    public static void StartGame(string tableName, bool isPrivateTable, bool isTournamentTable)
    {
        GameRoom.RequestGameStart(new TableRequestData { roomName = tableName, isPrivateTable = isPrivateTable, isTournamentTable = isTournamentTable });
    }
    public void StartGame(string tableName, bool isPrivateTable)
    {
        StartGame(tableName, isPrivateTable, false);
    }

    /// <summary>
    /// Prompts only when a previous session left a table name. The Yes and No callbacks both clear
    /// that name.
    /// </summary>
    private void AskForLastSessionTable()
    {
        if (!string.IsNullOrEmpty(UserStatics.lastTableOfLastSession))
        {
            Popup.Show(Localization.GetString("contLastSession"), Localization.GetString("joinLastTable") + ": " + UserStatics.lastTableOfLastSession + "?", Localization.GetString("yes"), JoinLastSessionTable, Localization.GetString("no"), DontJoinLastSessionTable);
        }
    }

    private void JoinLastSessionTable()
    {
        Popup.Dismiss();

        bool isPriv = false;
        // A name starting with "PR" is joined as a private table, and anything else as public.
        // Example: "PRx" gives isPriv true, while "Px" and "xR" give false.
        if (UserStatics.lastTableOfLastSession[0].Equals('P'))
        {
            if (UserStatics.lastTableOfLastSession[1].Equals('R'))
            {
                isPriv = true;
            }
        }

        StartGame(UserStatics.lastTableOfLastSession, isPriv);
        // Cleared after the request so that the prompt is not offered again.
        UserStatics.lastTableOfLastSession = string.Empty;
    }

    private void DontJoinLastSessionTable()
    {
        Popup.Dismiss();
        UserStatics.lastTableOfLastSession = string.Empty;
    }

    /// <summary>
    /// Requires GetGameNames to have run. Returns null when no key matches.
    /// </summary>
    public GameOption GetGameOptionFromKey(string key)
    {
        return loadedGameOptions.Find(opt => opt.key.Equals(key));
    }

    /// <summary>
    /// Returns the game chosen in whichever view is showing: the list-view dropdown while the
    /// slide-out is open, otherwise the carousel's selected button.
    /// </summary>
    public GameOption selectedGameOption => tableListViewSlideOut.open ? selectedGameOptionLW : selectedGameOptionRW;

    public GameOption selectedGameOptionLW
    {
        get
        {
            // An empty dropdown or value 0 both mean ALL GAMES. Any other value is used as a list
            // index, which relies on populateOptionDropdowns having filled the dropdown from
            // loadedGameOptions in order.
            if (gamesNameDropdown.options.Count > 0 && gamesNameDropdown.value > 0)
                return loadedGameOptions[gamesNameDropdown.value];
            else return allGamesOption;
        }
    }

    public GameOption selectedGameOptionRW
    {
        get
        {
            // The selected button's name works as a key only after populateOptionDropdowns has
            // renamed it. A name that matches no key falls back to ALL GAMES.
            if (GetGameOptionFromKey(tableButtons[tableButtons.Count - 1].gameObject.name) != null)
            {
                return GetGameOptionFromKey(tableButtons[tableButtons.Count - 1].gameObject.name);
            }
            else
            {
                return allGamesOption;
            }
        }
    }

    /// <summary>
    /// True for any key containing STUD in any case, for the all-games key "0", or for keys
    /// containing ALL. It decides whether card dropdowns are shown and whether a card value is
    /// sent. Example: ALL GAMES has key "0", so it counts as true.
    /// </summary>
    bool activeGameIs7Stud =>
        selectedGameOption.key.ToUpper().Contains("STUD") ||
        selectedGameOption.key.Contains("0") || // For all game option
        selectedGameOption.key.ToUpper().Contains("ALL");

    /// <summary>
    /// The first call seeds ALL GAMES and TOURNAMENTS, sends the request and adds a hidden loading
    /// process. The dropdown is filled now with those two entries and again when OnGetGameNames
    /// arrives.
    /// </summary>
    public void GetGameNames()
    {
        if (loadedGameOptions == null)
        {
            loadedGameOptions = new List<GameOption>();

            loadedGameOptions.Add(allGamesOption); // note id = 0 is still need to be id 0 because here value for dropdown starts from 0
            loadedGameOptions.Add(tournamentGameOption);

            ISFSObject dObj = new SFSObject();
            dObj.PutUtfString("type", "game");
            SFS.SendExtensionRequest("GetGameNameOrPotType", dObj);
            loadingIndicator.AddProccess("gameNames", "HIDDEN");
        }

        populateOptionDropdowns();
    }

    /// <summary>
    /// On success the list is rebuilt from scratch, so its order matches the dropdown: ALL GAMES,
    /// then the server's games in reply order, then TOURNAMENTS. The ids, names and detailedNames
    /// arrays are read in parallel by index. On failure the list keeps its seed entries.
    /// </summary>
    void OnGetGameNames(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("gameNames");
        bool dbResult = responseParams.GetBool("dbResult");
        string errorMsg = responseParams.GetUtfString("message");

        if (dbResult)
        {
            int[] gameNameId = responseParams.GetIntArray("ids");
            string[] gameNameKey = responseParams.GetUtfStringArray("names");
            string[] gamesNameDetailed = responseParams.GetUtfStringArray("detailedNames");

            print("keys" + gameNameKey.GetDump());

            loadedGameOptions.Clear();

            loadedGameOptions.Add(allGamesOption); // Added all game option and

            for (int i = 0; i < gameNameId.Length; i++)
            {
                loadedGameOptions.Add(new GameOption {
                    id = gameNameId[i],
                    key = gameNameKey[i],
                    name = gamesNameDetailed[i].ToUpper()
                });
            }

            // Added tournament game option at last so the index is correct
            loadedGameOptions.Add(tournamentGameOption);

            populateOptionDropdowns();
        }
    }

    private void populateOptionDropdowns()
    {
        // These substrings are matched against both button names and game keys, linking each
        // carousel button to a loaded game.
        string[] replaceKeys = new string[] { "exas", "adugi", "tud" };

        for (int i = 0; i < replaceKeys.Length; i++)
        {
            // Takes the first button and the first option that contain the substring. If either is
            // missing, the button keeps its name. Renaming lets selectedGameOptionRW find the
            // button's game by key.
            Transform btn = tableButtons.Find(b => b.gameObject.name.Contains(replaceKeys[i]));
            GameOption opt = loadedGameOptions.Find(o => o.key.Contains(replaceKeys[i]));
            if (btn != null && opt != null)
                btn.gameObject.name = opt.key;
        }

        // Dropdown entries follow the loadedGameOptions order exactly, and the value resets to ALL
        // GAMES.
        gamesNameDropdown.ClearOptions();
        List<string> options = new List<string>();
        for (int i = 0; i < loadedGameOptions.Count; i++)
        {
            options.Add(loadedGameOptions[i].name);
        }
        gamesNameDropdown.AddOptions(options);
        gamesNameDropdown.value = 0;
    }

    /// <summary>
    /// For ALL GAMES or any real game, the list-view toggler switches to its first child.
    /// TOURNAMENTS (id -1) leaves it as it is.
    /// </summary>
    public void OnLWGameTypeValChanged(int val)
    {
        print(selectedGameOptionLW.id);
        if (selectedGameOptionLW.id >= 0)
            listViewsToggler.ToggleAtIndex(0);
    }
    
    /// <summary>
    /// Either money toggle, when switched on, resets the game view toggler to its first child.
    /// </summary>
    public void OnCashGameViewToggle(bool selected)
    {
        if (selected)
        {
            // Game view toggle
            gameViewToggler.ToggleAtIndex(0);
        }
    }

    public void OnChipViewToggle(bool selected)
    {
        if (selected)
        {
            // Game view toggle
            gameViewToggler.ToggleAtIndex(0);
        }
    }

    /// <summary>
    /// Any change of the list-view money type triggers a new table request.
    /// </summary>
    public void OnLWMoneyTypeValChanged(int val)
    {
        RefreshTablesList();
    }

    string selectedMoneyType => tableListViewSlideOut.open ? selectedMoneyTypeLW : selectedMoneyTypeRW;

    /// <summary>
    /// The carousel path has no "all" choice; only the list-view dropdown can produce "All".
    /// </summary>
    string selectedMoneyTypeRW => cashGamesViewToggle.isOn ? "real_money" : "virtual_money";

    /// <summary>
    /// Value 1 maps to virtual money, value 2 to real money, and 0 or any other value to "All".
    /// </summary>
    string selectedMoneyTypeLW
    {
        get
        {
            switch (money_DD_LW.value)
            {
                case 1:
                    return "virtual_money";
                case 2:
                    return "real_money";
                default:
                    return "All";
            }
        }
    }

    

   

    #region Cards
    /// <summary>
    /// Card options are fixed, so no request is sent and this only fills the dropdowns.
    /// </summary>
    private void GetCardOptions()
    {
        PopulateCardDropdowns();
    }

    /// <summary>
    /// The LW and RWO dropdowns get every entry. RemoveAt runs after those two are filled, so RWC
    /// lacks the "all" entry and its value v stands for loadedCardOptions[v + 1]. Example: RWC
    /// value 0 is "3 CARDS" (val 3).
    /// </summary>
    private void PopulateCardDropdowns()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedCardOptions.Count; i++)
        {
            names.Add(loadedCardOptions[i].name);
        }

        cards_DD_LW.ClearOptions();
        cards_DD_LW.AddOptions(names);
        cards_DD_LW.value = 0;

        cards_DD_RWO.ClearOptions();
        cards_DD_RWO.AddOptions(names);
        cards_DD_RWO.value = 0;

        names.RemoveAt(0);
        cards_DD_RWC.ClearOptions();
        cards_DD_RWC.AddOptions(names);
        cards_DD_RWC.value = 0;
    }
    #endregion


    #region Stakes
    /// <summary>
    /// Follows the same lazy pattern as the other Get… methods, asking for the "normal" stake type.
    /// </summary>
    public void GetStakeOptions()
    {
        if (loadedStakeOptions == null)
        {
            loadedStakeOptions = new List<StakeOption>();

            loadedStakeOptions.Add(allStakesOption);

            ISFSObject dObj = new SFSObject();
            dObj.PutUtfString("stakeType", "normal");
            SFS.SendExtensionRequest("GetStakes", dObj);
            loadingIndicator.AddProccess("gameStakes", "HIDDEN");
        }

        PopulateStakesDropdowns();
    }

    /// <summary>
    /// Appends without clearing, so the first entry stays allStakesOption. Each amount keeps only
    /// the text before its first dot: "10.50" becomes "10", and "25" stays "25". On failure the
    /// message is only logged.
    /// </summary>
    void OnGetStakes(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("gameStakes");
        bool dbResult = responseParams.GetBool("dbResult");
        string errorMsg = responseParams.GetUtfString("message");

        if (dbResult)
        {
            int[] stakeIds = responseParams.GetIntArray("stakeIds");
            string[] smallBlinds = responseParams.GetUtfStringArray("smallBlinds");
            string[] bigBlinds = responseParams.GetUtfStringArray("bigBlinds");
            string[] minBuyIns = responseParams.GetUtfStringArray("minBuyIn");
            string[] maxBuyIns = responseParams.GetUtfStringArray("maxBuyIn");

            for (int i = 0; i < stakeIds.Length; i++)
            {
                loadedStakeOptions.Add(new StakeOption { 
                    id = stakeIds[i],
                    smallBlind = smallBlinds[i].Split('.')[0],
                    bigBlind = bigBlinds[i].Split('.')[0],
                    minBuyIn = minBuyIns[i].Split('.')[0],
                    maxBuyIn = maxBuyIns[i].Split('.')[0]
                });
            }

            PopulateStakesDropdowns();
        }
        else
        {
            Debug.Log($"Error Message : " + errorMsg);
        }
    }

    /// <summary>
    /// The LW dropdown and the RWO slider start at index 0 (All). The RWC slider starts at 1,
    /// skipping All, and its value is used directly as a list index. Example: with one real stake
    /// (Count 2), RWO spans 0–1 and RWC is held at 1.
    /// </summary>
    private void PopulateStakesDropdowns()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedStakeOptions.Count; i++)
        {
            names.Add(loadedStakeOptions[i].blinds);
        }

        stakes_DD_LW.ClearOptions();
        stakes_DD_LW.AddOptions(names);
        stakes_DD_LW.value = 0;

        stakesSliderRWO.minValue = 0;
        stakesSliderRWO.maxValue = loadedStakeOptions.Count - 1;
        stakesSliderRWO.value = 0;
        // Called directly so that the labels match the reset value even when the slider value did
        // not change.
        OnStakesSliderRWOValueChange();

        stakesSliderRWC.minValue = 1;
        stakesSliderRWC.maxValue = loadedStakeOptions.Count - 1;
        stakesSliderRWC.value = 1;
        OnStakesSliderRWCValueChange();
    }

    /// <summary>
    /// The slider value is truncated to an index into loadedStakeOptions. Index 0 shows All/All for
    /// both texts.
    /// </summary>
    public void OnStakesSliderRWOValueChange()
    {
        int index = (int)stakesSliderRWO.value;
        blindsTextRWO.text = loadedStakeOptions[index].blinds;
        buyInsTextRWO.text = loadedStakeOptions[index].buyIns;
    }

    public void OnStakesSliderRWCValueChange()
    {
        // With only the All entry there is no real stake to show, since this slider's minimum is
        // 1.
        if (loadedStakeOptions.Count <= 1)
            return;

        int index = (int)stakesSliderRWC.value;
        blindsTextRWC.text = loadedStakeOptions[index].blinds;
        buyInsTextRWC.text = loadedStakeOptions[index].buyIns;
    }
    #endregion

    #region Limits
    /// <summary>
    /// Pot types come through the shared game-name command with type "pot". The "all" entry is
    /// seeded first.
    /// </summary>
    public void GetLimitOptions()
    {
        if (loadedLimitOptions == null)
        {
            loadedLimitOptions = new List<LimitOption>();

            loadedLimitOptions.Add(allLimitsOption);

            ISFSObject dObj = new SFSObject();
            dObj.PutUtfString("type", "pot");
            SFS.SendExtensionRequest("GetGameNameOrPotType", dObj);
            loadingIndicator.AddProccess("gameLimits", "HIDDEN");
        }
        PopulateLimitDropdowns();
    }

    /// <summary>
    /// Appends each pot type, upper-cased, after ALL LIMITS. A failed reply leaves that entry on
    /// its own.
    /// </summary>
    void OnGetGamePotType(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("gameLimits");
        bool dbResult = responseParams.GetBool("dbResult");

        if (dbResult)
        {
            int[] gamePotTypeId = responseParams.GetIntArray("ids");
            string[] gamesPotTypeDetailed = responseParams.GetUtfStringArray("detailedNames");

            for (int i = 0; i < gamePotTypeId.Length; i++)
            {
                loadedLimitOptions.Add(new LimitOption { id = gamePotTypeId[i], name = gamesPotTypeDetailed[i].ToUpper() });
            }

            PopulateLimitDropdowns();
        }
    }

    /// <summary>
    /// RWC drops the first name, so create requests read loadedLimitOptions[value + 1].
    /// </summary>
    private void PopulateLimitDropdowns()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedLimitOptions.Count; i++)
        {
            names.Add(loadedLimitOptions[i].name);
        }

        limits_DD_LW.ClearOptions();
        limits_DD_LW.AddOptions(names);
        limits_DD_LW.value = 0;

        limits_DD_RWO.ClearOptions();
        limits_DD_RWO.AddOptions(names);
        limits_DD_RWO.value = 0;

        names.RemoveAt(0);
        limits_DD_RWC.ClearOptions();
        limits_DD_RWC.AddOptions(names);
        limits_DD_RWC.value = 0;
    }
    #endregion

    #region MaxPlayers
    /// <summary>
    /// The request has no parameters. The dropdowns show only ALL until the reply arrives.
    /// </summary>
    public void GetmaxPlayerOptions()
    {
        if (loadedMaxPlayersOptions == null)
        {
            loadedMaxPlayersOptions = new List<MaxPlayersOption>();

            loadedMaxPlayersOptions.Add(allMaxPlayersOption);

            ISFSObject dObj = new SFSObject();
            SFS.SendExtensionRequest("GetMaxPlayers", dObj);
            loadingIndicator.AddProccess("gameMPls", "HIDDEN");
        }
        PopulateMaxPlayerDropdowns();
    }

    /// <summary>
    /// Names are the player counts as text; for example, 6 becomes "6". maxPlayersIds and
    /// maxPlayers are read in parallel.
    /// </summary>
    void OnGetMaxPlayers(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("gameMPls");
        bool dbResult = responseParams.GetBool("dbResult");

        if (dbResult)
        {
            int[] maxPlayerId = responseParams.GetIntArray("maxPlayersIds");
            int[] maxPlayer = responseParams.GetIntArray("maxPlayers");

            for (int i = 0; i < maxPlayerId.Length; i++)
            {
                loadedMaxPlayersOptions.Add(new MaxPlayersOption { id = maxPlayerId[i], name = maxPlayer[i].ToString() });
            }

            PopulateMaxPlayerDropdowns();
        }
    }

    /// <summary>
    /// Same fill pattern: every entry goes to LW and RWO, and RWC lacks the "all" entry.
    /// </summary>
    private void PopulateMaxPlayerDropdowns()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedMaxPlayersOptions.Count; i++)
        {
            names.Add(loadedMaxPlayersOptions[i].name);
        }

        maxPlayers_DD_LW.ClearOptions();
        maxPlayers_DD_LW.AddOptions(names);
        maxPlayers_DD_LW.value = 0;

        maxPlayers_DD_RWO.ClearOptions();
        maxPlayers_DD_RWO.AddOptions(names);
        maxPlayers_DD_RWO.value = 0;

        names.RemoveAt(0);
        maxPlayers_DD_RWC.ClearOptions();
        maxPlayers_DD_RWC.AddOptions(names);
        maxPlayers_DD_RWC.value = 0;
    }
    #endregion

    #region Speed
    /// <summary>
    /// Lazy like the other option loaders. ALL is the only speed until OnGetGameSpeed appends the
    /// server's speeds.
    /// </summary>
    public void GetSpeedOptions()
    {
        if (loadedSpeedOptions == null)
        {
            loadedSpeedOptions = new List<SpeedOption>();

            loadedSpeedOptions.Add(allSpeedsOption);

            ISFSObject dObj = new SFSObject();
            SFS.SendExtensionRequest("GetGameSpeed", dObj);
            loadingIndicator.AddProccess("gameSpeeds", "HIDDEN");
        }
        PopulateSpeedDropdowns();
    }

    /// <summary>
    /// Speeds are upper-cased and appended after ALL. A failed reply leaves that entry on its own.
    /// </summary>
    void OnGetGameSpeed(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("gameSpeeds");
        bool dbResult = responseParams.GetBool("dbResult");

        if (dbResult)
        {
            int[] speedId = responseParams.GetIntArray("speedIds");
            string[] speeds = responseParams.GetUtfStringArray("speeds");

            for (int i = 0; i < speedId.Length; i++)
            {
                loadedSpeedOptions.Add(new SpeedOption { id = speedId[i], name = speeds[i].ToUpper() });
            }

            PopulateSpeedDropdowns();
        }
    }

    /// <summary>
    /// RWC drops the first name, so its value v maps to loadedSpeedOptions[v + 1].
    /// </summary>
    private void PopulateSpeedDropdowns()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedSpeedOptions.Count; i++)
        {
            names.Add(loadedSpeedOptions[i].name);
        }

        speed_DD_LW.ClearOptions();
        speed_DD_LW.AddOptions(names);
        speed_DD_LW.value = 0;

        speed_DD_RWO.ClearOptions();
        speed_DD_RWO.AddOptions(names);
        speed_DD_RWO.value = 0;

        names.RemoveAt(0);
        speed_DD_RWC.ClearOptions();
        speed_DD_RWC.AddOptions(names);
        speed_DD_RWC.value = 0;
    }
    #endregion

    #region Servers
    /// <summary>
    /// Lazy server load. Until the reply arrives, both server dropdowns show only the "all" entry.
    /// </summary>
    public void GetServerOptions()
    {
        if (loadedServerOptions == null)
        {
            loadedServerOptions = new List<ServerOption>();

            loadedServerOptions.Add(allServerOption);

            ISFSObject dObj = new SFSObject();
            SFS.SendExtensionRequest("GetAllServers", dObj);
            loadingIndicator.AddProccess("gameServers", "HIDDEN");
        }
        PopulateServerDropdowns();
    }

    /// <summary>
    /// Server names are upper-cased and appended in reply order. On failure the message is logged
    /// and the list keeps its "all" entry.
    /// </summary>
    void OnGetAllServers(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("gameServers");
        bool dbResult = responseParams.GetBool("dbResult");
        string errorMsg = responseParams.GetUtfString("message");

        if (dbResult)
        {
            int[] serverIds = responseParams.GetIntArray("serverIds");
            string[] serverNames = responseParams.GetUtfStringArray("serverNames");

            for (int i = 0; i < serverIds.Length; i++)
            {
                loadedServerOptions.Add(new ServerOption { id = serverIds[i], name = serverNames[i].ToUpper() });
            }

            PopulateServerDropdowns();
        }
        else
        {
            Debug.Log($"Error Message : " + errorMsg);
        }
    }

    /// <summary>
    /// Both server dropdowns include the "all" entry, and there is no RWC server dropdown, so both
    /// values index loadedServerOptions directly.
    /// </summary>
    private void PopulateServerDropdowns()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedServerOptions.Count; i++)
        {
            names.Add(loadedServerOptions[i].name);
        }

        server_DD_LW.ClearOptions();
        server_DD_LW.AddOptions(names);
        server_DD_LW.value = 0;

        server_DD_RW.ClearOptions();
        server_DD_RW.AddOptions(names);
        server_DD_RW.value = 0;
    }
    #endregion

    #region Stadiums
    /// <summary>
    /// Only sends the request for one server id. Which list the reply fills depends on the
    /// requested flags that the callers set.
    /// </summary>
    void GetStadiumOptions(int serverId)
    {
        ISFSObject dObj = new SFSObject();
        dObj.PutInt("serverId", serverId);
        SFS.SendExtensionRequest("GetAllStadiums", dObj);
        loadingIndicator.AddProccess("gameStads", "HIDDEN");
    }

    /// <summary>
    /// Resets both stadium lists to the "all" entry and asks for server id 0 with both flags set,
    /// so one reply fills both dropdowns.
    /// </summary>
    public void GetStadiumOptions()
    {
        requestedStadiumsRW = true;
        requestedStadiumsLW = true;

        loadedStadiumOptionsLW = new List<StadiumOption>();
        loadedStadiumOptionsLW.Add(allStadiumOption);
        PopulateStadiumDropdownLW();

        loadedStadiumOptionsRW = new List<StadiumOption>();
        loadedStadiumOptionsRW.Add(allStadiumOption);
        PopulateStadiumDropdownRW();

        GetStadiumOptions(0);
    }

    /// <summary>
    /// Reloads only the list-view stadiums for the server chosen in server_DD_LW. If a reply for
    /// the RW side is still pending, both flags are set and the first reply to arrive fills both
    /// lists.
    /// </summary>
    public void GetStadiumOptionsLW()
    {
        loadedStadiumOptionsLW = new List<StadiumOption>();
        loadedStadiumOptionsLW.Add(allStadiumOption);
        PopulateStadiumDropdownLW();

        requestedStadiumsLW = true;
        GetStadiumOptions(loadedServerOptions[server_DD_LW.value].id);
    }

    public void GetStadiumOptionsRW()
    {
        loadedStadiumOptionsRW = new List<StadiumOption>();
        loadedStadiumOptionsRW.Add(allStadiumOption);
        PopulateStadiumDropdownRW();

        requestedStadiumsRW = true;
        GetStadiumOptions(loadedServerOptions[server_DD_RW.value].id);
    }

    /// <summary>
    /// Each flagged list is rebuilt with the "all" entry first. List-view names are upper-cased,
    /// while RW names are kept as sent. Both flags reset afterwards, even on failure.
    /// </summary>
    void OnGetAllStadiums(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("gameStads");
        bool dbResult = responseParams.GetBool("dbResult");
        string errorMsg = responseParams.GetUtfString("message");

        if (dbResult)
        {
            int[] stadiumIds = responseParams.GetIntArray("stadiumsId");
            string[] stadiumNames = responseParams.GetUtfStringArray("stadiumsNames");

            if (requestedStadiumsLW)
            {
                loadedStadiumOptionsLW.Clear();

                loadedStadiumOptionsLW.Add(allStadiumOption);
                for (int i = 0; i < stadiumIds.Length; i++)
                {
                    loadedStadiumOptionsLW.Add(new StadiumOption { id = stadiumIds[i], name = stadiumNames[i].ToUpper() });
                }

                PopulateStadiumDropdownLW();
            }

            if (requestedStadiumsRW)
            {
                loadedStadiumOptionsRW.Clear();

                loadedStadiumOptionsRW.Add(allStadiumOption);
                for (int i = 0; i < stadiumIds.Length; i++)
                {
                    loadedStadiumOptionsRW.Add(new StadiumOption { id = stadiumIds[i], name = stadiumNames[i] });
                }

                PopulateStadiumDropdownRW();
            }
        }
        else
        {
            Debug.Log($"Error Message : " + errorMsg);
        }

        requestedStadiumsRW = requestedStadiumsLW = false;
    }

    /// <summary>
    /// Also refreshes the UIDropdownLabelAlt on the same object, so that component must be present.
    /// </summary>
    private void PopulateStadiumDropdownLW()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedStadiumOptionsLW.Count; i++)
        {
            names.Add(loadedStadiumOptionsLW[i].name);
        }

        stadium_DD_LW.ClearOptions();
        stadium_DD_LW.AddOptions(names);
        stadium_DD_LW.value = 0;
        stadium_DD_LW.GetComponent<UIDropdownLabelAlt>().UpdateLabel(0);
    }

    private void PopulateStadiumDropdownRW()
    {
        List<string> names = new List<string>();
        for (int i = 0; i < loadedStadiumOptionsRW.Count; i++)
        {
            names.Add(loadedStadiumOptionsRW[i].name);
        }

        stadium_DD_RW.ClearOptions();
        stadium_DD_RW.AddOptions(names);
        stadium_DD_RW.value = 0;
    }
    #endregion

    /// <summary>
    /// Saves the RW server and stadium as the preferred ids, read through the current dropdown
    /// values.
    /// </summary>
    public void OnChannelSaveButtonClick()
    {
        UserStatics.TablePrefs.preferredServerId = loadedServerOptions[server_DD_RW.value].id;
        UserStatics.TablePrefs.preferredStadiumId = loadedStadiumOptionsRW[stadium_DD_RW.value].id;
        Toast.Show("Channel Prefrences Updated");
    }
    #endregion

    #region Create & Tables Section

    /// <summary>
    /// Rotates the carousel so that the previous button becomes selected. Example with three
    /// buttons: [A, B, C], with C selected, becomes [C, A, B], with B selected. At least two
    /// buttons are needed.
    /// </summary>
    public void OnTableLeftClick()
    {
        // Set the indexes that animate to sibling index equal for callback needings
        tableButtonsSiblingIndex = new int[tableButtons.Count];
        // The button entering slot 0 gets sibling 1 and slot 1 gets sibling 0, swapping their draw
        // order during the move. Later slots draw in slot order, so the last (selected) slot draws
        // on top.
        tableButtonsSiblingIndex[0] = 1;
        tableButtonsSiblingIndex[1] = 0;

        for (int i = 2; i < tableButtons.Count; i++)
        {
            tableButtonsSiblingIndex[i] = i;
        }

        Transform temp = tableButtons[tableButtons.Count - 1];

        tableButtons.RemoveAt(tableButtons.Count - 1);
        tableButtons.Insert(0, temp);
        ModifyTableSelection();
    }
    
    /// <summary>
    /// Rotates the other way. Example: [A, B, C] becomes [B, C, A], selecting A. Inserting at 2
    /// puts the moved button at the end only when there are exactly three buttons.
    /// </summary>
    public void OnTableRightClick()
    {
        // Set the indexes that animate to sibling index equal for callback needings
        tableButtonsSiblingIndex = new int[tableButtons.Count];

        for (int i = 0; i < tableButtons.Count; i++)
        {
            tableButtonsSiblingIndex[i] = i;
        }

        Transform temp = tableButtons[0];

        tableButtons.RemoveAt(0);
        tableButtons.Insert(2, temp);
        ModifyTableSelection();
    }

    /// <summary>
    /// Stops any running animations, then moves and scales each button to its new slot's target
    /// over 0.3 and applies that slot's sibling index. The last (selected) button is tinted white
    /// and the others grey at 0.7. All three slot arrays must cover tableButtons.Count entries.
    /// </summary>
    public void ModifyTableSelection()
    {
        // Stop previously going anim
        if (posAnims != null)
        {
            for (int i = 0; i < posAnims.Length; i++)
            {
                if (posAnims[i] != null)
                    posAnims[i].Stop();
            }
        }

        // Stop previously going anim
        if (scaleAnims != null)
        {
            for (int i = 0; i < scaleAnims.Length; i++)
            {
                if (scaleAnims[i] != null)
                    scaleAnims[i].Stop();
            }
        }

        posAnims = new Interpolate.Position[tableButtons.Count];
        scaleAnims = new Interpolate.Scale[tableButtons.Count];

        for (int i = 0; i < tableButtons.Count; i++)
        {
            // Position register
            posAnims[i] = new Interpolate.Position(tableButtons[i], tableButtons[i].localPosition, tableButtonsPositions[i], 0.3f);

            // Scale register
            scaleAnims[i] = new Interpolate.Scale(tableButtons[i], tableButtons[i].localScale, new Vector3(tableButtonsScales[i], tableButtonsScales[i], 1), 0.3f);

            // Sibling Index register
            tableButtons[i].SetSiblingIndex(tableButtonsSiblingIndex[i]);

            if (i == tableButtons.Count - 1)
            {
                Image img = tableButtons[i].GetComponent<Image>();
                tableButtons[i].GetChild(0).GetComponent<Image>().color = img.color = Color.white;
            }
            else
            {
                Image img = tableButtons[i].GetComponent<Image>();
                tableButtons[i].GetChild(0).GetComponent<Image>().color = img.color = new Color(0.7f, 0.7f, 0.7f, 1);
            }
        }
    }

    /// <summary>
    /// Asks the server for a table that matches the chosen game and the RWO filters;
    /// OnGetRoomNameToJoin handles the reply. The game key comes from selectedGameOption, which
    /// follows the list view while the slide-out is open, but the money type always comes from the
    /// cash toggle.
    /// </summary>
    public void OnTableButtonPressed(GameObject btn)
    {
        loadingIndicator.AddProccess("rJoin", "Finding Table...");

        ISFSObject dObj = new SFSObject();

        dObj.PutUtfString("gameName", selectedGameOption.key);
        dObj.PutUtfString("moneyType", selectedMoneyTypeRW);
        dObj.PutInt("userId", UserStatics.id);
        dObj.PutInt("serverId", loadedServerOptions[server_DD_RW.value].id);
        dObj.PutInt("stadiumId", loadedStadiumOptionsRW[stadium_DD_RW.value].id);
        // A card value is sent only when activeGameIs7Stud is true. The RWO dropdown has the "all"
        // entry, so its value indexes the list directly.
        dObj.PutInt("cardType", activeGameIs7Stud ? loadedCardOptions[cards_DD_RWO.value].val : 0);
        dObj.PutInt("stakeId", loadedStakeOptions.Count != 0 ? loadedStakeOptions[(int)stakesSliderRWO.value].id : 0);
        // The same limit id is sent under both gameTypeId and potTypeId.
        dObj.PutInt("gameTypeId", loadedLimitOptions[limits_DD_RWO.value].id);
        dObj.PutInt("potTypeId", loadedLimitOptions[limits_DD_RWO.value].id);
        dObj.PutInt("maxPlayerId", loadedMaxPlayersOptions[maxPlayers_DD_RWO.value].id);
        dObj.PutInt("gameSpeedId", loadedSpeedOptions[speed_DD_RWO.value].id);

        SFS.SendExtensionRequest("GetRoomNameToJoin", dObj);
        Debug.Log($"Request GetRoomNameToJoin\n" + dObj.GetDump());
    }

    /// <summary>
    /// Flashes the selected button from white to grey over 0.06, then after 0.07 stops the flash,
    /// restores white and sends the join request.
    /// </summary>
    public void OnInteractionPanelClicked()
    {
        Image img = tableButtons[tableButtons.Count - 1].GetComponent<Image>();

        if (btnAnim != null) btnAnim.Stop();
        btnAnim = new Interpolate.UIGraphicColor(img, Color.white, Color.gray, 0.06f);

        Delayed.Function(() =>
        {
            btnAnim.Stop();
            img.color = Color.white;
            OnTableButtonPressed(img.gameObject);
        }, 0.07f);
    }

    /// <summary>
    /// The loading process is removed in both outcomes. On success, the current RW selections, read
    /// again at reply time, are saved to TablePrefs before the returned table starts as public. On
    /// failure, the message is used as a localization key with a generic fallback.
    /// </summary>
    void OnGetRoomNameToJoin(SFSObject responseParams)
    {
        bool dbResult = responseParams.GetBool("dbResult");
        string errorMsg = responseParams.GetUtfString("message");
        loadingIndicator.RemoveProccess("rJoin");

        if (dbResult)
        {
            UserStatics.TablePrefs.gameName = selectedGameOption.key;
            UserStatics.TablePrefs.serverId = loadedServerOptions[server_DD_RW.value].id;
            UserStatics.TablePrefs.stadiumId = loadedStadiumOptionsRW[stadium_DD_RW.value].id;
            UserStatics.TablePrefs.cardType = activeGameIs7Stud ? loadedCardOptions[cards_DD_RWO.value].val : 0;
            UserStatics.TablePrefs.stakeId = loadedStakeOptions.Count != 0 ? loadedStakeOptions[(int)stakesSliderRWO.value].id : 0;
            UserStatics.TablePrefs.gameTypeId = loadedLimitOptions[limits_DD_RWO.value].id;
            UserStatics.TablePrefs.potTypeId = loadedLimitOptions[limits_DD_RWO.value].id;
            UserStatics.TablePrefs.maxPlayerId = loadedMaxPlayersOptions[maxPlayers_DD_RWO.value].id;
            UserStatics.TablePrefs.gameSpeedId = loadedSpeedOptions[speed_DD_RWO.value].id;

            StartGame(responseParams.GetUtfString("tableName"), false);
        }
        else
        {
            Popup.Show(Localization.CommonStrings.errorTitle, Localization.GetString(errorMsg, Localization.CommonStrings.errorMessage), Localization.CommonStrings.ok, Popup.Dismiss);
        }
    }

    #endregion

    #region Create Table Section
    /// <summary>
    /// Shows the card option row only for games that pass activeGameIs7Stud, and titles the panel
    /// with the game name.
    /// </summary>
    public void OnTableSettingsPanelOpened()
    {
        cards_DD_RWO.transform.parent.gameObject.SetActive(activeGameIs7Stud);
        optionPanelTitleText.text = selectedGameOption.name + " " + Localization.GetString("tables");
    }

    /// <summary>
    /// Refuses ALL GAMES (id 0) and an "All" money type, which only the list-view dropdown can
    /// produce. TOURNAMENTS (id -1) passes this check and is rejected later, in
    /// OnCreateTableButtonClicked.
    /// </summary>
    public void OpenCreatePanel()
    {
        if (selectedGameOption.id == 0)
        {
            Toast.Show(Localization.GetString("selectGameFirst"));
            return;
        }

        if (selectedMoneyType.Equals("All"))
        {
            Toast.Show(Localization.GetString("selectMoneyType"));
            return;
        }

        cards_DD_RWC.transform.parent.gameObject.SetActive(activeGameIs7Stud);

        // Resetting to default
        speed_DD_LW.value = 0;
        stakes_DD_LW.value = 0;
        limits_DD_LW.value = 0;
        maxPlayers_DD_LW.value = 0;
        cards_DD_LW.value = 0;

        roomNameInputField.text = string.Empty;
        createPanelTitleText.text = "CREATE " + selectedGameOption.name + " TABLE";
        PopupPanels.ActivateMenuItem(3);
    }

    /// <summary>
    /// An empty or missing error field means success, and the returned table then starts as
    /// private.
    /// </summary>
    void OnGetPrivateTableCreation(SFSObject responseParams)
    {
        loadingIndicator.RemoveProccess("pCreate");

        string error = responseParams.GetUtfString("error");
        if (string.IsNullOrEmpty(error))
        {
            StartGame(responseParams.GetUtfString("tableName"), true);
        }
        else
        {
            Popup.Show("Oops!", "Couldn't Create The Table!\n" + "There's a problem on our end. We'll fix it very soon!", "Ok", Popup.Dismiss);
        }

    }

    /// <summary>
    /// Builds the private-table request from the RWC controls. It needs a room name and a game id
    /// above 0; otherwise the pending loading process is removed and nothing is sent.
    /// </summary>
    public void OnCreateTableButtonClicked()
    {
        if (string.IsNullOrEmpty(roomNameInputField.text))
        {
            Toast.Show(Localization.GetString("enterName"));
            return;
        }

        loadingIndicator.AddProccess("pCreate", "Creating Table...");

        ISFSObject dObj = new SFSObject();

        if (selectedGameOption.id > 0)
        {
            dObj.PutInt("gameId", selectedGameOption.id);
        }
        else
        {
            Logs.Add.Error("GameId invalid. Failed to proceed with the request of creating the table");
            loadingIndicator.RemoveProccess("pCreate");
            return;
        }

        dObj.PutUtfString("tableName", roomNameInputField.text);
        dObj.PutInt("userId", UserStatics.id);
        // selectedMoneyType follows the visible view, so it comes from the cash toggle unless the
        // list view is open.
        dObj.PutUtfString("moneyType", selectedMoneyType);
        // The RWC slider starts at 1, so its value indexes the stake list directly and never picks
        // All.
        dObj.PutInt("stakeId", loadedStakeOptions.Count != 0 ? loadedStakeOptions[(int)stakesSliderRWC.value].id : 0);
        // RWC dropdowns lack the "all" entry, hence the + 1. Example: limits_DD_RWC value 0 sends
        // loadedLimitOptions[1].id, the first real limit.
        dObj.PutInt("cardType", activeGameIs7Stud ? loadedCardOptions[cards_DD_RWC.value + 1].val : 0);
        dObj.PutInt("gameTypeId", loadedLimitOptions[limits_DD_RWC.value + 1].id);
        dObj.PutInt("maxPlayer", loadedMaxPlayersOptions[maxPlayers_DD_RWC.value + 1].id);
        dObj.PutInt("speedId", loadedSpeedOptions[speed_DD_RWC.value + 1].id);

        SFS.SendExtensionRequest("PrivateTableCreation", dObj);
        Debug.Log($"PrivateTableCreation:\n" + dObj.GetDump());
    }
    #endregion

    #region Table List View
    public void OpenListView()
    {
        tableListViewSlideOut.Open(true);

        // The card filter is shown only for games that pass activeGameIs7Stud.
        cards_DD_LW.gameObject.SetActive(activeGameIs7Stud);
    }

    public void CloseListView()
    {
        tableListViewSlideOut.Close(true);
    }

    /// <summary>
    /// The dropdown whose change triggered the pending refresh. OnGetGameTables uses its value
    /// history to undo the change when no tables come back.
    /// </summary>
    UIDropdownHelper lastModifiedDropdown;
    public void RefreshTableListOnDropdownChange(UIDropdownHelper ddh)
    {
        // Skipped while TOURNAMENTS (id -1) is chosen in the list view.
        if (selectedGameOptionLW.id >= 0)
        {
            lastModifiedDropdown = ddh;
            RefreshTablesList();
        }
    }
    
    /// <summary>
    /// Sends the LW filter values. Every LW dropdown includes the "all" entry, so the values index
    /// the lists directly. OnGetGameTables handles the reply.
    /// </summary>
    public void RefreshTablesList()
    {
        cards_DD_LW.gameObject.SetActive(activeGameIs7Stud);

        ISFSObject dObj = new SFSObject();

        dObj.PutUtfString("gameName", selectedGameOptionLW.key);
        dObj.PutUtfString("moneyType", selectedMoneyTypeLW);
        dObj.PutInt("userId", UserStatics.id);
        dObj.PutInt("serverId", loadedServerOptions[server_DD_LW.value].id);
        dObj.PutInt("stadiumId", loadedStadiumOptionsLW[stadium_DD_LW.value].id);
        dObj.PutInt("cardType", activeGameIs7Stud ? loadedCardOptions[cards_DD_LW.value].val : 0);
        dObj.PutInt("stakeId", loadedStakeOptions[stakes_DD_LW.value].id);
        dObj.PutInt("gameTypeId", loadedLimitOptions[limits_DD_LW.value].id);
        dObj.PutInt("gamePotTypeId", loadedLimitOptions[limits_DD_LW.value].id);
        dObj.PutInt("maxPlayerId", loadedMaxPlayersOptions[maxPlayers_DD_LW.value].id);
        dObj.PutInt("gameSpeedId", loadedSpeedOptions[speed_DD_LW.value].id);

        SFS.SendExtensionRequest("GetGameTables", dObj);
        loadingIndicator.AddProccess("publicTables", "Getting Tables...");
    }
    /// <summary>
    /// When the reply fails and a dropdown triggered the request, it shows a popup, restores that
    /// dropdown and returns, so the current rows stay. When it fails with no triggering dropdown,
    /// the empty arrays clear the list. On success the rows are rebuilt from the parsed arrays,
    /// read in parallel by index.
    /// </summary>
    void OnGetGameTables(SFSObject dataObject)
    {
        loadingIndicator.RemoveProccess("publicTables");

        bool dbResult = dataObject.GetBool("dbResult");

        int[] gameTableId = new int[0];
        string[] tableName = new string[0];
        string[] displayTableName = new string[0];
        string[] stakes = new string[0];
        string[] limit = new string[0];
        string[] speed = new string[0];
        int[] totalJoinPlayers = new int[0];
        int[] maxPlayer = new int[0];
        int[] cardType = new int[0];
        double[] minBuyIn = new double[0];

        if (!dbResult)
        {
            Popup.Show(Localization.GetString("oops"), Localization.GetString("noTablesFound"), Localization.GetString("ok"), Popup.Dismiss);

            if (lastModifiedDropdown != null)
            {
                // Count - 2 is the value before the latest change, so the history needs at least
                // two entries. Example: history [0, 3] restores 0.
                lastModifiedDropdown.dropdown.value = lastModifiedDropdown.valuesHistory[lastModifiedDropdown.valuesHistory.Count - 2];
                lastModifiedDropdown = null;
                return;
            }
        }
        else
        {
            SFSHandlers.GetGameTablesData gameTables = new SFSHandlers.GetGameTablesData(dataObject);

            gameTableId = gameTables.gameTableId;
            tableName = gameTables.tableName;
            displayTableName = gameTables.displayTableNames;
            stakes = gameTables.stakes;
            limit = gameTables.limit;
            speed = gameTables.speed;
            totalJoinPlayers = gameTables.totalJoinPlayers;
            maxPlayer = gameTables.maxPlayer;
            cardType = gameTables.cardType;
            minBuyIn = gameTables.minBuyIn;
        }

        lastModifiedDropdown = null;

        tablesList.ClearItems();

        for (int i = 0; i < gameTableId.Length; i++)
        {
            // The limit text is shortened: the first substring test gives FL, the second gives PL,
            // and any other text stays NL.
            string limitShort = "NL";
            if (limit[i].ToLower().Contains("fix"))
            {
                limitShort = "FL";
            }
            else if (limit[i].ToLower().Contains("pot"))
            {
                limitShort = "PL";
            }

            // Row colours alternate between the first two listItemColors by index parity, so at
            // least two colours are needed.
            tablesList.AddNewItem().GetComponent<TableListItem>().UpdateItem(
                tableName[i],
                displayTableName[i], stakes[i], minBuyIn[i].ToFormattedString(), limitShort, speed[i], totalJoinPlayers[i], maxPlayer[i], cardType[i],
                listItemColors[i % 2]
            );
        }

        // Reapplies the hide-full and search filters to the new rows.
        FilterList();
    }

    public void OnHideFullTablesValueChanged()
    {
        FilterList();
    }

    /// <summary>
    /// Fewer than 3 characters only shows a toast. Otherwise the list is filtered with the text,
    /// and the field is emptied afterwards.
    /// </summary>
    public void OnSearchTableFieldValueChanged()
    {
        if (searchTableField.text.Length < 3)
        {
            Toast.Show("Need 3 letter minimum");
            return;
        }
        FilterList();
        searchTableField.text = string.Empty;
    }

    /// <summary>
    /// Each item sets its own visibility from the hide-full flag and the current search text.
    /// </summary>
    void FilterList()
    {
        for (int i = 0; i < tablesList.items.Count; i++)
        {
            tablesList.items[i].GetComponent<TableListItem>().FilterOut(hideFullTablesToggle.isOn, searchTableField.text);
        }
    }

    /// <summary>
    /// Saves the list-view filters to TablePrefs and joins the clicked table as public. The game
    /// key comes from selectedGameOption, which is the list view's while the slide-out is open.
    /// </summary>
    public void OnTableItemClicked(TableListItem tableItem)
    {
        UserStatics.TablePrefs.gameName = selectedGameOption.key;
        UserStatics.TablePrefs.serverId = loadedServerOptions[server_DD_LW.value].id;
        UserStatics.TablePrefs.stadiumId = loadedStadiumOptionsLW[stadium_DD_LW.value].id;
        UserStatics.TablePrefs.cardType = activeGameIs7Stud ? loadedCardOptions[cards_DD_LW.value].val : 0;
        UserStatics.TablePrefs.stakeId = loadedStakeOptions[stakes_DD_LW.value].id;
        UserStatics.TablePrefs.gameTypeId = loadedLimitOptions[limits_DD_LW.value].id;
        UserStatics.TablePrefs.potTypeId = loadedLimitOptions[limits_DD_LW.value].id;
        UserStatics.TablePrefs.maxPlayerId = loadedMaxPlayersOptions[maxPlayers_DD_LW.value].id;
        UserStatics.TablePrefs.gameSpeedId = loadedSpeedOptions[speed_DD_LW.value].id;

        StartGame(tableItem.tableName, false);
    }
    #endregion
}
