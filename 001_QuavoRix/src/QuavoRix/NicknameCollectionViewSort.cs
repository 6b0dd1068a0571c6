/*
 * Reorders a collection view's BetListItem children so items with no nickname come first, then
 * items grouped by nickname. Each item's first child is turned on only for the first item of a
 * nickname group. Each processed item is moved to the end of its parent, so the sibling order
 * follows the processing order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QuavoRix
{
    public class NicknameCollectionViewSort : UICollectionViewSortMethod
    {

        public NicknameCollectionViewSort()
        {

        }

        public override void Sort(UICollectionViewBase view)
        {
            List<BetListItem> itemsWithoutNickname = new List<BetListItem>();
            Dictionary<string, List<BetListItem>> nicknameGroups = new Dictionary<string, List<BetListItem>>();
            for (int i = 0; i < view.items.Count; i++)
            {
                // Each view in view.items must be a BetListItem, or the cast throws.
                BetListItem item = (BetListItem)view.items[i].view;
                if (string.IsNullOrEmpty(item.nickname.Value))
                    itemsWithoutNickname.Add(item);
                else
                {
                    if (!nicknameGroups.ContainsKey(item.nickname.Value))
                        nicknameGroups.Add(item.nickname.Value, new List<BetListItem>());
                    // A group keeps the items' original relative order.
                    nicknameGroups[item.nickname.Value].Add(item);
                }
            }

            string lastNickname = string.Empty;
            
            // With lastNickname still empty and every nickname here empty, each of these items
            // gets its header hidden.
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
                    // This runs even when ProcessItem throws, so the next entry still compares
                    // against this item's nickname.
                    lastNickname = c.Value[i].nickname.Value;
                }

        }

        void ProcessItem(BetListItem item, ref string lastNickname)
        {
            // The header stays hidden when the nickname is empty or repeats the one before it.
            item.transform.GetChild(0).gameObject.SetActive(
                !string.IsNullOrEmpty(item.nickname.Value) && !item.nickname.Value.Equals(lastNickname)
                );
            item.transform.SetAsLastSibling();

        }

    }
}
