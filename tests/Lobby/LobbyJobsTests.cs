/*
 * Drives the lobby scene end to end through the Tests.Client script runner. Each test feeds it
 * lines that script server replies, pushes and web answers, set fields, click buttons, call
 * methods by path and wait for game time. Lobby starts the scene as a logged-in, non-guest user
 * before the test's own lines run. The assertions read scene components through Get and the last
 * request of a command through Last. Theories check each validation message a form can show.
 */
using System.Linq;
using Sfs2X.Entities.Data;
using Sfs2X.Server;
using UnityEngine;
using Tests;
using Xunit;

// The lobby's jobs, run as the host runs them: the lobby scene, the server's replies and pushes, clicks and typing.
[Collection("Engine")]
public class LobbyJobsTests
{
    /// <summary>
    /// FindObjectsOfType with true includes inactive objects, so components on closed panels are
    /// found too; n picks among several.
    /// </summary>
    static T Get<T>(int n = 0) where T : Component => Object.FindObjectsOfType<T>(true)[n];
    /// <summary>
    /// Last throws when no request with that command was sent, so calling it also asserts that one
    /// went out.
    /// </summary>
    static ISFSObject Last(string cmd) => GameServer.Requests.Last(r => r.Cmd == cmd).Params;

    static void Lobby(params string[] lines)
    {
        Client.Start(GameStatics.lobbyScene);
        // The test's lines run only after the user is set and two seconds of game time have
        // passed.
        Client.Run(new[] { "set UserStatics.id 5", "set UserStatics.username alice", "set UserStatics.isGuest false", "wait 2" }.Concat(lines).ToArray());
    }

    [Fact]
    public void NewsFeedPushesAddCountUnreadAndRemove()
    {
        Lobby("reply GetNewsFeed {\"newsId\":[1,2],\"newsTitle\":[\"A\",\"B\"],\"newsDescription\":[\"<b>x</b>y\",\"z\"],\"newsType\":[1,0]}", "wait 1",
            "reply GetNewsFeed {\"newsId\":[1,2,3],\"newsTitle\":[\"A\",\"B\",\"C\"],\"newsType\":[1,0,1]}", "push AddUpdateNewsFeed {\"isNew\":true,\"newsId\":3,\"newsTitle\":\"C\",\"newsType\":1,\"newsLangId\":0}", "wait 0.1",
            "push RemoveNewsFeed {\"newsId\":1}", "wait 0.5");
        var news = Get<NewsCollection>();
        // After the push adds item 3 and item 1 is removed, the list holds items 2 and 3, and one
        // item counts as unread.
        Assert.Equal(1, Get<Lobby_News>().unreadCount.Value);
        Assert.Equal(new[] { 2, 3 }, news.list.Select(d => ((NewsItemData)d).newsId));
        // The first feed request carries languageId 14.
        Assert.Equal(14, GameServer.Requests.First(r => r.Cmd == "GetNewsFeed").Params.GetInt("languageId"));
    }

    [Fact]
    public void LeaderboardAsksBoardAndTypeAndGuestIsAskedToLogIn()
    {
        Lobby("reply LeaderBoard {\"dbResult\":true,\"userIds\":[5,7],\"userRanks\":[5,1],\"userNames\":[\"alice\",\"bob\"],\"leaderBoardData\":[12,80]}",
            "call Lobby_Leaderboard.leaderboardPanel.Activate", "wait 1", "click Lobby_Leaderboard.chipsLeadersToggle", "click Lobby_Leaderboard.potLeadersToggle", "wait 1");
        var board = Get<Lobby_Leaderboard>();
        // The chips toggle is clicked and then the pot toggle, and the last request asks for
        // sortingId2 2.
        Assert.Equal(2, Last("LeaderBoard").GetInt("sortingId2"));
        // myEntry is the row of user id 5, ranked 5, while the first list row is the user ranked
        // 1.
        Assert.Equal("alice", board.myEntry.username.Value);
        Assert.Equal("bob", board.leaderboardList.items[0].GetComponent<LeaderboardItem>().username.Value);
        int sent = GameServer.Requests.Count;
        // As a guest, the friends toggle sends nothing, snaps back to global and shows a popup
        // asking for a login.
        Client.Run("set UserStatics.isGuest true", "click Lobby_Leaderboard.friendsToggle", "wait 1");
        Assert.True(board.globalToggle.isOn);
        Assert.Equal(sent, GameServer.Requests.Count);
        Assert.True(Get<Popup>().gameObject.activeSelf);
    }

