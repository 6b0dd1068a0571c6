// The tournament screens (list with filters, page with players, showcase, my tournaments, notifier) in the lobby and
// in the tournaments window, wired as their scene files would be.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static partial class Scenes
{
    const string tournaments = "TournamentCollection TournamentStatusSelection GameSelection MoneyTypeSelection"
        + " UICollectionViewBase+TournamentFilterListPC+TournamentFilterListMobile+TournamentFilterGridMobile"
        + " TournamentPlayersCollection UICollectionViewBase+TouramentPlayersViewFilter+TournamentPlayersSorting"
        + " TournamentPage TopTournamentItems MyTournaments TournamentNotifier TournamentLobby";

    // Each list view shows its own collection with its item template; the selections offer "all" first. The lobby's
    // components talk through SFS (no ServerConnection, no rooms manager); the window's through its ServerConnection.
    static void Tournaments(bool window)
    {
        var list = One<TournamentFilterListPC>().GetComponent<UICollectionViewBase>();
        View(list, One<TournamentCollection>(), typeof(TournamentItem));
        var players = One<TournamentPlayersSorting>().GetComponent<UICollectionViewBase>();
        View(players, One<TournamentPlayersCollection>(), Type.GetType("TournamentPlayerItem, QuavoRix") ?? typeof(UICollectionItemViewBase));
        One<TournamentStatusSelection>().addAllOption = One<GameSelection>().addAllOption = One<MoneyTypeSelection>().addAllOption = true;
        if (!window)
            foreach (var c in scene.Concat(players.itemTemplate.GetComponentsInChildren<Component>(true)).Where(c => c.GetType().Name.Contains("Tourn")))
                foreach (var f in Fields(c.GetType()).Where(f => typeof(ServerConnection).IsAssignableFrom(f.FieldType) || typeof(ServerRoomManager).IsAssignableFrom(f.FieldType)))
                    f.SetValue(c, null);
    }

    static T One<T>() where T : Component => scene.OfType<T>().First();

    static void View(UICollectionViewBase view, UICollectionBase collection, Type item)
    {
        view.collection = collection;
        view.itemTemplate = (UICollectionItemViewBase)Template(view.transform, item);
    }

    static Component Template(Transform parent, Type item)
    {
        var go = Child(parent, item.Name);
        var c = go.AddComponent(item);
        Fill(c, scene, go.transform, 1, new HashSet<object>(ReferenceEqualityComparer.Instance));
        return c;
    }
}
