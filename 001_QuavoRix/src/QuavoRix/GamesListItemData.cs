/*
 * Holds one entry of a game list: its server room name, display name, money type, session timing
 * and entry limits such as lock state, buy-in and player cap.
 */
namespace QuavoRix
{
    /// <summary>
    /// Describes a game item in the list
    /// </summary>
    public class GamesListItemData : UICollectionItemDataBase
    {
        public string sfsRoomName;
        public string displayName;
        public string logo;
        public GameResultType resultType;
        public string sessionEndTime;
        public short gameType;
        public string moneyType;
        public int sessionLength;


        public string image;

        public bool isLocked;
        public double buyIn;
        public int maxPlayers;

        public override string GetDumpString()
        {
            // Example: index 3, displayName "Alpha", moneyType "real_money" and room "r1" give "3.
            // Alpha[real_money] - r1".
            return string.Format("{0}. {1}[{2}] - {3}", index, displayName, moneyType, sfsRoomName);
        }
    }
}
