/*
 * Bet choices; None is value 0, so an unset field reads None.
 */
namespace QuavoRix
{
    public enum BetType
    {
        None, Even, Odd, High, Low, Large, Medium, Small, RangeA, RangeB, RangeC, RangeD, RangeE, RangeF
    }
}
