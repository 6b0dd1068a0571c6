/*
 * Test harness that fills the target StageRecordCollection with c random stage records; Init does
 * nothing, so Test alone builds the data.
 */
namespace QuavoRix
{
    public class StageRecordCollectionTest : ComponentTestBase<StageRecordCollection>
    {
        /// <summary>
        /// Number of records Test adds, with ids running 0 to c-1, for example 0 to 24.
        /// </summary>
        public int c = 25;

        public StageRecordCollectionTest() : base()
        {

        }

        public override void Init()
        {
            
        }

        public override void Test()
        {
            for (int i = 0; i < c; i++)
            {
                target.AddItem(new StageRecordItemData() {
                    stageId = i.ToString(),
                    quavoRixNum = Rand.GetInt(10),
                    normalBallsNum = Rand.GetIntArray(5,1,29)
                });
            }
        }
    }
}
