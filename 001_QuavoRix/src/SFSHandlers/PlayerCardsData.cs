/*
 * Reads a PlayerCards message: flags for when the cards are sent (premature showdown, before
 * winner, after showdown, distribution, new card), each named player's cards, the hand
 * combinations and two named players.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class PlayerCardsData
    {
        public const string Cmd = "PlayerCards";
        public bool prematureShowdown;
        public bool beforeWinner;
        public bool afterShowdownCards;
        public bool distributionCards;
        public bool newCard;
        public string[] playersName;
        public string[] cards;
        public string[] cardCombination;
        public string[] combinationCards;
        public string firstCardPlayer;
        public string bossPlayer;

        public PlayerCardsData(SFSObject dataObject)
        {
            prematureShowdown = dataObject.GetBoolSafe("prematureShowdown");
            beforeWinner = dataObject.GetBoolSafe("beforeWinner");
            afterShowdownCards = dataObject.GetBoolSafe("afterShowdownCards");
            distributionCards = dataObject.GetBoolSafe("distributionCards");
            newCard = dataObject.GetBoolSafe("newCard");
            playersName = dataObject.GetUtfStringArraySafe("playersName");
            // cards[i] belongs to playersName[i]; GameTable splits each entry into int card
            // numbers, so one string holds a whole hand.
            cards = dataObject.GetUtfStringArraySafe("cards", playersName.Length);
            // cardCombination is read with no length; GameTable checks HasItem(i) before using
            // entry i.
            cardCombination = dataObject.GetUtfStringArraySafe("cardCombination");
            combinationCards = dataObject.GetUtfStringArraySafe("combinationCards");
            firstCardPlayer = dataObject.GetUtfStringSafe("firstCardPlayer");
            bossPlayer = dataObject.GetUtfStringSafe("bossPlayer");
        }
    }
}
