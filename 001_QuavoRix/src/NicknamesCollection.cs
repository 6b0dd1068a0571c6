#if !OnDemiurge
using Demiurgic.UnityEngine;
#endif
using UnityEngine;

public class NicknamesCollection : UICollectionBase
{
    public int maxNames = 14;
    public UIInputField newNameField;

    private void OnEnable()
    {
        for (int i = GetItemsCount(); i < maxNames; i++)
        {
            AddItem(new NicknameItemData() { nickname = string.Empty, isPreferred = false });
        }
    }

    private void OnDisable()
    {
    }

    #region sync
    public string preferredNickname
    {
        get
        {
            var d = (NicknameItemData)list.Find(x => ((NicknameItemData)x).isPreferred);
            if (d != null)
            {
                return d.nickname;
            }
            return string.Empty;
        }
    }
    #endregion

    public void AddNickname(int index, string n)
    {
        if (string.IsNullOrEmpty(n)) return;

        bool hasAlready = false;

        this.IterateAllItems<NicknameItemData>(d =>
                {
                    if (d.nickname.Equals(n))
                    {
                        d.isPreferred = true;

                        this.UpdateItem<NicknameItemData>(index, f =>
                        {
                            f.nickname = string.Empty;
                            f.isPreferred = false;
                        });
                        UpdateItem(d.index, d);

                        hasAlready = true;
                    }
                    else if (d.isPreferred)
                    {
                        d.isPreferred = false;
                        UpdateItem(d.index, d);
                    }
                });

        if (!hasAlready)
        {
            this.UpdateItem<NicknameItemData>(index, d =>
            {
                d.nickname = n;
                d.isPreferred = true;
            });
        }

        while (GetItemsCount() > maxNames)
        {
            RemoveItem(0);
        }

        newNameField.text = string.Empty;
    }

    public void ResetNicknames()
    {
        this.IterateAllItems<NicknameItemData>(d =>
        {
            d.isPreferred = false;
            UpdateItem(d.index, d);
        });
    }

    public void DeleteNickname()
    {
        this.IterateAllItems<NicknameItemData>(d =>
        {
            if (d.isPreferred)
            {
                this.UpdateItem<NicknameItemData>(d.index, g =>
                {
                    g.nickname = string.Empty;
                    g.isPreferred = false;
                });
            }
        });
    }
}
