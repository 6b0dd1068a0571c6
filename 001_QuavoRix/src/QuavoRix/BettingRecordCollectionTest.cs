/*
 * Fills the target collection with c records whose stageId is the loop index and whose amounts
 * come from Rand.
 */
using UnityEngine;

namespace QuavoRix
{
	public class BettingRecordCollectionTest : ComponentTestBase<BettingRecordCollection>
	{
		public int c = 50;

		public BettingRecordCollectionTest()
		{
		}

		public override void Init ()
		{
			
		}

		public override void Test ()
		{
			int maxRandom = 10000;
			for (int i = 0, len = c; i < len; i++)
			{
				// Each bet amount is a multiple of 6 and each win amount a multiple of 5.
				BettingRecordItemData recordData = new BettingRecordItemData ()
				{
					stageId = i.ToString(),
					totalBetAmt = Rand.GetInt(maxRandom) * 6,
					totalWinAmt = Rand.GetInt(maxRandom) * 5
				};
				target.AddItem (recordData);
			}
		}
	}
}
