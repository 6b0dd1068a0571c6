/*
 * Reads a leaderboard page as parallel arrays sized by the user id array. When the first row's
 * rank falls below the row count, each array's first entry is then passed to Insert together with
 * that rank.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class LeaderboardData
    {
        public const string Cmd = "LeaderBoard";

        public int[] ids;
        public int[] ranks;
        public string[] names;
        public string[] avatars;
        public string[] levels;
        public double[] data;
        public string[] country;
        public string[] countryFlags;

        public LeaderboardData(SFSObject dataObject)
        {
            // Must come first, because its Length is the length argument for every later read.
            ids = dataObject.GetIntArraySafe("userIds");
            ranks = dataObject.GetIntArraySafe("userRanks", ids.Length);
            names = dataObject.GetUtfStringArraySafe("userNames", ids.Length);
            avatars = dataObject.GetUtfStringArraySafe("userAvtars", ids.Length);
            levels = dataObject.GetUtfStringArraySafe("userLevels", ids.Length);
            data = dataObject.GetDoubleArraySafe("leaderBoardData", ids.Length);
            country = dataObject.GetUtfStringArraySafe("userNationality", ids.Length);
            countryFlags = dataObject.GetUtfStringArraySafe("nationalFlagImg", ids.Length);

            // The first check stops ranks[0] from being read on an empty list. The second needs
            // the rank below the row count: with 10 rows, a rank of 7 enters and a rank of 10 does
            // not.
            if (ranks.Length > 0 && ranks[0] < ranks.Length)
            {
                ids.Insert(ids[0], ranks[0]);
                ranks.Insert(ranks[0], ranks[0]);
                names.Insert(names[0], ranks[0]);
                avatars.Insert(avatars[0], ranks[0]);
                levels.Insert(levels[0], ranks[0]);
                data.Insert(data[0], ranks[0]);
                country.Insert(country[0], ranks[0]);
                countryFlags.Insert(countryFlags[0], ranks[0]);
            }
        }
    }
}
