/*
 * Holds only the SkipBettingRounds command name; its constructor takes no payload.
 */
using Sfs2X.Entities.Data;


namespace SFSHandlers
{
    public class SkipBettingRounds
    {
        public const string Cmd = "SkipBettingRounds";

        public SkipBettingRounds()
        {
        }
    }
}
