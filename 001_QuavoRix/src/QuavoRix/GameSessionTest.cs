#if !OnDemiurge
using Demiurgic.UnityEngine;
#endif
using UnityEngine;

namespace QuavoRix
{
    public class GameSessionTest : ComponentTestBase<GameSession>
    {
        public string username;
        public ServerRoomLaunchRequest roomData;

        public override void Init()
        {
            roomData.zoneName = "Tp_Zn_Quavorix";
        }

        public override void Test()
        {
            UserStatics.username = username;
            target.OnGetLastReq(roomData);
        }
    }
}
