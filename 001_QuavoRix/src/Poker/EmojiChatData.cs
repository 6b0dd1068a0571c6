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
			if (EmojiChatRecieve != null) EmojiChatRecieve(chat);
		}
	}
}
