/*
 * uEnumCond for TexasHandRank: objects shown while uEnum_TexasHandRank holds its rank.
 */
namespace Poker
{
	[System.Serializable]
	public class uEnumCond_TexasHandRank : uEnumCond<TexasHandRank>
	{

	}
}
