/*
 * Picks tournaments from the shared collection for a small highlight card and cycles through them.
 * UpdateItems runs on any collection, game, money-type or cashier change. It sorts item positions
 * by buy-in, prize pool or max players, depending on filterMode, drops entries that do not match
 * the current selections, and restarts ShowItems. ShowItems shows the first remaining entry and,
 * when there are several, rotates through at most maxItems of them every five seconds. Each step
 * feeds lastItem and currentItem to the change animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TopTournamentItems : MonoBehaviour {

    public enum TournamentFilterMode
    {
        InBalance,
        BiggestPrize,
        MostPlayers,
    }
    public MoneyTypeSelection selectedMoneyType;
    public GameSelection selectedGame;

    public TournamentFilterMode filterMode;
    public int maxItems = 3;
    public int currentItemOrder;
    /// <summary>
    /// Positions in collection, sorted by the mode's key and then filtered; ShowItems reads only
    /// this list.
    /// </summary>
    public List<int> indexes = new List<int>();

    public TournamentItem lastItem;
    public TournamentItem currentItem;
    public AnimationBase itemChangeAnim;

    public GameObject noItemsIndicator;

    public TournamentCollection collection;
    public TournamentPage tournamentPage;

    private void OnEnable() {
        collection.Updated += UpdateItems;
        collection.ItemAdded += Collection_ItemAdded;
        collection.ItemRemoved += Collection_ItemRemoved;
        selectedGame.SelectionChanged += UpdateItems;
        selectedMoneyType.SelectionChanged += UpdateItems;
        Cashier.CashierUpdateFinished += UpdateItems;
    }


    private void OnDisable() {
        collection.Updated -= UpdateItems;
        collection.ItemAdded -= Collection_ItemAdded;
        collection.ItemRemoved -= Collection_ItemRemoved;
        selectedGame.SelectionChanged -= UpdateItems;
        selectedMoneyType.SelectionChanged -= UpdateItems;
        Cashier.CashierUpdateFinished -= UpdateItems;
    }

    private void Collection_ItemRemoved(int arg1, UICollectionItemDataBase arg2) {
        UpdateItems();
    }

    private void Collection_ItemAdded(int arg1, UICollectionItemDataBase arg2) {
        UpdateItems();
    }

    private void UpdateItems() {
        // One sort key per collection item; every item must be a TournamentItemData for the casts
        // below.
        double[] tournamentSortingItems = new double[collection.GetItemsCount()];

        switch (filterMode) {
            case TournamentFilterMode.InBalance:
                for (int i = 0; i < tournamentSortingItems.Length; i++) {
                    tournamentSortingItems[i] = ((TournamentItemData)collection.GetItem(i)).buyIn;
                }
                break;
            case TournamentFilterMode.BiggestPrize:
                for (int i = 0; i < tournamentSortingItems.Length; i++) {
                    tournamentSortingItems[i] = ((TournamentItemData)collection.GetItem(i)).prizePool;
                }
                break;
            case TournamentFilterMode.MostPlayers:
                for (int i = 0; i < tournamentSortingItems.Length; i++) {
                    tournamentSortingItems[i] = ((TournamentItemData)collection.GetItem(i)).maxPlayersCount;
                }
                break;
            default:
                break;
        }
        indexes = CollectionExt.SortedIndexes(tournamentSortingItems);

        // Walking backwards lets RemoveAt drop entries without shifting the ones not yet checked.
        for (int i = indexes.Count - 1; i >= 0; i--) {
            TournamentItemData itemData = (TournamentItemData)collection.GetItem(indexes[i]);

            GameStatics.TournamentStatus ts = GameStatics.GetTournamentStatus(itemData.status);
            if(ts == GameStatics.TournamentStatus.Cancelled || ts == GameStatics.TournamentStatus.Undefined) {
                indexes.RemoveAt(i);
                continue;
            }

            else if(ts != GameStatics.TournamentStatus.Recent && ts != GameStatics.TournamentStatus.Registering) {
                indexes.RemoveAt(i);
                continue;
            }

            else if(!GameStatics.CompareMoneyTypes(selectedMoneyType.selectedOption.key, itemData.moneyType)) {
                indexes.RemoveAt(i);
                continue;
            }

            else if (selectedGame.selectedOption.id != 0 && !GameStatics.CompareGameTypes(itemData.gameType, selectedGame.selectedOption.key)) {
                indexes.RemoveAt(i);
                continue;
            }

            else if (filterMode == TournamentFilterMode.InBalance) {
                if(GameStatics.MoneyType.IsCashType(selectedMoneyType.selectedOption.key)) {
                    if(Cashier.availableCashBalance < itemData.buyIn) {
                        indexes.RemoveAt(i);
                        continue;
                    }
                } else {
                    if(Cashier.chipBalance < itemData.buyIn) {
                        indexes.RemoveAt(i);
                        continue;
                    }
                }
            }
        }

        // Restarting ShowItems stops any rotation still running over the previous list.
        StopCoroutine("ShowItems");
        StartCoroutine("ShowItems");
    }

    private IEnumerator ShowItems() {

        itemChangeAnim.StopAnim();

        noItemsIndicator.SetActive(indexes.Count == 0);
        lastItem.gameObject.SetActive(indexes.Count != 0);
        currentItem.gameObject.SetActive(indexes.Count != 0);

        if (indexes.Count == 0)
            yield break;
        
        currentItemOrder = 0;
        lastItem.data = collection.GetItem(indexes[currentItemOrder]);
        // Both slots show the first entry before any rotation starts.
        currentItem.data = collection.GetItem(indexes[currentItemOrder]);
        itemChangeAnim.ResetAnim();
        
        if (indexes.Count == 1) {
            yield break;
        }
        // The delay grows with the enum value: 3 s for InBalance, 4 s for BiggestPrize and 5 s for
        // MostPlayers, so instances in different modes start rotating at different times.
        yield return new WaitForSeconds(3 + (float)filterMode);

        // Rotation covers only the first maxItems entries of indexes, or fewer when the list is
        // shorter.
        int maxI = maxItems;
        if (maxI > indexes.Count)
            maxI = indexes.Count;

        while(true) {
            currentItemOrder++;
            if (currentItemOrder >= maxI)
                currentItemOrder = 0;

            // lastItem gets the entry before currentItem, wrapping around: with maxI 3 and
            // currentItemOrder 0 it reads indexes[(3 + 0 - 1) % 3] = indexes[2].
            lastItem.data = collection.GetItem(indexes[(maxI + currentItemOrder - 1) % maxI]);
            currentItem.data = collection.GetItem(indexes[currentItemOrder]);
            itemChangeAnim.StartAnim();
            yield return new WaitForSeconds(5);
        }
    }

    public void OnClick() {
        // A tap acts on whichever entry is current at that moment.
        currentItem.OnTap();
    }
}
