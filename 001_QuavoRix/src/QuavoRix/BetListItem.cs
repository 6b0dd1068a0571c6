/*
 * Shows one bet row from a BetListItemData: user name and flag, the ball with each of its two bet
 * types, amounts, payout and highlight nickname. The row fills itself when enabled and again on
 * every language change. Blocked rows cannot be selected.
 */
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

namespace QuavoRix
{
    public class BetListItem : UICollectionItemViewBase
    {
        public GameSession session;
        public uString username;
        public uImage userNatioanlityFlag;
        public BetView bet1;
        public BetView bet2;
        public uNumber betAmount;
        public uNumber maxBetAmount;
        public uNumber winAmount;
        public uNumber payoutMultiplier;
        public uBool isBlocked;

        //highlight
        public uString nickname;

        private void OnEnable()
        {
            base.OnEnable();
            // The handler is removed in OnDisable, so only enabled rows repopulate on a language
            // change.
            Localization.CurrentLanguageUpdated += Populate;
            Populate();
        }

        private void OnDisable()
        {
            Localization.CurrentLanguageUpdated -= Populate;
        }

        public override bool IsSelectable()
        {
            return !isBlocked.Value;
        }

        protected override void PopulateData()
        {
            BetListItemData bd = (BetListItemData)data;

            username.Value = bd.username;
            bet1.betBall = bd.betBall;
            bet1.betType = bd.betType1;
            bet2.betBall = bd.betBall;
            bet2.betType = bd.betType2;

            betAmount.Value = bd.betAmount;
            winAmount.Value = bd.winAmount;
            payoutMultiplier.Value = bd.payoutMultiplier;
            
            if(session != null && session.bettingPanel != null)
            {
                // The limit is the betting panel's unit bet times its per-category multiplier, for
                // example 10 × 5 = 50. Without a session or panel, the old value stays.
                maxBetAmount.Value = session.bettingPanel.unitBet.Value * session.bettingPanel.maxMultiplierPerCategory.Value;
            }
            isBlocked.Value = bd.isBlocked;
            userNatioanlityFlag.url = GameStatics.BaseURLFlags + bd.nationalityFlag;
            nickname.Value = bd.nickname;
        }

        public void SetActiveOnBetAmount()
        {
            if(data == null)
            {
                gameObject.SetActive(false);
                return;
            }

            BetListItemData bd = (BetListItemData)data;
            // Rows with no data or a bet amount of zero or less are hidden.
            gameObject.SetActive(bd.betAmount > 0);
        }
    }
}
