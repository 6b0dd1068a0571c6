/*
 * Reads an incoming emoji chat, which gives the sender and emoji index, and builds the outgoing
 * one with the local username.
 */
using Sfs2X.Entities.Data;

namespace SFSHandlers
{
    public class EmojiChatHandler
    {
        public const string Cmd = "EmojiChat";
        public string senderName;
        public int emojiIndex;

        public EmojiChatHandler(SFSObject dataObj)
        {
            senderName = dataObj.GetUtfStringSafe("senderName");
            emojiIndex = dataObj.GetIntSafe("emojiIndex");
        }

        internal static SFSObject OutObj(double index)
        {
            var outobj = new SFSObject();
            outobj.PutUtfString("senderName", UserStatics.username);
            // Casting the double to int drops the fraction toward zero, so 2.9 goes out as 2.
            outobj.PutInt("emojiIndex", (int)index);
            return outobj;
        }
    }
}
