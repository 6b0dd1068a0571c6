/*
 * Avatar groups by gender: Male is 0, Female is 1.
 */
namespace Poker
{
	public enum AvatarCategory
	{
		Male,
		Female
	}
}
