#if !OnDemiurge
using Demiurgic.UnityEngine;
#endif
using UnityEngine;
using UnityEngine.UI;

public class NicknameItem : UICollectionItemViewBase
{
    public uString nickname;
    public uBool isPreferred;

    public UIInputField inputField;

    private void OnEnable()
    {
        base.OnEnable();
        inputField.SubmitEvent.AddListener(OnInputFieldEnter);
    }

    private void OnDisable()
    {
        inputField.SubmitEvent.RemoveListener(OnInputFieldEnter);
    }

    public void OnInputFieldEnter(string n)
    {
        ((NicknamesCollection)dataCollection).AddNickname(data.index, n);
    }

    protected override void PopulateData()
    {
        NicknameItemData d = (NicknameItemData)data;
        nickname.Value = d.nickname;

        isPreferred.Value = d.isPreferred;

        if (!Validation.IsNullOrEmpty(d.nickname))
        {
            inputField.gameObject.SetActive(false);
        }
        else
        {
            inputField.gameObject.SetActive(true);
            inputField.text = nickname.Value = string.Empty;
        }
    }

    public void SetPreferred()
    {
        dataCollection.IterateAllItems<NicknameItemData>(d =>
        {
            if (d.nickname.Equals(nickname.Value))
            {
                d.isPreferred = true;
                dataCollection.UpdateItem(d.index, d);
            }
            else if (d.isPreferred)
            {
                d.isPreferred = false;
                dataCollection.UpdateItem(d.index, d);
            }
        });
    }

    public override void Delete()
    {
        bool makeThisPreferred = true;
        dataCollection.IterateAllItems<NicknameItemData>(d =>
        {
            if (!d.nickname.Equals(nickname.Value))
            {
                d.isPreferred = makeThisPreferred;
                makeThisPreferred = false;

                dataCollection.UpdateItem(d.index, d);
            }
        });

        base.Delete();
    }
}

public class NicknameItemData : UICollectionItemDataBase
{
    public string nickname;
    public bool isPreferred;

    public override string GetDumpString()
    {
        return string.Format("{0} {1}", index, nickname);
    }
}
