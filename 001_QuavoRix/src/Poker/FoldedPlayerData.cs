/*
 * Adds nothing to PlayerData; only the type marks a folded player.
 */
namespace Poker
{
	public class FoldedPlayerData : PlayerData
	{
	}
}
