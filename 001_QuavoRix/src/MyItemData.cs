/*
 * Holds the data of one owned inventory item, which MyItemsCollection builds from server responses
 * and MyItem displays.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MyItemData : UICollectionItemDataBase
{
    public int itemId;
    public string itemName;
    public string thumbImage;
    public string itemImage;
    public string itemType;
    public string itemAddMethod;

    public int purchaseId;
    public string itemPurchaseDate;
    public string itemExpiryDate;
    public bool itemConsumeStatus;

    /// <summary>
    /// True only for items that are not consumed and were bought from the account balance;
    /// itemAddMethod must not be null.
    /// </summary>
    public bool sharable { get { return !itemConsumeStatus && itemAddMethod.Equals("my_account"); } }

    public override string GetDumpString()
    {
        return string.Format("{0} : {1} [{2}] {3} {4}", index, itemName, itemType, itemAddMethod, itemConsumeStatus);
    }
 
}