    [Fact]
    public void LeaderboardWithTypeSwitchesAsksTheSwitchedType()
    {
        Lobby("reply LeaderBoard {\"dbResult\":true,\"userIds\":[5,7],\"userRanks\":[5,1],\"userNames\":[\"alice\",\"bob\"],\"leaderBoardData\":[12,80]}");
        var board = Get<Lobby_Leaderboard>();
        // With the three type toggles removed, potLeadersSwitch is the only control of the board
        // type.
        board.handsLeadersToggle = board.potLeadersToggle = board.chipsLeadersToggle = null;
        Client.Run("call Lobby_Leaderboard.leaderboardPanel.Activate", "wait 1", "call Lobby_Leaderboard.potLeadersSwitch.Set true", "wait 1");
        Assert.Equal(2, Last("LeaderBoard").GetInt("sortingId2"));
        Assert.Equal("bob", board.leaderboardList.items[0].GetComponent<LeaderboardItem>().username.Value);
        // The own entry shows the chip image after the switch.
        Assert.True(board.myEntry.chipImage.activeSelf);
    }

    [Theory]
    [InlineData("abc", "abc", null)]
    [InlineData("has space", "has space", null)]
    [InlineData("newpass1", "newpass2", "Confirm password not matched")]
    [InlineData("newpass1", "newpass1", "xUpdated")]
    public void ProfilePasswordIsCheckedThenEncryptedAndSent(string pass, string confirm, string toast)
    {
        // "abc" is too short and "has space" contains a space, so both show the passReq popup. A
        // mismatched confirmation only toasts, and a matching one sends EditProfile with the
        // encrypt service's message as newPassword.
        Lobby("web /index.php/Web_service/pass_encrypt {\"status\":\"true\",\"message\":\"ZW5j\"}", "reply EditProfile {\"status\":true}",
            "call Lobby_Profile.editPassPanel.Activate", "set Lobby_Profile.currentPassField secret1", "set Lobby_Profile.newPassField " + pass,
            "set Lobby_Profile.confirmPassField " + confirm, "click Lobby_Profile.savePassBtn", "wait 1");
        bool sent = GameServer.Requests.Any(r => r.Cmd == "EditProfile");
        // EditProfile is sent only in the successful case.
        Assert.Equal(toast == "xUpdated", sent);
        if (toast == null) Assert.Contains("passReq", Get<Popup>().message.text);
        else Assert.Equal(toast, Toast.lastMessage);
        if (sent) Assert.Equal("ZW5j", Last("EditProfile").GetUtfString("newPassword"));
    }

    [Fact]
    public void ProfilePasswordFailuresEndTheLoadingAndASecondSaveSendsOnce()
    {
        Lobby("web /index.php/Web_service/pass_encrypt {\"status\":\"false\",\"message\":\"no\"}", "reply EditProfile {\"status\":false}",
            "call Lobby_Profile.editPassPanel.Activate", "set Lobby_Profile.currentPassField secret1", "set Lobby_Profile.newPassField newpass1",
            "set Lobby_Profile.confirmPassField newpass1", "click Lobby_Profile.savePassBtn", "wait 1");
        // Paths.Value reads LoadingIndicator's process list by path; the first save failed at
        // encryption, and no editPass process may stay behind.
        var processes = (System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>)Paths.Value("LoadingIndicator.processes");
        Assert.DoesNotContain(processes, p => p.Key.StartsWith("editPass"));
        Client.Run("web /index.php/Web_service/pass_encrypt {\"status\":\"true\",\"message\":\"ZW5j\"}", "click Lobby_Profile.savePassBtn", "wait 1",
            "click Lobby_Profile.savePassBtn", "wait 1");
        // The failed encryption sent nothing, so the two later saves account for exactly two
        // requests, one each.
        Assert.Equal(2, GameServer.Requests.Count(r => r.Cmd == "EditProfile"));
        Assert.DoesNotContain(processes, p => p.Key.StartsWith("editPass"));
    }

