/*
 * Reads the names of players sitting out, from the "sittingOutPlayers" key, into one string array.
 */
using UnityEngine;

namespace SFSHandlers
{
    public class SitOutPlayersHandler
    {
        public const string Cmd = "SittingOutPlayers";
        public string[] sitOutPlayers;
        public SitOutPlayersHandler(Sfs2X.Entities.Data.SFSObject  dataObj)
        {
            sitOutPlayers = dataObj.GetUtfStringArraySafe("sittingOutPlayers");
        }

    }
}
