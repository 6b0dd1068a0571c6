/*
 * Builds the KickOutPlayer request, which names the player by string; the reply constructor
 * ignores its payload.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class KickOutPlayerData
    {
        public const string Cmd = "KickOutPlayer";

        public KickOutPlayerData(SFSObject dataObject)
        {
        }

        public static SFSObject GetOutObject(string kickoutPName)
        {
            SFSObject obj = new SFSObject();
            // No user id is attached, only the name.
            obj.PutUtfString("kickoutPName", kickoutPName);
            return obj;
        }
    }
}
