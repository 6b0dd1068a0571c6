using UnityEngine;

/// <summary>
/// One shop or inventory item: what the shop offers (price) or what the player owns (purchase, consumed).
/// </summary>
public class ShopItem : MonoBehaviour
{
    public int id;
    public string type;
    public uString itemName;
    public uImage image;
    public uImage thumbnail;
    public uNumber effectivePrice;
    public int purchaseId;
    public string purchaseDate;
    public bool consumed;

    /// <summary>
    /// Shows the given item here (e.g. in the buy popup).
    /// </summary>
    public void Populate(ShopItem item)
    {
        id = item.id;
        type = item.type;
        itemName.Value = item.itemName.Value;
        image.url = item.image.url;
        thumbnail.url = item.thumbnail.url;
        effectivePrice.Value = item.effectivePrice.Value;
        purchaseId = item.purchaseId;
        purchaseDate = item.purchaseDate;
        consumed = item.consumed;
    }
}
