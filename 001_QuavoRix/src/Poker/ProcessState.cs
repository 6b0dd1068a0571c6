/*
 * Phase of a round, such as the seven stud discarding round.
 */
namespace Poker
{
	public enum ProcessState
	{
		Stopped,
		Started,
		Finished
	}
}