    [Fact]
    public void ProfileDetailsAndNationalitySearch()
    {
        Lobby("reply GetUserProfileDetails {\"status\":true,\"userName\":\"alice\",\"emailId\":\"a@b.example\",\"nationalityName\":\"France\",\"dob\":\"1990-03-07\"}",
            "call Lobby_Profile.GetUserProfileDetails", "reply GetNationality {\"nationalityId\":[33,39],\"countryName\":[\"France\",\"Italy\"],\"flagImage\":[\"f\",\"i\"]}",
            "call Lobby_Profile.editNationPanel.Activate", "wait 1", "set Lobby_Profile.nationSearchField fr");
        var profile = Get<Lobby_Profile>();
        // The details reply sets the nationality. Typing "fr" in the search keeps the first
        // country visible and hides the second.
        Assert.Equal("France", profile.nationality.Value);
        Assert.Equal(new[] { true, false }, profile.nationsList.items.Select(i => i.activeSelf));
        Client.Run("call Lobby_Profile.editDobPanel.Activate", "click Lobby_Profile.saveDobBtn", "wait 1");
        // Saving the date of birth without editing sends the loaded value back unchanged.
        Assert.Equal("1990-03-07", Last("EditProfile").GetUtfString("dob"));
    }

    [Theory]
    [InlineData("bad", "hi", "Enter a valid email")]
    [InlineData("a@b.example", "", "Enter message")]
    [InlineData("a@b.example", "hi", null)]
    public void HelpRequestChecksEmailThenMessage(string email, string message, string toast)
    {
        // An empty message is written as "" so the set line still carries an argument; the email
        // is checked before the message.
        Lobby("reply GetScreenCategories {\"tableId\":[11,12],\"mainCategory\":[\"Rules\",\"Cashier\"],\"subCategory\":[\"Omaha\",\"\"]}",
            "call Lobby_Help.OnHelpScreenOpen", "set Lobby_HelpRequest.emailText " + email, "set Lobby_HelpRequest.contentText " + (message == "" ? "\"\"" : message),
            "click Lobby_HelpRequest.SendRequestDetail", "wait 1");
        // The titles are upper-cased, with REQUEST ahead of the categories from the reply.
        Assert.Equal(new[] { "REQUEST", "RULES", "CASHIER" }, Get<Lobby_Help>().mainCategoryItemsList.items.Select(i => i.GetComponent<HelpItem>().titleText.text));
        Assert.Equal(toast == null, GameServer.Requests.Any(r => r.Cmd == "UserHelpRequest"));
        if (toast != null) Assert.Equal(toast, Toast.lastMessage);
    }

    [Fact]
    public void HelpOpenedAgainAfterAFailureOrALoadAsksAgainAndRebuilds()
    {
        Lobby("reply GetScreenCategories {\"status\":false}", "call Lobby_Help.OnHelpScreenOpen", "wait 1",
            "reply GetScreenCategories {\"tableId\":[11,12],\"mainCategory\":[\"Rules\",\"Cashier\"],\"subCategory\":[\"Omaha\",\"\"]}",
            "call Lobby_Help.OnHelpScreenOpen", "wait 1", "call Lobby_Help.OnHelpScreenOpen", "wait 1");
        // A failed reply and a successful load both leave the next opening to ask again, and the
        // rebuilt list has three titles, not six.
        Assert.Equal(3, GameServer.Requests.Count(r => r.Cmd == "GetScreenCategories"));
        Assert.Equal(new[] { "REQUEST", "RULES", "CASHIER" }, Get<Lobby_Help>().mainCategoryItemsList.items.Select(i => i.GetComponent<HelpItem>().titleText.text));
    }

