/*
 * Finds an existing row for the same bet. Items match when the ball and both bet types are equal,
 * whatever the user or amounts. The first match wins, and no match gives null or -1.
 */
using UnityEngine;

namespace QuavoRix
{
    public class BetsCollection : UICollectionBase
    {
        public BetListItemData FindSimilarItem(BetListItemData refItem)
        {
            for(int i=0; i<GetItemsCount(); i++)
            {
                // Every item is read as a BetListItemData.
                BetListItemData obj = GetItem<BetListItemData>(i);
                if(obj.betBall == refItem.betBall && obj.betType1 == refItem.betType1 && obj.betType2 == refItem.betType2)
                {
                    return GetItem<BetListItemData>(i);
                }
            }
            return null;
        }

        public int FindSimilarItemIndex(BetListItemData refItem)
        {
            for (int i = 0; i < GetItemsCount(); i++)
            {
                BetListItemData obj = GetItem<BetListItemData>(i);
                if (obj.betBall == refItem.betBall && obj.betType1 == refItem.betType1 && obj.betType2 == refItem.betType2)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
