/*
 * Seven stud player's cards entry; adds nothing to PlayerCardsData.
 */
namespace Poker
{
	public class SevenStudPlayerCardsData : PlayerCardsData
	{
	}
}
