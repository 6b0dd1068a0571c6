/*
 * Displays one inventory entry in a UI collection. PopulateData copies a MyItemData into bindable
 * fields and builds the two image URLs. Consume asks MyItemsCollection to consume the item on the
 * server, showing a loading process and then a result popup.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sfs2X.Entities.Data;
 
using SFSHandlers;

public class MyItem : UICollectionItemViewBase {
    public int itemId;
    public int purchaseId;
    public string addMethod;
    public string itemType;
    public uString itemName;
    public uImage thumbnail;
    public uImage image;
    public uBool consumed;
    public uDateTime expiryDate, purchaseDate;
    public uBool sharable; // !consumed && addMethod==my_account
    public Toggle toggle;
    /// <summary>
    /// data must be a MyItemData, or the cast throws. Image URLs are the shop image base plus the
    /// stored file name, so a file name of a.png is appended to that base.
    /// </summary>
    protected override void PopulateData()
    {
        MyItemData myItemData = (MyItemData) data;
        itemId = myItemData.itemId;
        purchaseId = myItemData.purchaseId;

        addMethod = myItemData.itemAddMethod;
        itemType = myItemData.itemType;
        
        itemName.Value = myItemData.itemName;
        consumed.Value = myItemData.itemConsumeStatus;
        expiryDate.stringValue = myItemData.itemExpiryDate;
        purchaseDate.stringValue = myItemData.itemPurchaseDate;

        sharable.Value = myItemData.sharable;

        thumbnail.url = GameStatics.BaseUrlShopItemsImage + myItemData.thumbImage;
        image.url = GameStatics.BaseUrlShopItemsImage + myItemData.itemImage;

    }

    public void Consume()
    {
        print(data == null);
        // The "uItem" process name is removed again in both the success and the failure callback.
        LoadingIndicator.StaticInstance.AddProccess("uItem", "HIDDEN");

        // Both the item id and the purchase id are sent, and the purchase id identifies this
        // particular copy of the item.
        MyItemsCollection.ConsumeItem(itemId, purchaseId, OnConsumeItemFromInventory, OnConsumeItemFromInventoryFail);
    }

    void OnConsumeItemFromInventory(ISFSObject dataObject) {
        LoadingIndicator.StaticInstance.RemoveProccess("uItem");
        Popup.Show("Success!", "Item used successfully", "Ok", Popup.Dismiss);
    }

    void OnConsumeItemFromInventoryFail(string error) {
        LoadingIndicator.StaticInstance.RemoveProccess("uItem");
        Popup.Show("Error!", "Failed to use the item\nPlease Try again later.", "Ok", Popup.Dismiss);
    }
}
