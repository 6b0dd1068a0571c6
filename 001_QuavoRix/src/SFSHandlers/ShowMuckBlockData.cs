/*
 * Holds only the ShowMuckBlock command name; the constructor ignores its payload.
 */
using UnityEngine;


namespace SFSHandlers
{
    public class ShowMuckBlockData 
    {
        public const string Cmd = "ShowMuckBlock";

        public ShowMuckBlockData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
        }

    }

}
