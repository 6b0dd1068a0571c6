/*
 * Holds one game room's listing fields for a collection item; unset numeric fields default to zero
 * and the room to unlocked.
 */
namespace QuavoRix
{
    public class GameItemData : UICollectionItemDataBase
    {   
        public string roomName;
        public string roomDisplayName;
        public string gameLogo;
        public short gameType = 0;
        public string moneyType;
        public double buyIn = 0D;
        public int maxPlayers = 0;
        public bool locked = false;
        public string sessionEndTime;
        public int sessionTime = 0;

        public override string GetDumpString()
        {
            // Only the room name is dumped.
            return string.Format("Room name: {0}", this.roomName);
        }
    }
}
