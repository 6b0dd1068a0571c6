/*
 * Filters the bet list by user name. The filter re-runs on each text change, on end of editing, or
 * on both, as the two flags choose when the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix
{
    public class BetsCollectionUserFilter : UICollectionViewFiterMethod
    {
        public UIInputField searchField;
        public bool filterOnValueChange;
        public bool filterOnEndEdit;

        private void OnEnable()
        {
            if (filterOnValueChange) searchField.OnValueChanged += FilterUser;
            if (filterOnEndEdit) searchField.OnEndEdit += FilterUser;
        }

        private void OnDisable()
        {
            if (filterOnValueChange) searchField.OnValueChanged -= FilterUser;
            if (filterOnEndEdit) searchField.OnEndEdit -= FilterUser;
        }

        public void FilterUser(string s)
        {
            Filter();
        }

        public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view)
        {
            if (string.IsNullOrEmpty(searchField.text)) return false;
            // An empty search returns false for every row. Otherwise, rows whose username lacks
            // the text, compared case-sensitively, return true.
            return !((BetListItemData)data).username.Contains(searchField.text);
        }
    }
}
