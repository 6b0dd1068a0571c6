using System;
using UnityEngine;

namespace Poker
{
	/// <summary>
	/// Asks to leave the table after this hand.
	/// </summary>
	public class LeaveButton : MonoBehaviour
	{
		public static event Action LeaveClick;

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
			if (LeaveClick != null) LeaveClick();
		}
	}
}
