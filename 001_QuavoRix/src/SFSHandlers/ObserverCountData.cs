/*
 * Reads the observer count and the observers' names.
 */
using UnityEngine;

namespace SFSHandlers
{
    public class ObserverCountData
    {
        public const string Cmd = "ObserverCount";

        public int observerCount;
        public string[] observerNames;

        public ObserverCountData(Sfs2X.Entities.Data.SFSObject dataObject)
        {
            observerCount = dataObject.GetIntSafe("observerCount");
            // The count has its own key and is not taken from this array, which is read with 0 as
            // its length argument.
            observerNames = dataObject.GetUtfStringArraySafe("observerNames",0);
        }
    }
}
