/*
 * Reorders row views by player rank: each index from SortedIndexes is moved to the top in turn, so
 * the last index in that list ends up first on screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class TournamentPlayersSorting : UICollectionViewSortMethod
{
    public override void Sort(UICollectionViewBase view)
    {
        int[] sortOrder     = new int[view.items.Count];

        for (int i = 0; i < sortOrder.Length; i++)
        {
            sortOrder[i]    = ((TournamentPlayerData)(view.items[i].data)).rank;
        }

        List<int> sortedIndexes = sortOrder.SortedIndexes();

        for (int i = 0; i < sortedIndexes.Count; i++)
        {
            view.items[sortedIndexes[i]].view.transform.SetAsFirstSibling();
        }
    }
}
