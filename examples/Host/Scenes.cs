// The scenes the code loads, built the way Unity loads a scene file: the listed components on their objects, their
// serialized references filled, then the objects woken in the listed order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

static partial class Scenes
{
    /// <summary>
    /// Shared by QuavoRixGameRoom and QuavoRixGameRoomTest; the test scene appends its own types
    /// after these.
    /// </summary>
    const string room = "ServerConnection LoadingIndicator GameSession BettingPanel MachineAnimationsController StageResultPanel NicknamesCollection LiveBetsPanel LastBetsResultPanel MyBetsPanel BetsPrintout StageRecordCollection StageRecordPanel BettingRecordCollection NicknameBetsCollection ResultMusic SetUserData NetworkObserver";

    // Scene name -> the project's component types it holds (names, looked up at run time; woken in this order).
    static readonly Dictionary<string, string> table = new Dictionary<string, string>
    {
        ["Redirect"] = "SceneRedirect",
        [GameStatics.loginScene] = "SFS_Online LoginManager",
        [GameStatics.lobbyScene] = "SFS_Online LoadingIndicator Popup PlayerProfilePanel FriendsCollection Lobby_Friends Lobby_News NewsCollection Lobby_Profile Lobby_Leaderboard"
            + " Lobby_TableOptions JoinLastTable Lobby_Help Lobby_HelpRequest Lobby_SendGift Lobby_SettingsPanel PB_LobbySettings Lobby_Shop MyItemsCollection NicknamesCollection LobbyMain LocalTCPServer GameRoomsManager " + tournaments,
        ["PokerTournaments"] = "SFS_Online ServerConnection GlobalPokerRoomsManager TournamentLobbyConnection " + tournaments,
        ["PokerRoom"] = "LoadingIndicator ServerConnection LocalTCPClient GameRoomsManager GameRoom GameTable GamePot GameRoom_Jackpot GameRoom_Observers GameplayShortcuts SFSChatBox GameRoom_Invite FriendsCollection TournamentTable",
        [GameStatics.signupScene] = "",
        [GameStatics.loadingScene] = "AutoUpdate",
        ["QuavoRixLobby"] = "SFS_Online ServerConnection LoadingIndicator GameRoomManagerPC LobbyConnection GamesListCollection GamesCollection GameLogoSpriteCollection GameResultPanelKorea RealtimeWinnersCollection MyBetColletion MyBetsCallManager MyBetHistoryCollection AgentCommissionPanel CustomerMessagePanel AdminMessageCollection UserMessageCollection CustomerMsgDetailsPanel CustomerCenterCell GamesListCollectionTest LobbyShop",
        ["MobileLobby"] = "ServerConnection LoadingIndicator GameRoomManagerMobile GamePlayManager GamesListCollection",
        ["MobileLogin"] = "SFS_Online LoginManager",
        ["QuavoRixGameRoom"] = room,
        ["QuavoRixGameRoomTest"] = room + " BettingPanelTest BettingRecordCollectionTest GameSessionTest LiveBetsPanelTest StageRecordCollectionTest StageRecordPanelTest",
        ["QuavoRixBots"] = "SFS_Online ServerConnection LobbyConnection GamesListCollection BotsCollection",
        ["PokerTable"] = "ServerConnection Table ServerGameEventsHandler SeatsData PlayersBetData PotsData TexasCardsData BadugiCardsData SevenStudCardsData"
            + " BadugiRoundData TurnData KoreanTurnData DealerData BlindPlayersData TableDetailsGlobal FoldedPlayersData BankruptPlayersData ShowMuckData"
            + " KickedOutPlayersData WinnersData WinnersDataLastStage JackpotData EmojiChatData SitOutData DealerMessages TableShowDownComponent BetSounds"
            + " PokerHandRankClipsCollection SeatsInstantiator LeaveButton CancelLeaveButton",
    };

