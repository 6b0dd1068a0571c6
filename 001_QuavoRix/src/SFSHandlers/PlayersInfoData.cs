/*
 * Reads a PlayersInfo message, the seat list as parallel arrays keyed by playersName: each
 * player's type flag, avatar and amount (parsed from strings to doubles), plus a status flag, a
 * restart flag and the kicked out players.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class PlayersInfoData
    {
        public const string Cmd = "PlayersInfo";
        public string[] playersName;
        public bool[] playersType;
        public string[] playersAvatar;
        public double[] playersAmount;
        public bool status;
        public bool gameRestarted;
        public string[] kickedOutPlayers;

        public PlayersInfoData(SFSObject dataObject)
        {
            // Read first: the other per-player arrays are read with its length, and GameTable
            // indexes all of them with one index.
            playersName = dataObject.GetUtfStringArraySafe("playersName");
            playersType = dataObject.GetBoolArraySafe("playersType", playersName.Length);
            playersAvatar = dataObject.GetUtfStringArraySafe("playersAvatar", playersName.Length);
            playersAmount = dataObject.GetUtfStringArraySafe("playersAmount", playersName.Length).ParseToDouble();
            status = dataObject.GetBoolSafe("status");
            gameRestarted = dataObject.GetBoolSafe("gameRestarted");
            kickedOutPlayers = dataObject.GetUtfStringArraySafe("kickedOutPlayers");
        }
    }
}
