/*
 * Reorders a collection view's BetResultItemView children so items with no nickname come first,
 * followed by items grouped by nickname. The first child of an item is shown only where a nickname
 * group starts. Sort buckets the items in one pass, and ProcessItem moves each one to the end of
 * the sibling order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QuavoRix
{
    public class BetResultNicknameCollectionViewSort : UICollectionViewSortMethod
    {

        public BetResultNicknameCollectionViewSort()
        {

        }

        public override void Sort(UICollectionViewBase view)
        {
            List<BetResultItemView> itemsWithoutNickname = new List<BetResultItemView>();
            Dictionary<string, List<BetResultItemView>> nicknameGroups = new Dictionary<string, List<BetResultItemView>>();
            for (int i = 0; i < view.items.Count; i++)
            {
                // Every item's view must be a BetResultItemView, or this cast throws before any
                // item is moved.
                BetResultItemView item = (BetResultItemView)view.items[i].view;
                if (string.IsNullOrEmpty(item.nickname.Value))
                    itemsWithoutNickname.Add(item);
                else
                {
                    if (!nicknameGroups.ContainsKey(item.nickname.Value))
                        nicknameGroups.Add(item.nickname.Value, new List<BetResultItemView>());
                    // Within a group, items keep their order from view.items; the groups follow
                    // the dictionary's enumeration order.
                    nicknameGroups[item.nickname.Value].Add(item);
                }
            }

            string lastNickname = string.Empty;

            // These run first, so they end up ahead of all groups; their header child always stays
            // hidden.
            for (int i = 0; i < itemsWithoutNickname.Count; i++)
            {
                ProcessItem(itemsWithoutNickname[i], ref lastNickname);
            }

            foreach (var c in nicknameGroups)
                for (int i = 0; i < c.Value.Count; i++)
                {
                    try
                    {
                        ProcessItem(c.Value[i], ref lastNickname);
                    }
                    catch { }
                    // Set after each entry so only the first of a group differs from lastNickname; with
                    // nicknames A,A,B the headers read on, off, on.
                    lastNickname = c.Value[i].nickname.Value;
                }

        }

        void ProcessItem(BetResultItemView item, ref string lastNickname)
        {
            // Child 0 acts as the group header and is shown only for a non-empty nickname that
            // differs from the previous item's.
            item.transform.GetChild(0).gameObject.SetActive(
                !string.IsNullOrEmpty(item.nickname.Value) && !item.nickname.Value.Equals(lastNickname)
                );
            // Moving each processed item to the end builds the final order in processing order.
            item.transform.SetAsLastSibling();

        }

    }
}
