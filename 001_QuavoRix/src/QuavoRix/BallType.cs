/*
 * Ball kinds; None is value 0, so an unset field reads None.
 */
namespace QuavoRix
{
    public enum BallType
    {
        None, Power, Normal
    }
}
