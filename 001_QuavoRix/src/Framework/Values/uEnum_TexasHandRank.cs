/*
 * uEnum over TexasHandRank, showing each uEnumCond_TexasHandRank's objects for its rank.
 */
namespace Poker
{
	[System.Serializable]
	public class uEnum_TexasHandRank : uEnum<TexasHandRank, uEnumCond_TexasHandRank>
	{

	}
}
