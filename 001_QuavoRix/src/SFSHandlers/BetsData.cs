/*
 * Three community-card payload readers that differ only in their command string. Each reads the
 * "communityCards" integer array and nothing else.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class Place3CardsData
    {
        public const string Cmd = "Place3Cards";

        /// <summary>
        /// No length check is made here, so the array holds whatever count the server sent,
        /// whatever number the class name carries.
        /// </summary>
        public int[] communityCards;

        public Place3CardsData(SFSObject dataObject)
        {
            communityCards = dataObject.GetIntArraySafe("communityCards");
        }
    }

    public class Place4CardsData
    {
        public const string Cmd = "Place4Cards";

        public int[] communityCards;

        public Place4CardsData(SFSObject dataObject)
        {
            communityCards = dataObject.GetIntArraySafe("communityCards");
        }
    }

    public class Place5CardsData
    {
        public const string Cmd = "Place5Cards";

        public int[] communityCards;

        public Place5CardsData(SFSObject dataObject)
        {
            communityCards = dataObject.GetIntArraySafe("communityCards");
        }
    }
}
