/*
 * Reads the coupon list as parallel arrays, one entry per coupon, plus an overall status flag.
 */
using UnityEngine;
using Sfs2X.Entities.Data;


namespace SFSHandlers
{
    public class GetCouponsData
    {
        public const string Cmd = "GetCoupons";

        public bool status;
        public int[] couponIds;
        public int[] couponsStatus;
        public int[] quantity;
        public int[] showOnShop;
        public string[] couponsName;
        public string[] validFromDates;
        public string[] validToDates;
        public string[] itemsId;
        public string[] imagesUrl;
        public GetCouponsData(SFSObject dataObject)
        {
            status = dataObject.GetBoolSafe("status");
            // Read first because its Length is passed to every later array read. If these lines
            // were reordered, those reads would take .Length of an unset field and throw.
            couponIds = dataObject.GetIntArraySafe("couponId");
            // Some keys and fields differ in plural form, such as "couponStatus" into
            // couponsStatus and "image" into imagesUrl, so follow the keys when adding columns.
            couponsStatus = dataObject.GetIntArraySafe("couponStatus", couponIds.Length);
            quantity = dataObject.GetIntArraySafe("quantity", couponIds.Length);
            showOnShop = dataObject.GetIntArraySafe("showOnShop", couponIds.Length);
            couponsName = dataObject.GetUtfStringArraySafe("couponName", couponIds.Length);
            validFromDates = dataObject.GetUtfStringArraySafe("validFrom", couponIds.Length);
            validToDates = dataObject.GetUtfStringArraySafe("validTo", couponIds.Length);
            itemsId = dataObject.GetUtfStringArraySafe("itemId", couponIds.Length);
            imagesUrl = dataObject.GetUtfStringArraySafe("image", couponIds.Length);

        }
    }
}
