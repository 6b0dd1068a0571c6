using UnityEngine;
using System.Collections.Generic;

namespace QuavoRix
{
    /// <summary>
    /// Reorders sibling transforms so entries without a nickname come first, then each nickname's
    /// entries together; child 0 of each entry is shown only on its group's first entry.
    /// </summary>
    public class BetResultNicknameCollectionViewSort : UICollectionViewSortMethod
    {

        public BetResultNicknameCollectionViewSort()
        {

        }

        public override void Sort(UICollectionViewBase view)
        {
            List<BetResultItemView> nolist = new List<BetResultItemView>();
            Dictionary<string, List<BetResultItemView>> clist = new Dictionary<string, List<BetResultItemView>>();
            for (int i = 0; i < view.items.Count; i++)
            {
                BetResultItemView item = (BetResultItemView)view.items[i].view;
                if (string.IsNullOrEmpty(item.nickname.Value))
                    nolist.Add(item);
                else
                {
                    if (!clist.ContainsKey(item.nickname.Value))
                        clist.Add(item.nickname.Value, new List<BetResultItemView>());
                    clist[item.nickname.Value].Add(item);
                }
            }

            string lnn = string.Empty;

            for (int i = 0; i < nolist.Count; i++)
            {
                ProcessItem(nolist[i], ref lnn);
            }

            // Groups come out in Dictionary enumeration order, which is not guaranteed to match
            // first appearance; within a group, entries keep their view.items order.
            foreach (var c in clist)
                for (int i = 0; i < c.Value.Count; i++)
                {
                    try
                    {
                        ProcessItem(c.Value[i], ref lnn);
                    }
                    catch { }
                    // Set after each entry so only the first of a group differs from lnn; with
                    // nicknames A,A,B the headers read on, off, on.
                    lnn = c.Value[i].nickname.Value;
                }

        }

        void ProcessItem(BetResultItemView i, ref string _lnn)
        {
            // Throws if the entry has no children, which skips SetAsLastSibling and leaves that
            // entry in place.
            i.transform.GetChild(0).gameObject.SetActive(
                !string.IsNullOrEmpty(i.nickname.Value) && !i.nickname.Value.Equals(_lnn)
                );
            // Moving each processed entry to the end rebuilds the order, so entries must be
            // processed in display order.
            i.transform.SetAsLastSibling();

        }

    }
}
