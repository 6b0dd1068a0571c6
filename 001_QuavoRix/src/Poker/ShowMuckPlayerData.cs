/*
 * Collection entry recording whether one user shows their hand, with an index-prefixed dump
 * string.
 */
using UnityEngine.Events;
using TMPro;
using UnityEngine;

namespace Poker {
	public class ShowMuckPlayerData : UICollectionItemDataBase {
		public string username;
		public bool isShowing;

		public override string GetDumpString() {
			return string.Format( "{0}. {1} :: {2}", index, username, isShowing );
		}
	}
}
