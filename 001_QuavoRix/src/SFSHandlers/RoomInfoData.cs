/*
 * Reads a RoomInfo message, which carries only the total number of games played.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class RoomInfoData
    {
        public const string Cmd = "RoomInfo";
        public int totalGamePlayed;

        public RoomInfoData(SFSObject dataObject)
        {
            totalGamePlayed = dataObject.GetIntSafe("totalGamePlayed");
        }
    }
}
