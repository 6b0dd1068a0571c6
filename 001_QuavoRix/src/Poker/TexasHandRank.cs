/*
 * Hand ranks from weakest to strongest after Unknown, which clip lookup by name skips.
 */
namespace Poker
{
    public enum TexasHandRank
    {
        Unknown,
        HighCard,
        OnePair,
        TwoPair,
        ThreeOfAKind,
        Straight,
        Flush,
        FullHouse,
        FourOfAKind,
        StraightFlush,
        RoyalFlush
    }
}
