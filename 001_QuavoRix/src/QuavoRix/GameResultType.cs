/*
 * Holds one enum of game result kinds, whose only value is Generated.
 */
namespace QuavoRix
{
    public enum GameResultType
    {
        Generated
    }
}