    // Optional setup of a scene: the scene file's own state, set after the references are filled and before the objects wake.
    static readonly Dictionary<string, Action> setups = new Dictionary<string, Action>
    {
        [GameStatics.loginScene] = () => Deactivate("LoginManager.forgotPassPanel"),
        [GameStatics.loadingScene] = () => { var u = (AutoUpdate)Paths.Value("AutoUpdate"); u.fileUrl = "http://" + ServerConfig.webServicesAddress + "/apk/QuavoRix.apk"; u.fileName = "QuavoRix.apk"; },
        ["QuavoRixLobby"] = () => { View("GamesListCollection", "GamesListItem", "GamesListCollectionFilterLobby"); View("GamesCollection", "GameItemView", "GamesFilter");
            // Each View puts a collection view on the collection's object, with a child holding
            // the item view; any extras go on the same object.
            View("RealtimeWinnersCollection", "BetListItem2"); View("MyBetColletion", "MyBetItemView"); View("MyBetHistoryCollection", "MyBetHistoryItem");
            // None removes the object Fill made for session and clears the field; resultBalls is
            // set through the Walk setter to five new uNumber objects.
            None("MyBetHistoryCollection.session"); Paths.Walk("GameResultPanelKorea.resultBalls").set(Enumerable.Range(0, 5).Select(_ => new uNumber()).ToArray());
            // The templates of the two message lists get their item view components.
            Add(((Transform)Paths.Value("AdminMessageCollection.messagesList.template")).gameObject, "AdminMessageView");
            Add(((Transform)Paths.Value("UserMessageCollection.messagesList.template")).gameObject, "UserMessageView");
            Deactivate("CustomerMsgDetailsPanel.detailsPanel");
            // Added to GamesListCollection's object as an extra by the first View call above, so
            // it can be found by path here.
            var money = (QuavoRix.GamesListCollectionFilterLobby)Paths.Value("GamesListCollectionFilterLobby");
            Add(money.gameObject, "UISwitchGroup");
            money.cashSwitch.toggle.isOn = true;
            // The second list's all/cash/chip switches in a group of their own (game-type switches outside it), all on.
            var games = (QuavoRix.GamesFilter)Paths.Value("GamesFilter");
            // Child always makes a new object, here named Money, under the filter's object.
            var moneyGroup = Child(games.transform, "Money");
            // The three money switches move into it and keep their local positions
            // (worldPositionStays false).
            foreach (var s in new[] { games.allSwitch, games.cashSwitch, games.chipSwitch }) s.transform.SetParent(moneyGroup.transform, false);
            Add(moneyGroup, "UISwitchGroup");
            games.allSwitch.toggle.isOn = true; },
        ["MobileLobby"] = () => View("GamesListCollection", "GamesListItem"),
        ["QuavoRixGameRoom"] = RoomViews,
        ["QuavoRixGameRoomTest"] = () => { RoomViews(); Add(((Component)Paths.Walk("MachineAnimationsController").value).gameObject, "MachineAnimationsControllerTest"); },
        ["QuavoRixBots"] = () => { Paths.Walk("BotsCollection.games").set(View("GamesListCollection", "GamesListItem")); OwnConnection(View("BotsCollection", "Bot").itemTemplate); },
        // The seat template (one seat a place is made from it) with its seat components and cards; the local player's seat.
        ["PokerTable"] = () =>
        {
            // The four seat components share the template's object; Add fills each one's
            // references, taking components already on that object first.
            Add("SeatsInstantiator.seatTemplate", "PlayerBetSeatComponent PlayerPotSeatComponent PlayerProfileSeatComponent SevenStudCardsSeatComponent");
            // Seven children, named after the parent plus an index (playingCardsParent0 to
            // playingCardsParent6), each holding Card and the listed child parts, e.g. a child
            // DistributeAnimation holding a uAnimatorPlayer.
            Children("SevenStudCardsSeatComponent.playingCardsParent", 7, "Card", "DistributeAnimation:uAnimatorPlayer", "OpenAnimation:uAnimatorPlayer",
                "ClickButton:Button", "Cover:CardCover", "DarkSwitch:UISwitch");
            Children("SevenStudCardsSeatComponent.foldedCardsParent", 7, "Card");
            // Deactivated only after its components and cards are in place.
            Deactivate("SeatsInstantiator.seatTemplate");
            Add("SeatsInstantiator.mySeat", "KoreanTurnViewSeatButtons ShowMuckBtnSeatComponent SevenStudCardsPopup");
            // Four popup cards, each with Card and its Button and DiscardAnimation parts.
            Children("SevenStudCardsPopup.cardsParent", 4, "Card", "Button:UIButton", "DiscardAnimation:uAnimatorPlayer");
        },
        // The lobby's rows (list templates holding their item components), the news views (all; the lobby's, filtered) and
        // the help screen's article view on the help screen's object.
        [GameStatics.lobbyScene] = () =>
        {
            // Each entry is "path Type": the object of the template of the list at path is given
            // that item component.
            foreach (var t in new[] { "Lobby_Profile.avatarsList AvatarItem", "Lobby_Profile.nationsList NationalityItem", "Lobby_Leaderboard.leaderboardList LeaderboardItem",
                "Lobby_News.popupNewsList NewsItem", "Lobby_Friends.friendsList FriendItem" })
                Add(((UIList)Paths.Value(t.Split(' ')[0])).template.gameObject, t.Split(' ')[1]);
            var help = (Component)Paths.Value("Lobby_Help");
            // Main category rows hold HelpItem, and the sub-category list template of that row
            // holds a HelpItem too.
            var helpItem = (HelpItem)Add(((Lobby_Help)help).mainCategoryItemsList.template.gameObject, "HelpItem");
            Add(helpItem.subCategoryItemsList.template.gameObject, "HelpItem");
            Add(help.gameObject, "Lobby_HelpItemView");
            var news = (UICollectionBase)Paths.Value("NewsCollection");
            // Two views share NewsCollection: one on its own object, unfiltered, and one on a new
            // LobbyNews child with the lobby's filter.
            View(news, news.gameObject, "NewsItem");
            View(news, Child(news.transform, "LobbyNews"), "NewsItem", "NewsFilterLobby");
            foreach (var c in new[] { "MyItemsCollection MyItem", "NicknamesCollection NicknameItem" })
            {
                // Each entry is "collection item": the view goes on the collection's own object.
                var col = (UICollectionBase)Paths.Value(c.Split(' ')[0]);
                View(col, col.gameObject, c.Split(' ')[1]);
            }
            Add(((Component)Paths.Value("PB_LobbySettings")).gameObject, "UISwitchGroup");
            var shop = (Lobby_Shop)Paths.Value("Lobby_Shop");
            // A new Offer child holds the shop's item.
            Add(Child(shop.transform, "Offer"), "ShopItem");
            // Both buy popups start hidden.
            shop.BuyItemPopup_Balance.SetActive(false);
            shop.BuyItemPopup_Gateway.SetActive(false);
            // Each balance is a one-element array holding a Text on a new child.
            shop.availBalanceTexts = new[] { Child(shop.transform, "availBalance").AddComponent<UnityEngine.UI.Text>() };
            shop.chipBalanceTexts = new[] { Child(shop.transform, "chipBalance").AddComponent<UnityEngine.UI.Text>() };
            // Group gives each of these toggles one shared ToggleGroup, so only one of the four is
            // on at a time.
            Group("Lobby_Friends.allFrListToggle Lobby_Friends.onlineFrListToggle Lobby_Friends.pendingFrListToggle Lobby_Friends.blockedFrListToggle");
            Group("PB_LobbySettings.soundOnToggle PB_LobbySettings.soundOffToggle");
            ((Lobby_Leaderboard)Paths.Value("Lobby_Leaderboard")).listeItemsBgColors = new[] { Color.white, Color.gray };
            Group("Lobby_Leaderboard.globalToggle Lobby_Leaderboard.friendsToggle");
            Group("Lobby_Leaderboard.handsLeadersToggle Lobby_Leaderboard.potLeadersToggle Lobby_Leaderboard.chipsLeadersToggle");
            // The table list, the tournaments and the table options are set up after the lobby's
            // own parts.
            TableLobby();
            Tournaments(false);
            TableOptions();
        },
        ["PokerTournaments"] = () => Tournaments(true),
        ["PokerRoom"] = () => { TableWindow(); TournamentTableWindow(); },
    };

