/*
 * Fills a StageRecordPanel with random data through SetData: a stage number, a quavorix, five
 * normal balls and betsCount bets with random names, amounts and bet types.
 */
using UnityEngine;

namespace QuavoRix
{
    public class StageRecordPanelTest : ComponentTestBase<StageRecordPanel>
    {
        public long stageNum;
        public int pBall;
        public int[] nBalls;

        public int betsCount;

        public override void Init()
        {
            
        }

        public override void Test()
        {
            // Random.Range with int arguments excludes the max, giving stage 0–99, quavorix 0–9
            // and normal balls 1–27.
            stageNum = Random.Range(0, 100);
            pBall = Random.Range(0, 10);
            nBalls = new int[5];
            for (int i = 0; i < nBalls.Length; i++)
            {
                nBalls[i] = Random.Range(1, 28);
            }

            // A betsCount of 0 gives an empty array, so the panel's bet list is simply cleared.
            BetListItemData[] bAr = new BetListItemData[betsCount];
            for (int i = 0; i < betsCount; i++)
            {
                // The enum ranges rely on declaration order. Ball runs from Power to Normal,
                // betType1 from Even to RangeF and betType2 from None to RangeF, and the +1 is
                // needed because the int max is exclusive.
                bAr[i] = new BetListItemData
                {
                    username = randomUsername,
                    betAmount = Random.Range(0, 100),
                    winAmount = Random.Range(0, 500000),
                    betBall = (BallType)Random.Range((int)BallType.Power, (int)BallType.Normal + 1),
                    betType1 = (BetType)Random.Range((int)BetType.Even, (int)BetType.RangeF + 1),
                    betType2 = (BetType)Random.Range((int)BetType.None, (int)BetType.RangeF + 1)
                };
            }
            target.SetData(stageNum, nBalls, pBall, bAr);
            

        }

        string randomUsername
        {
            get
            {
                // Names are 5 to 14 characters long, with character codes 0 to 199, so control
                // characters can appear.
                char[] chArr = new char[Random.Range(5, 15)];
                for (int i = 0; i < chArr.Length; i++)
                {
                    chArr[i] = (char)Random.Range(0, 200);
                }
                return new string(chArr);
            }
        }
        
    }
}
