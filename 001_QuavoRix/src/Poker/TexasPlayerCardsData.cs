/*
 * Texas hold'em player's cards entry; adds nothing to PlayerCardsData.
 */
namespace Poker
{
	public class TexasPlayerCardsData : PlayerCardsData
	{
	}
}