    // The lobby's GameRoomsManager coordinates the table windows: its local TCP server, no client and no window of its own.
    static void TableLobby()
    {
        // One takes the first listed component of the type from the scene being built.
        var grm = One<GameRoomsManager>();
        grm.localTCPServers = new[] { One<LocalTCPServer>() };
        // The same port that TableWindow gives the table window's LocalTCPClient.
        grm.localTCPServers[0].port = 61301;
        // The client and game room objects that Fill made are hidden and their references cleared,
        // so the lobby holds only the server.
        grm.localTCPClient.gameObject.SetActive(false);
        grm.gameroom.gameObject.SetActive(false);
        grm.localTCPClient = null;
        grm.gameroom = null;
    }

    // The table options screen: the carousel's game buttons (the last one is the chosen game), the list's row, each card
    // dropdown of the carousel in its own group, the stadium label; the calls its widgets make (list filters reload the list).
    static void TableOptions()
    {
        var o = One<Lobby_TableOptions>();
        Add(o.stadium_DD_LW.gameObject, "UIDropdownLabelAlt");
        Add(o.tablesList.template.gameObject, "TableListItem");
        o.listItemColors = new[] { Color.white, Color.gray };
        // Three game buttons, each an Image with a logo child Image, appended to tableButtons in
        // this order.
        foreach (var n in new[] { "Badugi", "SevenStud", "Texas" })
        {
            var b = Node(o.transform, n);
            b.gameObject.AddComponent<UnityEngine.UI.Image>();
            Node(b, "logo").gameObject.AddComponent<UnityEngine.UI.Image>();
            o.tableButtons.Add(b);
        }
        // Positions and scales pair with the buttons by index: Badugi at -300 and SevenStud at
        // 300, both at 0.7, and Texas, the last, centered at full size.
        o.tableButtonsPositions = new[] { new Vector3(-300, 0, 0), new Vector3(300, 0, 0), Vector3.zero };
        o.tableButtonsScales = new[] { 0.7f, 0.7f, 1f };
        // Each RWO and RWC cards dropdown moves under its own group object, named after the
        // dropdown plus Group.
        foreach (var d in new[] { o.cards_DD_RWO, o.cards_DD_RWC }) d.transform.SetParent(Node(o.transform, d.name + "Group"), false);
        foreach (var d in new[] { o.gamesNameDropdown, o.server_DD_LW, o.stadium_DD_LW, o.cards_DD_LW, o.stakes_DD_LW, o.limits_DD_LW, o.maxPlayers_DD_LW, o.speed_DD_LW })
        {
            // Each dropdown gets a UIDropdownHelper, and any change to it refreshes the table list
            // with that helper.
            var h = d.gameObject.AddComponent<UIDropdownHelper>();
            d.onValueChanged.AddListener(_ => o.RefreshTableListOnDropdownChange(h));
        }
        // The money filter gets its three choices before its handler is wired.
        o.money_DD_LW.AddOptions(new List<string> { "ALL", "CHIPS", "CASH" });
        o.money_DD_LW.onValueChanged.AddListener(o.OnLWMoneyTypeValChanged);
        o.server_DD_LW.onValueChanged.AddListener(_ => o.GetStadiumOptionsLW());
        o.server_DD_RW.onValueChanged.AddListener(_ => o.GetStadiumOptionsRW());
        o.stakesSliderRWO.onValueChanged.AddListener(_ => o.OnStakesSliderRWOValueChange());
        o.stakesSliderRWC.onValueChanged.AddListener(_ => o.OnStakesSliderRWCValueChange());
        o.hideFullTablesToggle.onValueChanged.AddListener(_ => o.OnHideFullTablesValueChanged());
        o.searchTableField.onEndEdit.AddListener(_ => o.OnSearchTableFieldValueChanged());
    }