    [Theory]
    [InlineData(150.5, true)]
    [InlineData(150.51, false)]
    public void ShopBuysFromBalanceWhenItCoversThePrice(double price, bool fromBalance)
    {
        Lobby("reply UserCashierInfo {\"availableAmount\":150.5,\"chipsAmount\":1.0,\"totalAmount\":1.0,\"pendingAmount\":0.0,\"goldBalance\":0.0,\"ticket\":0.0,\"XP\":0}",
            "call Cashier.UpdateInfo", "wait 1", "set ShopItem#2.id 9", "set ShopItem#2.effectivePrice " + price, "call Lobby_Shop.InitiateItemPurchase ShopItem#2");
        var shop = Get<Lobby_Shop>();
        // With an available balance of 150.5, a price of exactly 150.5 opens the balance popup,
        // while 150.51 opens the gateway popup.
        Assert.Equal(fromBalance, shop.BuyItemPopup_Balance.activeSelf);
        Assert.Equal(!fromBalance, shop.BuyItemPopup_Gateway.activeSelf);
        if (!fromBalance) return;
        Client.Run("reply AddItemToInventory {\"status\":true}", "call Lobby_Shop.ConfirmItemPurchaseFromBalance", "wait 1");
        // The purchase sends the id set on the item, 9.
        Assert.Equal(9, Last("AddItemToInventory").GetInt("itemId"));
        Assert.Equal("Item purchased successfully", Get<Popup>().message.text);
    }

    // The amount is typed as the device's culture writes it and goes out with a decimal point.
    [Theory]
    [InlineData("abc", "en-US", null)]
    [InlineData("25", "en-US", "25")]
    [InlineData("2,5", "de-DE", "2.5")]
    public void ShopDepositThroughTheAgent(string amount, string culture, string sent)
    {
        Lobby("reply GetAgentInfo {\"status\":true,\"agentId\":[7],\"agentName\":[\"Bob\"],\"bankName\":[\"First\"],\"bankAcNo\":[\"111\"],\"bankSwiftBIC\":[\"B\"],\"bankAddress\":[\"1\"],\"bankCountry\":[\"FR\"]}",
            "call Lobby_Shop.agentDepositPanel.Activate", "wait 1");
        Client.RunInCulture(culture, "set Lobby_Shop.agentDepositAmtInput " + amount, "click Lobby_Shop.agentDepositButton");
        Assert.Equal("111", Get<Lobby_Shop>().agentAccNoText.text);
        // The deposit goes to the agent's id 7 from the agentId array, with the amount sent as
        // text; "abc" sends nothing.
        Assert.Equal(sent != null, GameServer.Requests.Any(r => r.Cmd == "DepositAmount" && r.Params.GetInt("toUserId") == 7 && r.Params.GetUtfString("amount") == sent));
    }

    [Theory]
    [InlineData("0", "bob", "Enter amount")]
    [InlineData("500", "bob", "You don't have enough balance to transfer entered amount")]
    [InlineData("50", "", "Enter player_id")]
    [InlineData("50", "bob", null)]
    public void TransferChecksAmountBalanceAndPlayer(string amount, string player, string toast)
    {
        Lobby("reply UserCashierInfo {\"availableAmount\":150.5,\"chipsAmount\":1.0,\"totalAmount\":1.0,\"pendingAmount\":0.0,\"goldBalance\":0.0,\"ticket\":0.0,\"XP\":0}",
            "call Lobby_SendGift.transferFundsPanel.Activate", "wait 1", "set Lobby_SendGift.transferAmtField " + amount,
            "set Lobby_SendGift.transferPlayerIdField " + (player == "" ? "\"\"" : player), "click Lobby_SendGift.transferFundButton", "wait 1");
        // The cashier reply's 150.5 is shown as "150.5".
        Assert.Equal("150.5", Get<Lobby_SendGift>().availableAmtText.text);
        // Only the valid row sends FundTransfer, carrying the player name and the amount as text.
        // Zero, more than the 150.5 balance and an empty player each toast their message instead.
        Assert.Equal(toast == null, GameServer.Requests.Any(r => r.Cmd == "FundTransfer" && r.Params.GetUtfString("toUserName") == "bob" && r.Params.GetUtfString("amount") == "50"));
        if (toast != null) Assert.Equal(toast, Toast.lastMessage);
    }

