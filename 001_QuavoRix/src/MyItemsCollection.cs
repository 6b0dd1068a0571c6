/*
 * Keeps the player's inventory list in sync with the server. It requests the full list when a room
 * is joined, and server messages are routed by command name from the shared extension-response
 * event. A full list replaces the contents, while new or awarded items are appended and marked
 * unread. A consume update flags the matching purchase and refreshes that row. ConsumeItem is the
 * static entry point that item views use to send a consume request with their own callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
 
using SFSHandlers;

public class MyItemsCollection : UICollectionBase
{
    /// <summary>
    /// Subscribes in OnEnable and unsubscribes in OnDisable, so responses and room joins are
    /// handled only while the collection is active. Unknown commands are ignored by the switch.
    /// </summary>
    void OnEnable() {
        SFS.OnRoomJoined += LoadItems;
        SFS.ExtensionResponseReceived += OnExtensionResponse;
    }
    void OnDisable() {
        SFS.OnRoomJoined -= LoadItems;
        SFS.ExtensionResponseReceived -= OnExtensionResponse;
    }

    void OnExtensionResponse(string cmd, SFSObject _dataObject) {
        switch(cmd)
        {
            case "GetMyItems": OnGetItems(_dataObject); break;

            case "NewItemInInventory": OnNewItemInInventory(_dataObject); break;
            case "InventoryItemUpdate" : OnInventoryItemUpdate(_dataObject); break;
            case "NewItemsAwarded" : OnNewItemsAwarded(_dataObject); break;

        }
    }

    /// <summary>
    /// Response arrays are read in parallel by the length of itemsId, so the other arrays must be
    /// at least that long. The loaded items are marked read, and UpdateList replaces the whole
    /// list.
    /// </summary>
    void OnGetItems(SFSObject dataObject) {

        GetMyItemsData data = new GetMyItemsData(dataObject);
        List<UICollectionItemDataBase> itemsData = new List<UICollectionItemDataBase>();
        for (int i = 0; i < data.itemsId.Length; i++)
        {
            MyItemData itemData = new MyItemData() {
                itemId = data.itemsId[i],
                itemName = data.itemName[i],
                thumbImage = data.thumbImage[i],
                itemImage = data.itemImage[i],
                itemType = data.itemType[i],
                itemAddMethod = data.itemAddMethod[i],
                purchaseId = data.purchaseId[i],
                itemPurchaseDate = data.itemPurchaseDate[i],
                itemExpiryDate = data.itemExpiryDate[i],
                itemConsumeStatus = data.itemConsumeStatus[i],

                isRead = true
            };
            itemsData.Add(itemData);
        }
        UpdateList(itemsData);
    }

    /// <summary>
    /// Items pushed by the server are marked unread and appended with AddItem, unlike the full
    /// reload, which replaces the list.
    /// </summary>
    void OnNewItemInInventory(SFSObject dataObject) {
        NewItemInInventoryData data = new NewItemInInventoryData(dataObject);
        
        MyItemData itemData = new MyItemData() {
                itemId = data.itemId,
                itemName = data.itemName,
                thumbImage = data.thumbImage,
                itemImage = data.itemImage,
                itemType = data.itemType,
                itemAddMethod = data.itemAddMethod,
                purchaseId = data.purchaseId,
                itemPurchaseDate = data.itemPurchaseDate,
                itemExpiryDate = data.itemExpiryDate,
                itemConsumeStatus = data.itemConsumeStatus,

                isRead = false
            };

        AddItem(itemData);
    }

    /// <summary>
    /// Only the first entry with the same purchase id is flagged as consumed, whatever else the
    /// update contains, and its row is refreshed in place. When nothing matches, nothing changes.
    /// </summary>
    void OnInventoryItemUpdate(SFSObject dataObject) {
        InventoryItemUpdateData data = new InventoryItemUpdateData(dataObject);

        for (int i = 0; i < list.Count; i++)
        {
            if (((MyItemData)list[i]).purchaseId == data.purchaseId) {
                ((MyItemData)list[i]).itemConsumeStatus = true;
                print("UpdateItem " + list[i].GetDumpString());
                UpdateItem(list[i], i);
                break;
            }
        }
    }

                            /// <summary>
                            /// Each awarded item is appended on its own and marked unread, with its
                            /// fields read by index from parallel arrays.
                            /// </summary>
                            void OnNewItemsAwarded(SFSObject dataObject) {
                                NewItemsAwardedData data = new NewItemsAwardedData(dataObject);

                                for(int i=0; i<data.itemId.Length; i++) {
                                    MyItemData itemData = new MyItemData() {
                                    itemId = data.itemId[i],
                                    itemName = data.itemName[i],
                                    thumbImage = data.thumbImage[i],
                                    itemImage = data.itemImage[i],
                                    itemType = data.itemType[i],
                                    itemAddMethod = data.itemAddMethod[i],
                                    purchaseId = data.purchaseId[i],
                                    itemPurchaseDate = data.itemPurchaseDate[i],
                                    itemExpiryDate = data.itemExpiryDate[i],
                                    itemConsumeStatus = data.itemConsumeStatus[i],
                                    
                                    isRead = false
                                };

                                    AddItem(itemData);
                                }
                            }

    
    /// <summary> Returns number of sharable items  </summary>
    public int GetShareableItemsCount() {
        // Counts items whose sharable property is true, for example 3 unconsumed balance purchases
        // and 2 consumed ones give 3.
        int count = 0;
        for(int i=0; i<list.Count; i++) {
            MyItemData itemData = (MyItemData) list[i];
            if(itemData.sharable)
                count ++;
        }
        return count;
    }

    // Request

    public override void LoadItems(object arg) {
        // The reply arrives as a GetMyItems command through the shared extension-response event,
        // not through a callback.
        SFSObject dataObject = new SFSObject();
        dataObject.PutInt("userid", UserStatics.id);
        SFS.SendExtensionRequest("GetMyItems", dataObject);
    }

    public static void ConsumeItem(int itemId, int purchaseId, Action<SFSObject> OnSuccess, Action<string> OnError) {

        // The caller's callbacks receive the result, so each item view handles its own success or
        // failure.
        SFS.CallExtension("ConsumeItemFromInventory", ConsumeItemFromInventoryData.OutObject(itemId, purchaseId), OnSuccess, OnError);

    }
} 
