/*
 * Fills a games-list component with a random-sized batch of generated entries for testing, and
 * binds the generic uEnum and uEnumCond wrappers to BallType and BetResultType as serializable
 * classes. The bet-result wrapper maps a string to a result by the letters it contains.
 */
using System;
using System.Linq;
using UnityEngine;

namespace QuavoRix
{
	public class GamesListCollectionTest : ComponentTestBase<GamesListCollection>
	{
		IntRange count = new IntRange() { min = 20, max = 30 };

		public override void Init()
		{
			
		}

		public override void Test()
		{
			for (int i = 0; i < count.randomValue; i++)
			{
				target.AddItem(
					new GamesListItemData()
					{
						displayName = "quavorix " + i,
						buyIn = 1000,
						isLocked = Rand.GetBool(),
						resultType = GameResultType.Generated,
						sessionEndTime = DateTime.UtcNow.Add(TimeSpan.FromMinutes(Rand.GetInt(2, 20))).ToString()
					});
			}
		}
	}

	[System.Serializable]
	public class uEnumCond_BallType : uEnumCond<BallType>
	{
		
	}
	[System.Serializable]
	public class uEnum_BallType : uEnum<BallType, uEnumCond_BallType>
	{

	}
	[System.Serializable]
	public class uEnumCond_ResultType : uEnumCond<BetResultType>
	{

	}
	[System.Serializable]
	public class uEnum_ResultType : uEnum<BetResultType, uEnumCond_ResultType>
	{
		public override void SetValue(string s)
		{
			s = s.ToLower();
			// The input is lowercased first, then "w" is tested before "l", so "WIN" gives Win and
			// "loss" gives Lose. Any string with neither letter, including an empty one, falls
			// through to Waiting.
			if (s.Contains("w"))
			{
				value = BetResultType.Win;
			}
			else if (s.Contains("l"))
			{
				value = BetResultType.Lose;
			}
			else
			{
				value = BetResultType.Waiting;
			}
		}
	}
}
