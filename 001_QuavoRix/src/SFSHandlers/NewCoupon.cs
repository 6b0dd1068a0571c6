/*
 * Handles coupon messages. NewCouponData unpacks one coupon from a "NewCoupon" payload, and
 * UseCouponData builds the "UseCoupon" request. Of its two OutObject overloads, one takes an item
 * and coupon id and the other a typed code. Both always send all four keys, filling the unused
 * ones with an empty string or 0.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class NewCouponData
    {
        public const string Cmd = "NewCoupon";
        public int couponId;
        public string couponName;
        public int couponStatus;
        public string image;
        public string itemId;
        public int showOnShop;
        /// <summary>
        /// validFrom and validTo stay as strings; nothing here parses them into dates.
        /// </summary>
        public string validFrom;
        public string validTo;

        public NewCouponData(SFSObject dataObject)
        {
            couponId = dataObject.GetIntSafe("couponId");
            couponName = dataObject.GetUtfStringSafe("couponName");
            validFrom = dataObject.GetUtfStringSafe("validFrom");
            validTo = dataObject.GetUtfStringSafe("validTo");
            itemId = dataObject.GetUtfStringSafe("itemId");
            showOnShop = dataObject.GetIntSafe("showOnShop");
            image = dataObject.GetUtfStringSafe("image");
            couponStatus = dataObject.GetIntSafe("couponStatus");
        }
    }

    public class UseCouponData
    {
        public const string Cmd = "UseCoupon";

        public UseCouponData()
        {

        }

        public static SFSObject OutObject(string itemId, int couponId)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutInt("userId", UserStatics.id);
            dataObject.PutUtfString("itemId", itemId);
            dataObject.PutInt("couponId", couponId);
            // In the item form couponCode is empty, so item "A" with coupon 5 sends itemId "A",
            // couponId 5 and couponCode "".
            dataObject.PutUtfString("couponCode", string.Empty);
            return dataObject;
        }

        public static SFSObject OutObject(string couponCode)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutInt("userId", UserStatics.id);
            dataObject.PutUtfString("itemId", string.Empty);
            // In the code form couponId is 0 and itemId is empty, so only couponCode carries the
            // user's choice.
            dataObject.PutInt("couponId", 0);
            dataObject.PutUtfString("couponCode", couponCode);
            return dataObject;
        }
    }
}
