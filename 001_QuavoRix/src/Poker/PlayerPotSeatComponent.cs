/*
 * Shows the chips a seated player has bet in the current betting round, driven by PlayersBetData
 * events. OnEnable subscribes to new bets and round ends, then seeds the chips from the bets
 * already stored, and OnDisable unsubscribes. Only bets whose username passes CompareUsername
 * affect this seat. Bets accumulate in totalRoundBetAmount until a round ends.
 */
using UnityEngine;


namespace Poker
{
    public class PlayerPotSeatComponent : SeatComponent
    {
        public PlayerBetChips playerBetChips;

        /// <summary>
        /// Running sum of this seat's bets since the last round end; OnBettingRoundOver sets it
        /// back to 0.
        /// </summary>
        public uNumber totalRoundBetAmount;

        public override GameStatics.GameType gameType { get { return GameStatics.GameType.Undefined; } }

        public void OnEnable()
        {
            if (PlayersBetData.instance != null)
            {
                PlayersBetData.instance.NewPlayerBet += OnPlayerBet;
                PlayersBetData.instance.BettingRoundOver += OnBettingRoundOver;
            }
            UpdateComponent();
            OnPlayerBet(string.Empty, null);
        }

        public void OnDisable()
        {
            if (PlayersBetData.instance != null)
            {
                PlayersBetData.instance.NewPlayerBet -= OnPlayerBet;
                PlayersBetData.instance.BettingRoundOver -= OnBettingRoundOver;
            }
        }

        void UpdateComponent()
        {
            bool hasData = false;
            // Every stored bet that matches this seat adds its last amount to the chips; if none
            // matches, the chips are cleared.
            PlayersBetData.instance.IterateAllItems<PlayerBetData>(d => {
                if (d != null)
                {
                    if (CompareUsername(d.username))
                    {
                        playerBetChips.AddChips(d.lastBetAmount, playerBetChips.transform.position);
                        hasData = true;
                    }
                }
            });
            if (!hasData)
            {
                playerBetChips.ClearChips();
            }
        }

        void OnPlayerBet(string userName, PlayerBetData betData)
        {
            if (CompareUsername(userName))
            {
                // The cumulative total is passed on, not the single bet: bets of 50 and then 100
                // pass 50 and then 150.
                totalRoundBetAmount.Value += betData.lastBetAmount;
                playerBetChips.AddChips(totalRoundBetAmount.Value, seat.transform.parent.position);
            }
        }
        void OnBettingRoundOver()
        {
            // The round total is reset first; inactive chips are not moved.
            totalRoundBetAmount.Value = 0;
            if (!playerBetChips.gameObject.activeInHierarchy)
            {
                return;
            }
            playerBetChips.MoveChipsToTarget();
        }
    }

}
