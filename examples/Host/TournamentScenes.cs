// The tournament screens (list with filters, page with players, showcase, my tournaments, notifier) in the lobby and
// in the tournaments window, wired as their scene files would be.
using System.Linq;
using UnityEngine;

static partial class Scenes
{
    const string tournaments = "TournamentCollection TournamentStatusSelection GameSelection MoneyTypeSelection TournamentPlayersCollection"
        + " TournamentPage TopTournamentItems MyTournaments TournamentNotifier TournamentLobby";

    // The list's view holds the three filters, the players' view its search and rank sort; the page's lists their row
    // templates and the top ranker its panel; the selections offer "all" first (the showcase has its own money selection, and a tween). The lobby's tournament components talk through SFS (no ServerConnection, no rooms manager); the window's
    // through its ServerConnection and GlobalPokerRoomsManager.
    static void Tournaments(bool window)
    {
        var list = One<TournamentCollection>();
        var listView = View(list, Child(list.transform, "TournamentList"), "TournamentItem", "TournamentFilterListPC", "TournamentFilterListMobile", "TournamentFilterGridMobile");
        var players = One<TournamentPlayersCollection>();
        var playersView = View(players, Child(players.transform, "Players"), "TournamentPlayerItem", "TouramentPlayersViewFilter", "TournamentPlayersSorting");
        var page = One<TournamentPage>();
        None("TournamentPage.tournamentsCollectionView");
        page.tournamentsCollectionView = listView;
        page.topRankerNameText.transform.SetParent(Child(page.transform, "topRanker").transform, false);
        Add(page.blindsList.template.gameObject, "TournamentBlindItem");
        Add(page.prizePoolList.template.gameObject, "TournamentPrizePoolItem");
        Add(page.prizePoolPlayersList.template.gameObject, "TournamentPlayerItem");
        var top = One<TopTournamentItems>();
        top.itemChangeAnim = top.gameObject.AddComponent<CurveTween>();
        top.selectedMoneyType = Child(top.transform, "MoneyType").AddComponent<MoneyTypeSelection>();
        One<TournamentStatusSelection>().addAllOption = One<GameSelection>().addAllOption = One<MoneyTypeSelection>().addAllOption = true;
        if (!window)
            foreach (var c in building.Concat(playersView.itemTemplate.GetComponents<Component>()).Concat(page.prizePoolPlayersList.template.GetComponents<Component>()).Where(c => c.GetType().Name.Contains("Tourn")))
                foreach (var f in Fields(c.GetType()).Where(f => f.FieldType == typeof(ServerConnection) || typeof(ServerRoomManager).IsAssignableFrom(f.FieldType)))
                    f.SetValue(c, null);
    }

    // The tournament table: the rank arrow (up and down sprites) on its own object, the winner screen and popup hidden.
    static void TournamentTableWindow()
    {
        var t = One<TournamentTable>();
        t.rankArrowSprites = new[] { "down", "up" }.Select(n => { var s = Sprite.Create(null, default, default); s.name = n; return s; }).ToArray();
        t.rankArrowImage.transform.SetParent(Node(t.transform, "rankArrow"), false);
        t.winnerScreen.SetActive(false);
        t.timerPopup.gameObject.SetActive(false);
    }
}
