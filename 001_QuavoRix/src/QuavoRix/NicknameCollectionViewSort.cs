using UnityEngine;
using System.Collections.Generic;

namespace QuavoRix
{
    /// <summary>
    /// Same ordering and group-header rule as the bet-result sort, applied to BetListItem entries.
    /// </summary>
    public class NicknameCollectionViewSort : UICollectionViewSortMethod
    {

        public NicknameCollectionViewSort()
        {

        }

        public override void Sort(UICollectionViewBase view)
        {
            List<BetListItem> nolist = new List<BetListItem>();
            Dictionary<string, List<BetListItem>> clist = new Dictionary<string, List<BetListItem>>();
            for (int i = 0; i < view.items.Count; i++)
            {
                BetListItem item = (BetListItem)view.items[i].view;
                if (string.IsNullOrEmpty(item.nickname.Value))
                    nolist.Add(item);
                else
                {
                    if (!clist.ContainsKey(item.nickname.Value))
                        clist.Add(item.nickname.Value, new List<BetListItem>());
                    clist[item.nickname.Value].Add(item);
                }
            }

            // Empty start value, so an entry without a nickname never shows its header, and the
            // first named entry always does.
            string lnn = string.Empty;
            
            for (int i = 0; i < nolist.Count; i++)
            {
                ProcessItem(nolist[i], ref lnn);
            }
            
            foreach (var c in clist)
                for (int i = 0; i < c.Value.Count; i++)
                {
                    try
                    {
                        ProcessItem(c.Value[i], ref lnn);
                    }
                    catch { }
                    // Updated even when ProcessItem throws, so a failing entry still ends a header
                    // run.
                    lnn = c.Value[i].nickname.Value;
                }

        }

        void ProcessItem(BetListItem i, ref string _lnn)
        {
            i.transform.GetChild(0).gameObject.SetActive(
                !string.IsNullOrEmpty(i.nickname.Value) && !i.nickname.Value.Equals(_lnn)
                );
            i.transform.SetAsLastSibling();

        }

    }
}
