/// <summary>
/// Hides list items that fail any active criterion among game, money type and status, and reruns
/// whenever one of the three selections changes. Selection index 0 leaves game or money type
/// unfiltered, and an Undefined status leaves status unfiltered, so with all three at those values
/// every item shows. Filter parses the status once before base.Filter asks FilterItem about each
/// item; returning true hides it.
/// </summary>
public class TournamentFilterListMobile : UICollectionViewFiterMethod
{

    public GameSelection gameSelection;
    public MoneyTypeSelection moneySelection;
    public TournamentStatusSelection statusSelection;

    GameStatics.TournamentStatus selectedStatus;

    private void OnEnable() {
        gameSelection.SelectionChanged += Filter;
        moneySelection.SelectionChanged += Filter;
        statusSelection.SelectionChanged += Filter;
    }
    private void OnDisable() {
        gameSelection.SelectionChanged -= Filter;
        moneySelection.SelectionChanged -= Filter;
        statusSelection.SelectionChanged -= Filter;
    }

    public override void Filter() {
        selectedStatus = GameStatics.GetTournamentStatus(statusSelection.selectedOption.key);

        base.Filter();
    }

    public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view) {
        TournamentItem tournamentItemView = ((TournamentItem)view);
        if (gameSelection.selectedIndex > 0 && !GameStatics.CompareGameTypes(gameSelection.selectedOption.key, tournamentItemView.gameTypeKey)) {
            return true;
        }
        if (moneySelection.selectedIndex > 0 && !GameStatics.CompareMoneyTypes(moneySelection.selectedOption.key, tournamentItemView.moneyTypeKey)) {
            return true;
        }
        if (selectedStatus != GameStatics.TournamentStatus.Undefined && tournamentItemView.statusObjects.Value != selectedStatus) {
            return true;
        }
        return false;
    }
}
