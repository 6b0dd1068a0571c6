/*
 * A compact bet row that hands one BetView2 the ball, its bet types, amounts and result. Like
 * BetListItem, it fills on enable and again on each language change.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix
{
    public class BetListItem2 : UICollectionItemViewBase
    {
        public BetView2 betView;

        private void OnEnable()
        {
            base.OnEnable();
            Localization.CurrentLanguageUpdated += Populate;
            Populate();
        }

        private void OnDisable()
        {
            Localization.CurrentLanguageUpdated -= Populate;
        }

        protected override void PopulateData()
        {
            BetListItemData bd = (BetListItemData)data;
            betView.betBall = bd.betBall;
            // A second type of None is left out, so the view gets a one-element array rather than
            // a None entry.
            if(bd.betType2 == BetType.None)
            {
                betView.betTypes = new BetType[1] { bd.betType1 };
            }
            else
            {
                betView.betTypes = new BetType[2] { bd.betType1, bd.betType2 };
            }
            
            betView.betAmount.Value = bd.betAmount;
            betView.winAmount.Value = bd.winAmount;
            betView.betResult.value = bd.betResult;
        }

        public void SetActiveOnBetAmount()
        {
            if (data == null)
            {
                gameObject.SetActive(false);
                return;
            }

            BetListItemData bd = (BetListItemData)data;
            // The row is hidden when there is no data or the bet amount is zero or less.
            gameObject.SetActive(bd.betAmount > 0);
        }
    }
}
