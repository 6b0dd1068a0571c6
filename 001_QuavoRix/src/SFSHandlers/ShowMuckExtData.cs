/*
 * Reads whether the folded hand may be shown and builds the player's show-or-muck choice.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class ShowMuckExtData
    {
        public const string Cmd = "ShowOrMuck";
        public bool canShow;

        public ShowMuckExtData(SFSObject dataObject)
        {
            canShow = dataObject.GetBoolSafe("showFoldedHand");
        }

        public static SFSObject GetOutObject(bool canShow)
        {
            var data = new SFSObject();
            // The choice is sent under "show", not under the incoming "showFoldedHand" key.
            data.PutBool("show", canShow);
            return data;
        }
    }
}
