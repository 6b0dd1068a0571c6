/*
 * Unpacks a channel list into five arrays. Each is read with 0 as its size argument, so none is
 * sized by channelId.
 */
using Logs;

using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class KoreanPvtChannelData
    {
        public const string Cmd = "KoreanPvtChannelData";

        public int[] channelId;
        public string[] channelName;
        /// <summary>
        /// Buy-in limits and channelAOBAmts stay as strings; nothing here converts them to numbers.
        /// </summary>
        public string[] channelMinBuyIn;
        public string[] channelMaxBuyIn;
        public string[] channelAOBAmts;

        public KoreanPvtChannelData(SFSObject dataObject)
        {
            channelId = dataObject.GetIntArraySafe("channelId", 0);
            channelName = dataObject.GetUtfStringArraySafe("channelName", 0);
            channelMinBuyIn = dataObject.GetUtfStringArraySafe("channelMinBuyIn", 0);
            channelMaxBuyIn = dataObject.GetUtfStringArraySafe("channelMaxBuyIn", 0);
            channelAOBAmts = dataObject.GetUtfStringArraySafe("channelAOBAmts", 0);
        }
    }
}
