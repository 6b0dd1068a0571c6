/*
 * Serializable ProcessState value whose Show override does nothing.
 */
namespace Poker
{
	[System.Serializable]
	public class uProcessState : uValue<ProcessState>
	{
		protected override void Show()
		{
		}
	}
}
