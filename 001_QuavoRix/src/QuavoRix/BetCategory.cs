/*
 * Bet categories; None is value 0, so an unset field reads None.
 */
namespace QuavoRix
{
    public enum BetCategory
    {
        None, EO, HL, LMS, Range, EOHL, EOLMS
    }
}
