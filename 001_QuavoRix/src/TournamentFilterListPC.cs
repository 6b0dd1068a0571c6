/*
 * Filters the PC tournament list by game and money type and, through a filter panel, by start-time
 * window, buy-in, prize pool and max players. Game and money selections refilter at once. Panel
 * values take effect only when applied, which validates them, stores them in the public range
 * fields and refilters, or when reset, which zeroes them. FilterItem hides an item at the first
 * criterion it fails, and a range counts only while its max is above its min.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TournamentFilterListPC : UICollectionViewFiterMethod
{

    public GameSelection gameSelection;
    public MoneyTypeSelection moneySelection;

    GameStatics.TournamentStatus selectedStatus;

    [Header("Filter Panel")]
    public Panel filterPanel;
    public Button applyFilterButton;
    public Button resetFilterButton;

    public Toggle minutesInToggle;
    public Toggle minutesAfterToggle;
    public InputField minutesField;
    public InputField minBuyInField;
    public InputField maxBuyInField;
    public InputField minPrizePoolField;
    public InputField maxPrizePoolField;
    public InputField minPlayersField;
    public InputField maxPlayersField;

    /// <summary>
    /// Start-time window in local time, fixed at the moment the filter is applied; equal values, as
    /// after a reset, turn the time filter off.
    /// </summary>
    public DateTime minStartTime;
    public DateTime maxStartTime;
    public double minBuyIn;
    public double maxBuyIn;
    public double minPrizePool;
    public double maxPrizePool;
    public int minPlayers;
    public int maxPlayers;

    private void OnEnable() {
        gameSelection.SelectionChanged += Filter;
        moneySelection.SelectionChanged += Filter;

        applyFilterButton.onClick.AddListener(OnSaveFilterClick);
        resetFilterButton.onClick.AddListener(OnResetFilterClick);
    }
    private void OnDisable() {
        gameSelection.SelectionChanged -= Filter;
        moneySelection.SelectionChanged -= Filter;

        applyFilterButton.onClick.RemoveListener(OnSaveFilterClick);
        resetFilterButton.onClick.RemoveListener(OnResetFilterClick);
    }

    public void OnSaveFilterClick() {
        // Empty fields count as 0, so filling only a min field, such as 10 with max empty, fails
        // the min > max check below.
        double newMinBuyIn = 0;
        double newMaxBuyIn = 0;
        if (!string.IsNullOrEmpty(minBuyInField.text)) {
            newMinBuyIn = Double.Parse(minBuyInField.text);
        }
        if (!string.IsNullOrEmpty(maxBuyInField.text)) {
            newMaxBuyIn = Double.Parse(maxBuyInField.text);
        }
        // Each failed check returns before any stored value changes, so the previous filter stays
        // in force.
        if (newMinBuyIn > newMaxBuyIn) {
            Toast.Show(Localization.GetString("max_buyin_less_min_buyin", "Max buy-in should less than min buy-in"));
            return;
        }
        double newMinPrizePool = 0;
        double newMaxPrizePool = 0;
        if (!string.IsNullOrEmpty(minPrizePoolField.text)) {
            newMinPrizePool = Double.Parse(minPrizePoolField.text);
        }
        if (!string.IsNullOrEmpty(maxPrizePoolField.text)) {
            newMaxPrizePool = Double.Parse(maxPrizePoolField.text);
        }
        if (newMinPrizePool > newMaxPrizePool) {
            Toast.Show(Localization.GetString("max_prize_less_min_prize", "Max prize should less than min prize"));
            return;
        }

        int newMinPlayers = 0;
        int newMaxPlayers = 0;
        if (!string.IsNullOrEmpty(minPlayersField.text)) {
            newMinPlayers = Int32.Parse(minPlayersField.text);
        }
        if (!string.IsNullOrEmpty(maxPlayersField.text)) {
            newMaxPlayers = Int32.Parse(maxPlayersField.text);
        }
        if (newMinPlayers > newMaxPlayers) {
            Toast.Show(Localization.GetString("max_players_less_min_players", "Max players should less than min players"));
            return;
        }

        // With the "in" toggle on, the window runs from now to now + minutes; otherwise it runs
        // from now + minutes to 100 years ahead. An empty minutes field keeps the previous window.
        if (!string.IsNullOrEmpty(minutesField.text)) {
            int minutes = Int32.Parse(minutesField.text);
            if (minutesInToggle.isOn) {
                minStartTime = DateTime.Now;
                maxStartTime = DateTime.Now.AddMinutes(minutes);
            } else {
                minStartTime = DateTime.Now.AddMinutes(minutes);
                maxStartTime = DateTime.Now.AddYears(100);
            }
        }

        minBuyIn = newMinBuyIn;
        maxBuyIn = newMaxBuyIn;
        minPrizePool = newMinPrizePool;
        maxPrizePool = newMaxPrizePool;
        minPlayers = newMinPlayers;
        maxPlayers = newMaxPlayers;

        Filter();
        filterPanel.Deactivate();
    }

    public void OnResetFilterClick() {
        minutesInToggle.isOn = true;
        // Both ends set to the default DateTime give a difference of 0, which FilterItem treats as
        // no time filter; the zeroed ranges are turned off the same way.
        minStartTime = maxStartTime = new DateTime();
        minBuyIn = maxBuyIn = 0;
        minPrizePool = maxPrizePool = 0;
        minPlayers = maxPlayers = 0;

        Filter();
        filterPanel.Deactivate();
    }

    public override void Filter() {

        base.Filter();
    }

    public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view) {
        TournamentItem tournamentItemView = ((TournamentItem)view);
        TournamentItemData tournamentItemData = ((TournamentItemData)data);
        if (gameSelection.selectedIndex > 0 && !GameStatics.CompareGameTypes(gameSelection.selectedOption.key, tournamentItemView.gameTypeKey)) {
            return true;
        }
        if (moneySelection.selectedIndex > 0 && !GameStatics.CompareMoneyTypes(moneySelection.selectedOption.key, tournamentItemView.moneyTypeKey)) {
            return true;
        }
        // With a 30-minute "in" window, a tournament whose parsed start is 45 minutes after apply
        // lies 15 minutes past maxStartTime and is hidden.
        if (maxStartTime.Subtract(minStartTime).TotalMinutes > 0) {
            DateTime startTime = tournamentItemData.startTime.ParseGMTToLocal();
            if (startTime.Subtract(minStartTime).TotalMinutes < 0) {
                return true;
            }
            if (startTime.Subtract(maxStartTime).TotalMinutes > 0) {
                return true;
            }
            Debug.LogFormat("pass".WithColorTag(Color.green));
        }
        // The bounds are inclusive: a buy-in equal to min or max is kept.
        if (maxBuyIn - minBuyIn > 0) {
            if (tournamentItemData.buyIn - minBuyIn < 0) {
                return true;
            }
            if (tournamentItemData.buyIn - maxBuyIn > 0) {
                return true;
            }
            Debug.LogFormat("pass".WithColorTag(Color.green));
        }
        if (maxPrizePool - minPrizePool > 0) { 
            if (tournamentItemData.prizePool - minPrizePool < 0) {
                return true;
            }
            if (tournamentItemData.prizePool - maxPrizePool > 0) {
                return true;
            }
            Debug.LogFormat("pass".WithColorTag(Color.green));
        }
        // The players range is checked against the tournament's maximum player count, not its
        // enrolled count.
        if (maxPlayers - minPlayers > 0) {
            if (tournamentItemData.maxPlayersCount - minPlayers < 0) {
                return true;
            }
            if (tournamentItemData.maxPlayersCount - maxPlayers > 0) {
                return true;
            }
            Debug.LogFormat("pass".WithColorTag(Color.green));
        }
        return false;
    }
}
