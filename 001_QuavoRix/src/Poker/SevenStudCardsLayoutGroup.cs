/*
 * Lays out card children in a row, offsetting each by a spacing taken from the array for the
 * current State. SetLayoutHorizontal finds a starting x from the child alignment, with folded
 * hands forced to the left. It then places each child by adding that child's spacing to x.
 * SetLayoutVertical puts every child at y 0 and then clears activeChildren, so it has to run after
 * the horizontal pass, which is the order Unity's layout rebuild uses.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Poker
{
    /// <summary>
    /// 7 cards layout for Seven Card Stud
    /// </summary>
    public class SevenStudCardsLayoutGroup : CardsLayoutGroup
    {
        /// <summary>
        /// Each entry is the gap before the card at the same index, so entry 0 offsets the first
        /// card from the starting x.
        /// </summary>
        public float[] foldedSpacings = new float[7];
        public float[] closedSpacings = new float[7];
        public float[] openedSpacings = new float[7];

        public override void SetLayoutHorizontal()
        {
            // default
            base.SetLayoutHorizontal();

            TextAnchor cAnchor = childAlignment;
            if (this.state == State.Folded)
            {
                cAnchor = TextAnchor.MiddleLeft;
            }
            // get start of pos x
            float x = 0f;
            // The total width is all spacings plus the last child's width. For example, spacings
            // 0, 30, 30 and cards 100 wide give 160. In a rect 400 wide, right alignment starts at
            // 240 and center alignment at 120.
            if (cAnchor == TextAnchor.LowerCenter
                || cAnchor == TextAnchor.MiddleCenter
                || cAnchor == TextAnchor.UpperCenter
                || cAnchor == TextAnchor.LowerRight
                || cAnchor == TextAnchor.MiddleRight
                || cAnchor == TextAnchor.UpperRight
                )
            {
                // sum all spacings
                float total_width = 0f;
                for (int i = 0; i < this.activeChildren.Count; i++)
                {
                    total_width += this.GetSpacing(i);
                    if (i == this.activeChildren.Count - 1)
                    {
                        total_width += activeChildren[i].rect.width;
                    }
                }
                // get end x
                x = rectTransform.rect.width - total_width;
                if (cAnchor == TextAnchor.LowerCenter
                    || cAnchor == TextAnchor.MiddleCenter
                    || cAnchor == TextAnchor.UpperCenter
                    )
                {
                    x /= 2f;
                }
            }

            // set child pos
            for (int i = 0; i < this.activeChildren.Count; i++)
            {
                x += this.GetSpacing(i);
                SetChildAlongAxis(activeChildren[i], 0, x);
            }
        }

        public override void SetLayoutVertical()
        {
            // default
            for (int i = 0; i < this.activeChildren.Count; i++)
            {
                SetChildAlongAxis(activeChildren[i], 1, 0f);
            }
            // clear cache list
            this.activeChildren.Clear();
        }

        /// <summary>
        /// An index the current state's array has no item for, or any other state, gives 0. That
        /// card then sits at the same x as the previous one.
        /// </summary>
        public virtual float GetSpacing(int i)
        {
            switch(state)
            {
                case State.Folded:
                    if (this.foldedSpacings.HasItem(i))
                        return this.foldedSpacings[i];
                    break;

                case State.Closed:
                    if (this.closedSpacings.HasItem(i))
                        return this.closedSpacings[i];
                    break;

                case State.Opened:
                    if (this.openedSpacings.HasItem(i))
                        return this.openedSpacings[i];
                    break;
            }
            return 0f;
        }

        /// <summary>
        /// Makes the protected SetDirty callable from outside, so a rebuild can be requested after
        /// changing state or spacings.
        /// </summary>
        public void SetLayoutDirty()
        {
            this.SetDirty();
        }
    }
}
