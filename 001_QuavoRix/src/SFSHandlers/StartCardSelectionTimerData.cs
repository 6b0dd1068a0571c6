/*
 * Four command holders for the card selection phase: a start notice that carries one flag, a stop
 * notice, and two requests that each send one chosen card.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class StartCardSelectionTimerData
    {
        public const string Cmd = "StartCardSelectionTimer";

        public bool discardFourthCard;

        public StartCardSelectionTimerData(SFSObject dataObject)
        {
            discardFourthCard = dataObject.GetBoolSafe("discardFourthCard");
        }
    }

    public class StopCardSelectionTimerData
    {
        public const string Cmd = "StopCardSelectionTimer";

        public StopCardSelectionTimerData()
        {
        }
    }

    public class DiscardFourthCardData
    {
        public const string Cmd = "DiscardFourthCard";

        public DiscardFourthCardData()
        {
        }

        public static SFSObject GetOutObject(int card)
        {
            var data = new SFSObject();
            // One is added before sending, so a card of 0 goes out as 1 and a card of 3 as 4.
            data.PutInt("discardedCard", (card + 1));
            return data;
        }
    }

    public class SelectFaceUpCardData
    {
        public const string Cmd = "SelectFaceUpCard";

        public SelectFaceUpCardData()
        {
        }

        public static SFSObject GetOutObject(int card)
        {
            var data = new SFSObject();
            // Adds one as DiscardFourthCardData does, so 0 goes out as 1.
            data.PutInt("faceUpCard", (card + 1));
            return data;
        }
    }
}
