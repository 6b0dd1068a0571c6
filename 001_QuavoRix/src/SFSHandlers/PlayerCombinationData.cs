/*
 * Reads a PlayerCombination message: one player's name, their card combination and the cards in it
 * as an int array.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class PlayerCombinationData
    {
        public const string Cmd = "PlayerCombination";
        public string playerName;
        public string cardCombination;
        public int[] cards;

        public PlayerCombinationData(SFSObject dataObject)
        {
            playerName = dataObject.GetUtfStringSafe("playerName");
            cardCombination = dataObject.GetUtfStringSafe("cardCombination");
            cards = dataObject.GetIntArraySafe("cards");
        }
    }
}