    // The table window: six seats (the own one first), their card, chip and state objects, the pot's parts and the pools.
    static void TableWindow()
    {
        // Matches the port that TableLobby gives the lobby's LocalTCPServer.
        One<LocalTCPClient>().port = 61301;
        var table = One<GameTable>();
        // Seat i for i from 0 to 5; Seat marks seat 0 as mySeat.
        table.playersSeats = Enumerable.Range(0, 6).Select(i => Seat(table, i)).ToArray();
        var keys = One<GameplayShortcuts>();
        // The object Fill made for mySeat is destroyed before the field is pointed at seat 0.
        None("GameplayShortcuts.mySeat");
        keys.mySeat = table.playersSeats[0];
        // Six chat inputs, msg0 to msg5, under the shortcuts panel.
        keys.chatMsgsField = Enumerable.Range(0, 6).Select(i => Node(keys.panel.transform, "msg" + i).gameObject.AddComponent<UnityEngine.UI.InputField>()).ToArray();
        var room = One<GameRoom>();
        var rb = room.rebuy;
        rb.gameObject.SetActive(false);
        rb.buyChipBtn.transform.SetParent(Node(rb.transform, "buyChips"), false);
        // Each flag's target graphic is a new Image on a cashFlag or chipFlag child of the rebuy
        // panel.
        foreach (var m in new[] { rb.cashFlag, rb.chipFlag }) m.targetGraphic = Node(rb.transform, m == rb.cashFlag ? "cashFlag" : "chipFlag").gameObject.AddComponent<UnityEngine.UI.Image>();
        // The rebuy and free-chips screens stand apart from the old rebuy panel; their slider and button call the rebuy.
        foreach (var c in new Component[] { rb.rebuySlider, rb.rebuyAmtText, rb.rebuyBtn, rb.myItems }) c.transform.SetParent(rb.rebuyChipsScreen.transform, false);
        foreach (var c in new Component[] { rb.remainingCountText, rb.amountText }) c.transform.SetParent(rb.freeChipsScreen.transform, false);
        // The two screens and the loading indicator move to the room's object and start hidden, so
        // they no longer depend on the rebuy panel being active.
        foreach (var g in new[] { rb.rebuyChipsScreen, rb.freeChipsScreen, rb.loadingIndicator }) { g.transform.SetParent(room.transform, false); g.SetActive(false); }
        rb.rebuySlider.onValueChanged.AddListener(rb.OnRebuySliderValChange);
        rb.rebuyBtn.onClick.AddListener(rb.RebuyBtnClick);
        foreach (var t in new[] { room.CashBonusValText, room.ChipsBonusValText, room.GoldBonusValText, room.TicketBonusValText })
            t.transform.SetParent(Node(room.levelUpScreen.transform, t.name.Replace("ValText", "")), false);
        room.levelUpScreen.SetActive(false);
        room.quitPrompt.gameObject.SetActive(false);
        // The jackpot's player amount rows get an amount Text.
        Text(One<GameRoom_Jackpot>().hitAnim.playersAmountList.template, "amount");
        // Template adds the item component to the list's template and fills its references.
        Template<ObserverItem>(One<GameRoom_Observers>().observersUIList);
        var invite = One<GameRoom_Invite>();
        Template<FriendItem>(invite.friendsList);
        invite.loadingIndicator.SetActive(false);
        None("GameRoom_Invite.serverRoom");
        Template<ShopItem>(One<GameRoom>().rebuy.myItems);
        var pot = One<GamePot>();
        pot.mainPotTransform.SetParent(pot.potsParent, false);
        // The main pot and the side pot prefab get the same layout: a bg child, and a pot child
        // with icon, index, chips and amount Texts.
        foreach (var p in new[] { pot.mainPotTransform, pot.sidePotPrefab })
        {
            Node(p, "bg");
            foreach (var n in new[] { "icon", "index", "chips", "amount" }) Text(Node(p, "pot"), n);
        }
        pot.sidePotPrefab.gameObject.SetActive(false);
        pot.mainPotTransform.gameObject.AddComponent<CanvasGroup>();
        pot.sidePotPrefab.gameObject.AddComponent<CanvasGroup>();
        // The common pool holds two prefabs, TotalPot and SidePot, each a UIElementsContainer with
        // a CanvasGroup, an amount Text and a CurveTween.
        Pool("common", new[] { "TotalPot", "SidePot" }.Select(n =>
        {
            var c = new GameObject(n).AddComponent<UIElementsContainer>();
            c.gameObject.AddComponent<CanvasGroup>();
            c.textComps = new[] { Text(c.transform, "amount") };
            c.transformTweenComps = new[] { c.gameObject.AddComponent<CurveTween>() };
            return c.transform;
        }));
        // With no list, Template puts the card on a new root object named GameCard.
        var card = Template<GameCard>(null);
        foreach (var p in new[] { "playerCards", "othersCards" })
            Pool(p, Enumerable.Range(0, 53).Select(i => { var c = UnityEngine.Object.Instantiate(card.transform); c.name = "card" + i; return c; }));
        // The source card is hidden; its copies are hidden by Pool.
        card.gameObject.SetActive(false);
    }

