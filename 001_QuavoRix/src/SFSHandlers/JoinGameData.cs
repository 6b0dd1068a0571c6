/*
 * Builds outgoing requests to take a seat with a stake and to discard cards; neither class reads a
 * reply.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class JoinGameData
    {
        public const string Cmd = "JoinGame";

        public JoinGameData()
        {
        }

        /// <summary>
        /// The stake goes out as text through double.ToString, which formats with the invariant
        /// culture. The seat number stays an int.
        /// </summary>
        public static SFSObject GetOutObject(double amt, int seatIndex)
        {
            var data = new SFSObject();
            data.PutInt("userDBId", UserStatics.id);
            // For example, 1234.5 goes out as "1234.5" even where the user's locale writes it
            // "1234,5".
            data.PutUtfString("gameAmt", amt.ToString(System.Globalization.CultureInfo.InvariantCulture));
            data.PutInt("seatNumber", seatIndex);
            return data;
        }
    }

    public class DiscardCardsData
    {
        public const string Cmd = "DiscardCards";

        public DiscardCardsData() { }

        public static SFSObject GetOutObject(int _discardedCardCount, int[] _discardedCardIndex, int[] _discardedCards)
        {
            var data = new SFSObject();
            // Card values and their indexes go under separate keys.
            data.PutIntArray("discardedCards", _discardedCards);
            data.PutIntArray("discardedCardIndex", _discardedCardIndex);
            // The count is sent as given and is not checked against the lengths of the two arrays.
            data.PutInt("discardedCardCount", _discardedCardCount);
            return data;
        }
    }
}