    // Typed on a comma-decimal device, the amount goes out with a point; a cashier refresh while the transfer is unanswered
    // leaves the button off, so a second click sends nothing.
    [Fact]
    public void TransferIsSentOnceWithADecimalPointWhileUnanswered()
    {
        Lobby("reply UserCashierInfo {\"availableAmount\":150.5,\"chipsAmount\":1.0,\"totalAmount\":1.0,\"pendingAmount\":0.0,\"goldBalance\":0.0,\"ticket\":0.0,\"XP\":0}",
            "call Lobby_SendGift.transferFundsPanel.Activate", "wait 1", "set Lobby_SendGift.transferPlayerIdField bob");
        Client.RunInCulture("de-DE", "set Lobby_SendGift.transferAmtField 2,5", "click Lobby_SendGift.transferFundButton",
            "call Cashier.UpdateInfo", "wait 1", "click Lobby_SendGift.transferFundButton", "wait 1");
        // Assert.Single fails on zero or on two transfers, so it checks both the decimal point and
        // the single send.
        Assert.Equal("2.5", Assert.Single(GameServer.Requests, r => r.Cmd == "FundTransfer").Params.GetUtfString("amount"));
    }

    [Fact]
    public void InventoryLoadsAfterJoiningListsConsumesAndMarksConsumed()
    {
        Client.Start(GameStatics.lobbyScene);
        // This test sets only the user id, and the GetMyItems request carries it as userid 5.
        Client.Run("set UserStatics.id 5", "reply GetMyItems {\"status\":true,\"itemId\":[5],\"purchaseId\":[50],\"itemName\":[\"Chips\"],\"itemConsumeStatus\":[false],\"itemAddMethod\":[\"my_account\"]}", "wait 2",
            "push NewItemInInventory {\"itemId\":7,\"purchaseId\":70,\"itemName\":\"Ticket\",\"itemAddMethod\":\"awarded\"}", "wait 0.5",
            "reply ConsumeItemFromInventory {\"status\":true}", "call MyItem#1.Consume", "push InventoryItemUpdate {\"purchaseId\":50}", "wait 1");
        var items = Get<MyItemsCollection>();
        Assert.Equal(5, Last("GetMyItems").GetInt("userid"));
        // The pushed item joins the loaded one, making two.
        Assert.Equal(2, items.GetItemsCount());
        Assert.Equal(50, Last("ConsumeItemFromInventory").GetInt("purchaseId"));
        // Consuming the first item sends its purchase id 50, and the InventoryItemUpdate push for
        // 50 marks it consumed.
        Assert.True(((MyItemData)items.list[0]).itemConsumeStatus);
        // With these two items, none counts as shareable.
        Assert.Equal(0, items.GetShareableItemsCount());
    }

    [Fact]
    public void NicknameTypedBecomesPreferredAndDeleteClearsIt()
    {
        Lobby("call NicknameItem#1.OnInputFieldEnter Ace", "call NicknameItem#2.OnInputFieldEnter King",
            "call NicknamesCollection.gameObject.SetActive false", "call NicknamesCollection.gameObject.SetActive true");
        var names = Get<NicknamesCollection>();
        Assert.Equal(14, names.GetItemsCount());
        // The last name entered becomes preferred.
        Assert.Equal("King", names.preferredNickname);
        Client.Run("call NicknamesCollection.DeleteNickname");
        // Deleting clears the preferred name, while the first entry keeps its nickname.
        Assert.Equal("", names.preferredNickname);
        Assert.Equal("Ace", ((NicknameItemData)names.list[0]).nickname);
    }

