using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Poker
{
	/// <summary>
	/// Lays out a hand of cards by its state; activeChildren holds the active cards while a layout runs.
	/// </summary>
	public abstract class CardsLayoutGroup : LayoutGroup
	{
		public enum State
		{
			Folded,
			Closed,
			Opened,
			Revealed
		}

		public State state;

		protected List<RectTransform> activeChildren = new List<RectTransform>();

		public override void SetLayoutHorizontal()
		{
			activeChildren.Clear();
			for (int i = 0; i < transform.childCount; i++)
			{
				var c = transform.GetChild(i) as RectTransform;
				if (c != null && c.gameObject.activeSelf) activeChildren.Add(c);
			}
		}

		public override void CalculateLayoutInputVertical()
		{
		}

		public void SetLayoutDirty()
		{
			SetDirty();
		}
	}
}
