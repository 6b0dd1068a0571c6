/// <summary>
/// Hides grid items whose view status differs from the status chosen in statusSelection. Filter
/// parses the selection once per run, then base.Filter calls FilterItem for each item. An Undefined
/// status shows every item, and returning true hides an item.
/// </summary>
public class TournamentFilterGridMobile : UICollectionViewFiterMethod { 

    public TournamentStatusSelection statusSelection;

    GameStatics.TournamentStatus selectedStatus;

    private void OnEnable() {
        statusSelection.SelectionChanged += Filter;
    }
    private void OnDisable() {
        statusSelection.SelectionChanged -= Filter;
    }

    public override void Filter() {
        selectedStatus = GameStatics.GetTournamentStatus(statusSelection.selectedOption.key);
        
        base.Filter();
    }

    public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view) {
        if(selectedStatus == GameStatics.TournamentStatus.Undefined) {
            return false;
        }

        return !(((TournamentItem)view).statusObjects.Value == selectedStatus);
    }
}
