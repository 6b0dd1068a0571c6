/*
 * Reads a BlindInfo message: the small and big blind amounts, sent as strings and parsed to
 * doubles, and the player paying each. GameTable shows both as seat bets and adds their sum to the
 * pot.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class BlindInfoData
    {
        public const string Cmd = "BlindInfo";
        public double smallBlind;
        public string smallBlindPlayer;
        public double bigBlind;
        public string bigBlindPlayer;

        public BlindInfoData(SFSObject dataObject)
        {
            smallBlind = dataObject.GetUtfStringSafe("smallBlind").ParseToDouble(0);
            smallBlindPlayer = dataObject.GetUtfStringSafe("smallBlindPlayer");
            bigBlind = dataObject.GetUtfStringSafe("bigBlind").ParseToDouble(0);
            bigBlindPlayer = dataObject.GetUtfStringSafe("bigBlindPlayer");
        }
    }
}
