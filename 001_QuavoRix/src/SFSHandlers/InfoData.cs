/*
 * Reads the Info message, the full table snapshot the server sends for a room: its names and
 * rules, the buy-in, blinds and ante parsed from strings to doubles, the seat list, dealer, folded
 * players, community cards and card dealing state. GameTable.OnInfo builds this from the same
 * SFSObject that it also reads extra keys from and hands to PlayersInfoData, so one message fills
 * the table info, the seats and the folded marks.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class InfoData
    {
        public const string Cmd = "Info";
        public string tableDisplayName;
        public string gameType;
        public string gameTableOwner;
        public string bettingRule;
        public string gameLimitType;
        public double minBuyIn;
        public double smallBlind;
        public double bigBlind;
        public double anteAmount;
        public int initialCardCount;
        public int maxPlayers;
        public string gameSpeed;
        public string[] playersName;
        public bool[] playersType;
        public string dealer;
        public string[] foldedPlayers;
        public int[] communityCards;
        public bool cardsDistributed;
        public int cardDistributionTime;
        public int discardingRoundNo;

        public InfoData(SFSObject dataObject)
        {
            tableDisplayName = dataObject.GetUtfStringSafe("tableDisplayName");
            gameType = dataObject.GetUtfStringSafe("gameType");
            gameTableOwner = dataObject.GetUtfStringSafe("gameTableOwner");
            bettingRule = dataObject.GetUtfStringSafe("bettingRule");
            gameLimitType = dataObject.GetUtfStringSafe("gameLimitType");
            minBuyIn = dataObject.GetUtfStringSafe("minBuyIn").ParseToDouble(0);
            smallBlind = dataObject.GetUtfStringSafe("smallBlind").ParseToDouble(0);
            bigBlind = dataObject.GetUtfStringSafe("bigBlind").ParseToDouble(0);
            anteAmount = dataObject.GetUtfStringSafe("anteAmount").ParseToDouble(0);
            initialCardCount = dataObject.GetIntSafe("initialCardCount");
            maxPlayers = dataObject.GetIntSafe("maxPlayers");
            gameSpeed = dataObject.GetUtfStringSafe("gameSpeed");
            playersName = dataObject.GetUtfStringArraySafe("playersName");
            // Read after playersName, whose length it is given; swapping the two lines would read
            // playersName before it is set.
            playersType = dataObject.GetBoolArraySafe("playersType", playersName.Length);
            dealer = dataObject.GetUtfStringSafe("dealer");
            foldedPlayers = dataObject.GetUtfStringArraySafe("foldedPlayers");
            // Community cards arrive as an int array, unlike the per-player card strings of
            // PlayerCardsData.
            communityCards = dataObject.GetIntArraySafe("communityCards");
            cardsDistributed = dataObject.GetBoolSafe("cardsDistributed");
            cardDistributionTime = dataObject.GetIntSafe("cardDistributionTime");
            discardingRoundNo = dataObject.GetIntSafe("discardingRoundNo");
        }
    }
}
