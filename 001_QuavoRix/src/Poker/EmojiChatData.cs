/*
 * Relays a received emoji chat: FireEmojiChatRecieve logs the emoji index and sender, then passes
 * the whole handler object to any EmojiChatRecieve listeners.
 */
using System;
using UnityEngine;

namespace Poker
{
	public class EmojiChatData : MonoBehaviour
	{
		static EmojiChatData _instance;
		public static EmojiChatData instance { get { if (_instance == null) _instance = FindObjectOfType<EmojiChatData>(); return _instance; } }

		public event Action<SFSHandlers.EmojiChatHandler> EmojiChatRecieve;

		public void FireEmojiChatRecieve(SFSHandlers.EmojiChatHandler chat)
		{
			Debug.LogFormat("Emoji {0} from {1}", chat.emojiIndex, chat.senderName);
			if (EmojiChatRecieve != null) EmojiChatRecieve(chat);
		}
	}
}