    static GameSeat Seat(GameTable table, int i)
    {
        // Node reuses an existing child of that name or else makes one, so the seats are Seat0 to
        // Seat5 under the table.
        var seat = Node(table.transform, "Seat" + i).gameObject.AddComponent<GameSeat>();
        seat.mySeat = i == 0;
        // The seat's references resolve first to the table and its game room; anything else
        // becomes a new child of the seat.
        Fill(seat, new List<Component> { table, table.gameRoom }, seat.transform, 0, new HashSet<object>(ReferenceEqualityComparer.Instance));
        // The cards and cardsEnd children hold the seat's cards.
        seat.cardHolders = new[] { Node(seat.transform, "cards"), Node(seat.transform, "cardsEnd") };
        var stacks = Node(Node(seat.transform, "chips"), "stacks");
        // Six chip stacks, stack0 to stack5, under chips/stacks.
        seat.betChipsStacks = Enumerable.Range(0, 6).Select(n => Node(stacks, "stack" + n)).ToArray();
        Node(seat.winnerIndicator.transform, "won");
        Node(seat.winnerIndicator.transform, "lost");
        seat.roomMsgText.transform.SetParent(Node(Node(seat.transform, "bubble"), "bg"), false);
        // Each seat's texts and its timer are one-element arrays on named children.
        seat.usernameTexts = new[] { Text(seat.transform, "username") };
        seat.amountTexts = new[] { Text(seat.transform, "amount") };
        seat.counterTexts = new[] { Text(seat.transform, "counter") };
        seat.counterSliders = new[] { Node(seat.transform, "timer").gameObject.AddComponent<UnityEngine.UI.Slider>() };
        return seat;
    }

    // A list's row (or a prefab) with its component, its references filled.
    static T Template<T>(UIList list) where T : Component
    {
        // With a list, the component goes on the object of the list's template; with null, it goes
        // on a new root object named after T.
        var c = (list ? list.template.gameObject : new GameObject(typeof(T).Name)).AddComponent<T>();
        // An empty scene list, so unset references are made as new children rather than taken from
        // the scene.
        Fill(c, new List<Component>(), c.transform, 0, new HashSet<object>(ReferenceEqualityComparer.Instance));
        return c;
    }

