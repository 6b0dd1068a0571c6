using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Poker
{
	/// <summary>
	/// A cover over a card that the player takes off by clicking it (peeking at the card).
	/// </summary>
	public class CardCover : MonoBehaviour, IPointerClickHandler
	{
		public event Action Uncovered;

		public GameObject cover;

		public void Activate()
		{
			cover.SetActive(true);
		}

		public void Deactivate()
		{
			cover.SetActive(false);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!cover.activeSelf)
				return;
			Deactivate();
			if (Uncovered != null) Uncovered();
		}
	}
}
