/*
 * Bet outcome; Win is value 0, so an unset field reads Win.
 */
namespace QuavoRix
{
    public enum BetResultType
    {
        Win, Lose, Waiting
    }
}
