/*
 * Badugi discarding rounds; Unknown (0) comes before First through Third.
 */
namespace Poker
{
	public enum BadugiRound
	{
		Unknown,
		First,
		Second,
		Third
	}
}
