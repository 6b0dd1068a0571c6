using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class PlaceBetData
    {
        public const string Cmd = "PlaceBet";

        /// <summary>
        /// The amount goes out as a string in the invariant culture, the form amounts come in.
        /// </summary>
        public static SFSObject GetOutObject(string betType, double betAmt, bool allIn, string originalBetType)
        {
            SFSObject dataObject = new SFSObject();
            dataObject.PutUtfString("betType", betType);
            dataObject.PutUtfString("betAmt", betAmt.ToString(System.Globalization.CultureInfo.InvariantCulture));
            dataObject.PutBool("allIn", allIn);
            dataObject.PutUtfString("originalBetType", originalBetType);
            return dataObject;
        }
    }
}
