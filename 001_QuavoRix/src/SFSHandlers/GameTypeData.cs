/*
 * Unpacks a server payload into four arrays of game type ids, group ids and names, each read on
 * its own with 0 as its size argument.
 */
using Sfs2X.Entities.Data;
using UnityEngine;

namespace SFSHandlers
{
    public class GameTypeData
    {
        public const string Cmd = "GameTypeData";

        public int[] gameTypeId;
        public int[] gameGroupId;
        public string[] gameTypeName;
        public string[] gameTypeDetName;

        public GameTypeData(SFSObject dataObject)
        {
            // Unlike the friend and table readers, no read here takes its size from an earlier
            // array.
            gameTypeId = dataObject.GetIntArraySafe("gameTypeId", 0);
            gameGroupId = dataObject.GetIntArraySafe("gameGroupId", 0);
            gameTypeName = dataObject.GetUtfStringArraySafe("gameTypeName", 0);
            gameTypeDetName = dataObject.GetUtfStringArraySafe("gameTypeDetName", 0);
        }
    }
}
