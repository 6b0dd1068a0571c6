#if !OnDemiurge
using Demiurgic.UnityEngine;
#endif
using UnityEngine;

namespace QuavoRix
{
    public class BetResultItemView : UICollectionItemViewBase
    {
        public BetView2 betView;
        public uNumber maxBetAmount;
        public uNumber payoutMultiplier;
        public uNumber totalWinAmount;
        public uString nickname;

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
            BetListItemData d = (BetListItemData)data;
            betView.betBall = d.betBall;
            if (d.betType2 == BetType.None)
            {
                betView.betTypes = new[] { d.betType1 };
            }
            else
            {
                betView.betTypes = new[] { d.betType1, d.betType2 };
            }
            betView.betAmount.Value = d.betAmount;
            betView.winAmount.Value = d.winAmount;
            betView.betResult.value = d.betResult;

            totalWinAmount.Value = d.totalWinAmount;
            payoutMultiplier.Value = d.payoutMultiplier;
            nickname.Value = d.nickname;
        }
    }
}
