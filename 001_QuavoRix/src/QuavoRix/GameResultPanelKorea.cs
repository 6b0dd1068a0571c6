/*
 * Drives the Korea result panel: a language change rebuilds the upper-cased localized title, and
 * Lobby-room LinkWinningBallInfo messages fill the stage number, result time, bonus ball and ball
 * slots.
 */
using Sfs2X.Entities.Data;
using System;
using System.Text;

namespace QuavoRix
{
    public class GameResultPanelKorea : GameResultPanel
    {
        public GameResultPanelKorea() : base()
        {
        }

        protected override void OnLanguageUpdate()
        {
            gameName.Value = string.Format(Localization.GetString("result_0_quavorix", "Result of {0} QuavoRix"), 
                Localization.GetString("korea")).ToUpper();
        }

        protected override void OnServerMsg(string cmd, string room, SFSObject dataObj)
        {
            // Messages from any room other than Lobby are dropped, so other rooms cannot overwrite
            // the shown result.
            if(!room.Equals("Lobby"))
            {
                return;
            }

            if (cmd.Equals("LinkWinningBallInfo"))
            {
                LinkWinningBallInfoExtData extData = new LinkWinningBallInfoExtData(dataObj);
                stageId.Value = "#" + extData.linkStageNo;
                resultTime.stringValue = extData.resultTime;
                resultQuavoRix.Value = extData.winPowBall;

                // The loop is bounded by the panel's slot count, not by the incoming winBalls, and
                // each slot reads its index through GetSafe.
                for (int i = 0; i < resultBalls.Length; i++)
                {
                    resultBalls[i].Value = extData.winBalls.GetSafe(i); 
                }
            }
        }
    }
}
