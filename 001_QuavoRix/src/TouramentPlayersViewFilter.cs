/*
 * Hides players whose username does not contain the search text and reruns the filter on every
 * edit. FilterItem returns true to hide, and an empty search shows everyone. The Contains match is
 * case-sensitive.
 */
using UnityEngine;
using UnityEngine.UI;

public class TouramentPlayersViewFilter : UICollectionViewFiterMethod{

    public InputField searchField;

    private void OnEnable() {
        searchField.onValueChanged.AddListener(OnSearchTextChanged);
    }

    private void OnDisable() {
        searchField.onValueChanged.RemoveListener(OnSearchTextChanged);
    }

    private void OnSearchTextChanged(string s) {
        Filter();
    }

    public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view) {
        
        if(string.IsNullOrEmpty(searchField.text)) {
            return false; //show all items
        }

        return !(((TournamentPlayerData)data).username.Contains(searchField.text));
    }
}
