using System;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// Withdraws the request to leave after this hand.
	/// </summary>
	public class CancelLeaveButton : MonoBehaviour
	{
		public static event Action CancelLeaveClick;

		public UIButton button;

		void OnEnable()
		{
			button.Clicked += OnClick;
		}

		void OnDisable()
		{
			button.Clicked -= OnClick;
		}

		void OnClick()
		{
			if (CancelLeaveClick != null) CancelLeaveClick();
		}
	}
}