    [Fact]
    public void SettingsSlidersFollowTheToggledSettings()
    {
        Lobby("call Lobby_SettingsPanel.OnSettingsPanelOpened", "wait 1");
        bool on = AudioPlayer.effectsOn;
        Client.Run("call Lobby_SettingsPanel.OnSoundSettingToggle", "wait 1", "call PB_LobbySettings.koreaSw.Set true");
        Assert.Equal(!on, AudioPlayer.effectsOn);
        // The slider follows the flipped effects setting to 0 or 1, compared to two decimal
        // places.
        Assert.Equal(on ? 0 : 1, Get<Lobby_SettingsPanel>().soundSettingSlider.value, 2);
        // Setting the Korea switch makes Korean the preferred language name.
        Assert.Equal("Korean", Localization.instance.setup.availableLanguages.prefferedLanguageName);
    }

    /// <summary>
    /// Six requests whose requestStatus and online flags place them in the tabs. Status 1 goes to
    /// all, and to online when the friend is online. Statuses 0 and -1 go to pending, and 3 goes to
    /// blocked. The sixth entry has reqValidityStatus false and appears in none of the four tabs.
    /// </summary>
    const string Friends = "push GetFriends {\"requestId\":[1,2,3,4,5,6],\"reqValidityStatus\":[true,true,true,true,true,false],\"friendId\":[7,8,9,10,11,12],"
        + "\"friendName\":[\"bob\",\"carol\",\"dave\",\"erin\",\"frank\",\"gina\"],\"friendOnlineStatus\":[true,false,true,false,false,true],\"requestStatus\":[1,1,0,-1,3,1]}";

    [Theory]
    [InlineData("allFrListToggle", "bob carol")]
    [InlineData("onlineFrListToggle", "bob")]
    [InlineData("pendingFrListToggle", "dave erin")]
    [InlineData("blockedFrListToggle", "frank")]
    public void FriendsTabsShowTheirRelations(string tab, string names)
    {
        Lobby("call Lobby_Friends.friendsPanel.Activate", Friends, "wait 1", "click Lobby_Friends." + tab, "wait 0.1");
        Assert.Equal(names, string.Join(" ", Get<Lobby_Friends>().friendsList.items.Select(i => i.GetComponent<FriendItem>().username.Value)));
        // The pending badge counts 1 whichever tab is open.
        Assert.Equal(1, FriendsCollection.pendingFriends.Value);
    }

    [Fact]
    public void FriendsSearchAndRowActionsSendTheNewRelation()
    {
        Lobby("call Lobby_Friends.friendsPanel.Activate", Friends, "wait 1", "click Lobby_Friends.pendingFrListToggle", "wait 0.1",
            "reply UpdateFriendRequestStatus {\"status\":true}", "click FriendItem#1.AcceptButton", "wait 1", "click Lobby_Friends.allFrListToggle", "wait 0.1",
            "set Lobby_Friends.searchField car", "click FriendItem#2.BlockButton", "wait 1", "set Lobby_Friends.searchField zed",
            "click Lobby_Friends.onlineFrListToggle", "wait 0.1");
        // Each request is read as friend name followed by the new status code.
        var sent = GameServer.Requests.Where(r => r.Cmd == "UpdateFriendRequestStatus").Select(r => r.Params.GetUtfString("friendName") + r.Params.GetInt("reStatus"));
        // Accepting the status-0 request sends status 1, and blocking the second user, found by
        // searching "car", sends 3, the codes the all and blocked tabs use.
        Assert.Equal(new[] { "dave1", "carol3" }, sent);
        // A search that matches nobody shows the empty-list text.
        Assert.Equal("No friends to display", Get<Lobby_Friends>().listStatus.Value);
    }
}
