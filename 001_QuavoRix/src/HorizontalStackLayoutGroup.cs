/*
 * Lays out the children side by side, each sized to the parent's full rect, like pages in a
 * horizontal strip. Only the horizontal pass does work: it sizes this rect to the parent width
 * times the child count by the parent height. It then places child i at x = parent width × i. The
 * vertical passes are left empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HorizontalStackLayoutGroup : HorizontalOrVerticalLayoutGroup 
{
	RectTransform _parentRectTransform;

	RectTransform parentRectTransform 
	{
		get 
		{
			if (_parentRectTransform == null)
				_parentRectTransform = transform.parent.GetComponent<RectTransform> ();

			return _parentRectTransform;
		}
	}

	override public void CalculateLayoutInputVertical()
	{}


	override public void SetLayoutHorizontal ()
	{
		UpdateHeightWidth ();
	}

	override public void SetLayoutVertical ()
	{}

	void UpdateHeightWidth ()
	{
		base.rectTransform.sizeDelta = new Vector2 (preferredWidth, preferredHeight);

		RectTransform rectTransform = null;

		for (int i = 0; i < transform.childCount; i++) {
			rectTransform = transform.GetChild (i).GetComponent<RectTransform> ();
			rectTransform.sizeDelta = new Vector2 (parentRectTransform.rect.width, preferredHeight);
			// With a 300-wide parent and three children, this rect becomes 900 wide and the
			// children get x 0, 300 and 600.
			rectTransform.localPosition = new Vector3 (parentRectTransform.rect.width * i, 0.0f);
		}
	}

	override public float preferredWidth 
	{
		get
		{
			return parentRectTransform.rect.width * transform.childCount;
		}
	}

	override public float preferredHeight 
	{
		get
		{
			return parentRectTransform.rect.height;
		}
	}
}
