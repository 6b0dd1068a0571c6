/*
 * Re-runs the lobby filter whenever the cash or chip switch turns on. FilterItem returns false for
 * an item whose money type matches a switch that is on, and true otherwise.
 */
namespace QuavoRix
{
	public class GamesListCollectionFilterLobby : UICollectionViewFiterMethod {
		public UISwitch cashSwitch;
		public UISwitch chipSwitch;

		void OnEnable() {
			cashSwitch.SwitchedOn += FilterView;
			chipSwitch.SwitchedOn += FilterView;
		}

		void OnDisable() {
			cashSwitch.SwitchedOn -= FilterView;
			chipSwitch.SwitchedOn -= FilterView;
		}

		void FilterView() {
			Filter ();
		}

		public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view) {
			var item = (GamesListItemData)data;
			return !((cashSwitch.isOn && GameStatics.MoneyType.IsCashType (item.moneyType)) || (chipSwitch.isOn && GameStatics.MoneyType.IsChipType (item.moneyType)));
		}
	}
}