    static void Pool(string name, IEnumerable<Transform> prefabs)
    {
        // Root makes the pool inactive; the prefabs are parented and hidden first and the pool is
        // activated last, so it wakes with poolName and prefabs already set and does not show
        // them.
        var p = Root("OPool " + name).AddComponent<OPool>();
        p.poolName = name;
        p.prefabs = prefabs.ToArray();
        foreach (var t in p.prefabs) { t.SetParent(p.transform, false); t.gameObject.SetActive(false); }
        p.gameObject.SetActive(true);
    }

    // The scene's listed component of type T.
    static T One<T>() where T : Component => building.OfType<T>().First();
    /// <summary>
    /// An existing child of that name is reused; otherwise Child makes one.
    /// </summary>
    static Transform Node(Transform parent, string name) => parent.Find(name) ?? Child(parent, name).transform;
    static UnityEngine.UI.Text Text(Transform parent, string name) => Node(parent, name).gameObject.AddComponent<UnityEngine.UI.Text>();

    /// <summary>
    /// Fields, Plain and Reference stop at types from this assembly, so engine types are neither
    /// walked nor filled.
    /// </summary>
    static readonly Assembly engine = typeof(GameObject).Assembly;
    /// <summary>
    /// Name-to-type cache, built on the first FindType call.
    /// </summary>
    static Dictionary<string, Type> types;
    /// <summary>
    /// The components of the scene being built; One and Add read it while setup runs.
    /// </summary>
    static List<Component> building;

    public static bool Known(string name) => table.ContainsKey(name);

