/*
 * Seat state set by Seat.SetData: no player, waiting, or playing.
 */
namespace Poker
{
	public enum SeatStatus
	{
		Empty,
		Waiting,
		Player
	}
}
