/*
 * Holds a tournament's results as seven array parameters, each keyed by its field name, and
 * registers them in the inherited parameters list in the same order as their declarations.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class TournamentWinnerHandler : HandlerModel
    {
        /// <summary>
        /// winnerRank is the only parameter here built with both extra flags set to true. The other
        /// six pass just the key.
        /// </summary>
        public IntArrayParameter winnerRank = new IntArrayParameter("winnerRank", true, true);
        public StringArrayParameter winnerUser = new StringArrayParameter("winnerUser");
        public StringArrayParameter winnerAvatar = new StringArrayParameter("winnerAvatar");
        public StringArrayParameter winnerLevel = new StringArrayParameter("winnerLevel");
        public DoubleArrayParameter prize = new DoubleArrayParameter("prize");
        public IntArrayParameter totalHandsWon = new IntArrayParameter("totalHandsWon");
        public StringArrayParameter bestHand = new StringArrayParameter("bestHand");
        public TournamentWinnerHandler(SFSObject dataObj) : base(dataObj) { }

        /// <summary>
        /// Appends without clearing, so calling it twice duplicates every entry.
        /// </summary>
        public override void AddParameters()
        {
            parameters.Add(winnerRank);
            parameters.Add(winnerUser);
            parameters.Add(winnerAvatar);
            parameters.Add(winnerLevel);
            parameters.Add(prize);
            parameters.Add(totalHandsWon);
            parameters.Add(bestHand);
        }
    }
}