    /// <summary>
    /// Builds a scene: an EventSystem root, one inactive root per listed component type, references
    /// filled, the scene's setup run, then every root activated in list order.
    /// </summary>
    public static void Build(string name)
    {
        // An unknown name is reported, and nothing is built.
        if (!table.TryGetValue(name, out var list)) { Console.WriteLine("Scene: " + name + " is not in the host's scene table (examples/Host/Scenes.cs)"); return; }
        var roots = new List<GameObject> { Root("EventSystem") };
        roots[0].AddComponent<EventSystem>();
        var scene = building = new List<Component>();
        foreach (var n in list.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var t = FindType(n);
            // Unknown, non-component or abstract names are reported and skipped; the rest of the
            // scene still builds.
            if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) { Console.WriteLine("Scene " + name + ": no component type " + n + " in the build"); continue; }
            var go = Root(n);
            roots.Add(go);
            scene.Add(go.AddComponent(t));
        }
        // One done set for the whole scene, so each object is filled once even when several
        // components reach it.
        var done = new HashSet<object>(ReferenceEqualityComparer.Instance);
        foreach (var c in scene) Fill(c, scene, c.transform, 0, done);
        Console.WriteLine("Scene: " + name);
        // Setup runs while every root is still inactive, so nothing wakes before its state is set.
        if (setups.TryGetValue(name, out var setup)) setup();
        // Roots activate in list order, the EventSystem first; the check skips any root destroyed
        // during setup.
        foreach (var go in roots) if (go) go.SetActive(true);
    }

    // A collection view as a scene holds it: on the collection's object, its item template a child holding the item view,
    // its filters and sorts beside it.
    static UICollectionViewBase View(string collection, string item, params string[] extras)
    {
        var c = (UICollectionBase)Paths.Walk(collection).value;
        return View(c, c.gameObject, item, extras);
    }

    // A collection view on the object on: its item template a child holding the item view, its filters and sorts beside it.
    static UICollectionViewBase View(UICollectionBase c, GameObject on, string item, params string[] extras)
    {
        var v = on.AddComponent<UICollectionViewBase>();
        v.collection = c;
        // The item template is a new child named after the item type and holding it; e.g. item
        // BetListItem gives a child BetListItem with a BetListItem component.
        v.itemTemplate = (UICollectionItemViewBase)Add(Child(on.transform, item), item);
        foreach (var e in extras) Add(on, e);
        return v;
    }

    // A component the scene file puts on go, its references filled (first with components of its own object).
    static Component Add(GameObject go, string type)
    {
        var c = go.AddComponent(FindType(type));
        // Before the general fill, each empty non-Transform component field takes a component of
        // that type already on go, other than c itself.
        foreach (var f in Fields(c.GetType()))
            if (typeof(Component).IsAssignableFrom(f.FieldType) && !typeof(Transform).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null && go.GetComponent(f.FieldType) is Component own && own != c) f.SetValue(c, own);
        // Depth 1 and a fresh done set; the remaining references come from the scene being built
        // or become new children.
        Fill(c, building, c.transform, 1, new HashSet<object>(ReferenceEqualityComparer.Instance));
        return c;
    }

    // The room's bet boards (each row selectable), its lists, its amount buttons and its result balls.
    static void RoomViews()
    {
        // Both boards get a BetListItem view whose row also holds a selection button.
        foreach (var board in new[] { "BettingPanel.availableNBets", "BettingPanel.availablePBets" })
            Add(View(board, "BetListItem").itemTemplate.gameObject, "BettingPanelBetSelectionButton");
        View("BettingPanel.savedBets", "BetListItem");
        View("BettingPanel.unsavedBets", "BetListItem");
        // Five balls on the result panel and on the template of each stage record row.
        Balls(Paths.Walk("StageResultPanel").value, 5);
        Balls(View("StageRecordCollection", "StageRecordItem").itemTemplate, 5);
        View("BettingRecordCollection", "BettingRecordItem");
        var panel = ((Component)Paths.Value("BettingPanel")).transform;
        // Three buttons, Amount1000, Amount2000 and Amount5000, under the panel, each given its
        // amount and assigned together as the amtButtons array.
        Paths.Walk("BettingPanel.amtButtons").set(new[] { 1000, 2000, 5000 }.Select(a => { var b = (AmountButton)Add(Child(panel, "Amount" + a), "AmountButton"); b.amount = a; return b; }).ToArray());
        Machine();
    }

    // The draw machines (normal balls 1-28, the quavorix 0-9) and the six slots that show the draw.
    static void Machine()
    {
        var m = (QuavoRix.MachineAnimationsController)Paths.Value("MachineAnimationsController");
        // Two machines: Machine1 for balls 1 to 28, and Machine0 for balls 0 to 9.
        m.shuffleAnims = new[] { (1, 28), (0, 9) }.Select(r => { var s = (QuavoRix.BallsShuffleAnimation)Add(Child(m.transform, "Machine" + r.Item1), "BallsShuffleAnimation");
            s.ballsStartNumber = r.Item1; s.ballsEndNumber = r.Item2; return s; }).ToArray();
        // Six pick and six pop animations, Pick0 to Pick5 and Pop0 to Pop5.
        m.pickAnims = Enumerable.Range(0, 6).Select(i => (QuavoRix.BallPickAnimation)Add(Child(m.transform, "Pick" + i), "BallPickAnimation")).ToArray();
        m.popAnims = Enumerable.Range(0, 6).Select(i => { var p = (QuavoRix.BallPopAnimation)Add(Child(m.transform, "Pop" + i), "BallPopAnimation");
            // One CurveTween serves all four of a pop's animations.
            p.popAnim = p.hideAnim = p.glassUpAnim = p.glassHideAnim = p.gameObject.AddComponent<CurveTween>(); return p; }).ToArray();
    }

    static void Balls(object owner, int n)
    {
        var t = ((Component)owner).transform;
        // nBalls is read by name as a public field of the owner's type; the balls are children
        // Ball0 to Ball(n-1), each holding Ball.
        owner.GetType().GetField("nBalls").SetValue(owner, Enumerable.Range(0, n).Select(i => (QuavoRix.Ball)Add(Child(t, "Ball" + i), "Ball")).ToArray());
    }

    // A bot row holds its own connection, shared by its login.
    static void OwnConnection(Component bot)
    {
        // The connection goes on the object of the bot row's template itself.
        var own = bot.gameObject.AddComponent<ServerConnection>();
        // Every behaviour in the row, inactive ones included, that has a public field named
        // serverConnection gets this connection; the others are left as they are.
        foreach (var c in bot.GetComponentsInChildren<MonoBehaviour>(true))
            c.GetType().GetField("serverConnection")?.SetValue(c, own);
    }

    // A reference the scene leaves empty.
    static void None(string path)
    {
        var r = Paths.Walk(path);
        // The object made for the reference is destroyed at once, not at the end of the frame, so
        // it never wakes.
        if (r.value is Component c) UnityEngine.Object.DestroyImmediate(c.gameObject);
        // The path must end on a member or an index, since only those carry a setter.
        r.set(null);
    }

    // Toggles (paths) in one group: one of them on at a time.
    static void Group(string toggles)
    {
        // The group is a new active object of its own, outside any scene root.
        var g = new GameObject("Group").AddComponent<UnityEngine.UI.ToggleGroup>();
        foreach (var t in toggles.Split(' ')) ((UnityEngine.UI.Toggle)Paths.Value(t)).group = g;
    }

    /// <summary>
    /// Roots start inactive so that components added to them do not wake until Build activates
    /// them.
    /// </summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static void Deactivate(string path)
    {
        // The path may reach a GameObject or a component, in which case the component's object is
        // hidden.
        var v = Paths.Walk(path).value;
        (v as GameObject ?? ((Component)v).gameObject).SetActive(false);
    }

    // Components the scene file puts on the object at path (a template's parts), their references filled.
    static void Add(string path, string types)
    {
        // The path is resolved again for each type, and all of the types go on the same object.
        foreach (var n in types.Split(' ')) Add(((Component)Paths.Value(path)).gameObject, n);
    }

    // n children of the object at path, each with the types and named parts ("Name:Type").
    static void Children(string path, int n, string types, params string[] parts)
    {
        var parent = ((Component)Paths.Value(path)).transform;
        for (int i = 0; i < n; i++)
        {
            // Children are named after the parent plus an index, e.g. cardsParent0.
            var c = Child(parent, parent.name + i);
            Add(c, types);
            // Each part "Name:Type" becomes a child Name holding Type.
            foreach (var p in parts) Add(Child(c.transform, p.Split(':')[0]), p.Split(':')[1]);
        }
    }

    public static Type FindType(string name)
    {
        // Built once, from the game's assembly, the engine's, and then the assemblies the game and
        // this host reference. TryAdd keeps the first type seen under a name, so the game's types
        // win over same-named ones; both short and full names are keys.
        if (types == null)
        {
            types = new Dictionary<string, Type>();
            var game = typeof(GameStatics).Assembly;
            var refs = game.GetReferencedAssemblies().Concat(typeof(Scenes).Assembly.GetReferencedAssemblies()).Select(Assembly.Load);
            foreach (var a in new[] { game, engine }.Concat(refs))
                foreach (var t in Types(a))
                    if (!t.Name.Contains('<')) { types.TryAdd(t.Name, t); types.TryAdd(t.FullName, t); }
        }
        return types.TryGetValue(name, out var r) ? r : null;
    }

    static Type[] Types(Assembly a)
    {
        // When some types fail to load, the ones that did load are still returned.
        try { return a.GetTypes(); }
        catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
    }

    // Serialized reference fields (public or [SerializeField]) of the project's types: a GameObject or Component left
    // null gets the scene's component of that type, else a new child object named after the field (with that component);
