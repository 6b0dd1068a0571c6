/*
 * Reorders a collection view's item transforms so the bet combos listed in customOrder come first,
 * in the order of that list.
 */
using System;
using UnityEngine;

namespace QuavoRix
{
    public class BetsCollectionViewSort : UICollectionViewSortMethod
    {
        private UICollectionViewBase targetView;

        [Serializable]
        public class BetCombo
        {
            public BetType bt1;
            public BetType bt2;
        }

        public BetCombo[] customOrder = new BetCombo[0];

        public override void Sort(UICollectionViewBase view)
        {
            targetView = view;
            // Walking customOrder backwards and moving each match to the first sibling leaves the
            // earliest combo on top. With [A, B], B items move up first and A items then move
            // above them, while unmatched items keep their order below. Every item's data must be
            // a BetListItemData, or the cast throws.
            for (int i = customOrder.Length-1; i >=0 ; i--)
            {
                for (int j = 0; j < targetView.items.Count; j++)
                {
                    var item = (BetListItemData)targetView.items[j].data;
                    if (item.betType1 == customOrder[i].bt1 && item.betType2 == customOrder[i].bt2)
                    {
                        targetView.items[j].view.transform.SetAsFirstSibling();
                    }
                }
            }
        }
    }
}
