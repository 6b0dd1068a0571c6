/*
 * Each Test call makes one random add, edit or remove on the panel's bets collection.
 */
using UnityEngine;

namespace QuavoRix
{
	public class LiveBetsPanelTest : ComponentTestBase<LiveBetsPanel>
	{
		public LiveBetsPanelTest()
		{
		}

		public override void Init ()
		{
			
		}
		
		public override void Test ()
		{
			var n = Random.Range(0, 9);
			// Random.Range with ints excludes the max, so n is 0 to 8: three values add, five edit
			// and one removes; an empty collection always gets an add, so the edit and remove
			// branches have a valid index.
			if (n < 3 || target.betsCollection.GetItemsCount() == 0)
			{
				target.betsCollection.AddItem (new BetListItemData () {
					username = randomUsername,
					betAmount = Random.Range (0, 100),
					winAmount = 0,
					betBall = (BallType)Random.Range (1, 3),
					betType1 = (BetType)Random.Range(1, 13),
					betType2 = (BetType)Random.Range(0, 13)
				});
			}
			else if (n < 8)
			{
				var x = target.betsCollection.GetItem<BetListItemData>(Random.Range(0, target.betsCollection.GetItemsCount()));
				x.betAmount = Random.Range(0, 100);
				target.betsCollection.UpdateItem(x, x.index);
			}
			else
			{
				target.betsCollection.RemoveItem(Random.Range(0, target.betsCollection.GetItemsCount()));
			}
		}
		
		string randomUsername
		{
			get
			{
				char[] chars = new char[Random.Range(5, 15)];
				for (int j = 0; j < chars.Length; j++)
				{
					// Codes 0 to 199 can include control characters, and names are 5 to 14
					// characters long.
					chars [j] = (char)Random.Range (0, 200);
				}
				return new string (chars);
			}
		}
	}
}