// an asset (ScriptableObject) field gets a new empty asset.
    // Serializable plain objects (the u-values) and lists of them are filled the same way.
    static void Fill(object o, List<Component> scene, Transform parent, int depth, HashSet<object> done)
    {
        // Stops past depth 6 or at an object already filled, which ends reference cycles.
        if (depth > 6 || !done.Add(o)) return;
        foreach (var f in Fields(o.GetType()))
        {
            var t = f.FieldType;
            var cur = f.GetValue(o);
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t))
            {
                // A live reference is kept; Unity's bool check also treats a destroyed object as
                // empty, so it is refilled.
                if (cur is UnityEngine.Object u && u) continue;
                var v = Reference(t, f.Name, scene, parent, depth, done);
                // Reference returns null for types it cannot make, leaving the field as it was.
                if (v != null) f.SetValue(o, v);
            }
            else if (cur is IList items) { foreach (var x in items) if (x != null && Plain(x.GetType())) Fill(x, scene, parent, depth + 1, done); }
            else if (cur != null && Plain(cur.GetType())) Fill(cur, scene, parent, depth + 1, done);
        }
    }

    /// <summary>
    /// Order matters: GameObject fields always get a new child, and ScriptableObject fields a new
    /// asset; plain Component, Behaviour or MonoBehaviour fields stay empty; next comes the first
    /// scene component of the type, then for Transforms a new child's transform, else a new child
    /// with the component, filled in turn unless it is an engine type. E.g. a GameRoom field gets
    /// the scene's GameRoom when there is one.
    /// </summary>
    static object Reference(Type t, string name, List<Component> scene, Transform parent, int depth, HashSet<object> done)
    {
        if (t == typeof(GameObject)) return Child(parent, name);
        if (typeof(ScriptableObject).IsAssignableFrom(t)) return t.IsAbstract ? null : ScriptableObject.CreateInstance(t);
        if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)) return null;
        var found = scene.FirstOrDefault(c => t.IsInstanceOfType(c));
        if (found != null) return found;
        if (t == typeof(Transform) || t == typeof(RectTransform)) return Child(parent, name).transform;
        if (t.IsAbstract || t.ContainsGenericParameters) return null;
        var made = Child(parent, name).AddComponent(t);
        if (t.Assembly != engine) Fill(made, scene, made.transform, depth + 1, done);
        return made;
    }

    /// <summary>
    /// The new object keeps its local position, rotation and scale relative to the parent.
    /// </summary>
    static GameObject Child(Transform parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Walks from the type up through its base classes, stopping at object or at an engine class;
    /// read-only and [NonSerialized] fields are skipped.
    /// </summary>
    static IEnumerable<FieldInfo> Fields(Type type)
    {
        for (var t = type; t != null && t != typeof(object) && t.Assembly != engine; t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
                    yield return f;
    }

    /// <summary>
    /// A [Serializable] class outside the engine assembly that is not string, a Unity object, a
    /// delegate, or in a System namespace.
    /// </summary>
    static bool Plain(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string) && t.Assembly != engine
        && !typeof(UnityEngine.Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
}
