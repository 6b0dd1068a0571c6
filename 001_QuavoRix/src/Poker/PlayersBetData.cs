/*
 * Records each player's latest bet and running total in a scene-wide collection and announces
 * every bet. AddOrUpdateItem is the entry point: it updates or creates the player's entry, then
 * FireNewPlayerBet raises NewPlayerBet and queues a dealer message built from a localized bet-type
 * key. FireBettingRoundOver only relays the end of a round to subscribers such as
 * PlayerPotSeatComponent and PotsData.
 */
using UnityEngine;
using System;
using Logs;


namespace Poker
{
    [Serializable]
    public class PlayerBetData : UICollectionItemDataBase
    {
        public string username;

        public string lastBetType;
        public double lastBetAmount;
        public double totalBetAmount;

        public override string GetDumpString()
        {
            return string.Format("{0}. {1} | Last Bet: {2} {3} | Total Bet: {4}", index, username, lastBetType, lastBetAmount, totalBetAmount);
        }
    }

    public class PlayersBetData : UICollectionBase
    {
        public string lastBetPlayer = string.Empty;

        static PlayersBetData _instance;

        /// <summary>
        /// The first access finds the object with FindObjectOfType and caches it. While none
        /// exists, every access repeats the search and returns null.
        /// </summary>
        public static PlayersBetData instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<PlayersBetData>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Linear scan using GameStatics.CompareUsernames that returns the first match, or null if
        /// no entry matches.
        /// </summary>
        public PlayerBetData GetItem(string username)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (GameStatics.CompareUsernames(GetItem<PlayerBetData>(i).username, username))
                {
                    return (GetItem<PlayerBetData>(i));
                }
            }
            return null;
        }

        public void AddOrUpdateItem(string _username, Action<PlayerBetData> _act)
        {
            lastBetPlayer = _username;
            for (int i = 0; i < list.Count; i++)
            {
                // Matching here uses exact string Equals, not GameStatics.CompareUsernames as in
                // GetItem.
                if (((PlayerBetData)GetItem(i)).username.Equals(_username))
                {
                    UpdateItem(i, _act);
                    FireNewPlayerBet(_username, GetItem<PlayerBetData>(i));
                    return;
                }
            }

            // A new entry gets its username and the caller's changes before AddItem, so it is
            // already complete when it is added and announced.
            PlayerBetData d = new PlayerBetData() { username = _username };
            _act(d);
            AddItem(d);
            FireNewPlayerBet(_username, d);
        }

        public event Action<string, PlayerBetData> NewPlayerBet;

        /// <summary>
        /// Subscribers run before the dealer message is queued. The message arguments are the
        /// username, the localized bet type and the amount.
        /// </summary>
        public void FireNewPlayerBet(string username,PlayerBetData data)
        {
            if (NewPlayerBet != null)
                NewPlayerBet(username, data);
            var dm = DealerMessages.instance;
            if (dm != null)
            {
                var localizedKeyType = Localization.GetString(GetPlacedBetTypeKeyKorean(data.lastBetType));
                var moneyBetOn = string.Empty;
                // A zero or negative amount leaves the third argument empty, so a check shows the
                // name and the action with no number.
                if (data.lastBetAmount > 0)
                {
                    moneyBetOn = data.lastBetAmount.ToFormattedString();
                }
                dm.AddItem(new DealerMessageData()
                {
                    msgFormatKey = "x_does_y",
                    msgFormatFallback = "{0} {1} {2}",
                    msgArgsKey = new string[]
                    {
                        username,localizedKeyType,moneyBetOn
                    }
                });
            }
        }

        public event Action BettingRoundOver;

        public void FireBettingRoundOver()
        {
            if (BettingRoundOver != null)
                BettingRoundOver();
        }


        /// <summary>
        /// Maps a bet type name to its localization key. Any name not listed, such as "Raise", is
        /// returned unchanged and is then used as the key itself.
        /// </summary>
        public static string GetPlacedBetTypeKeyKorean(string placedBetType)
        {
            switch (placedBetType)
            {
                case "Ante":
                    placedBetType = "local_ante";
                    break;
                case "Check":
                    placedBetType = "check_btn";
                    break;
                case "Bet":
                    placedBetType = "bet_btn";
                    break;
                case "Call":
                    placedBetType = "call_btn";
                    break;
                case "AllIn":
                    placedBetType = "allin_btn";
                    break;
                case "Half":
                    placedBetType = "local_half";
                    break;
                case "Full":
                    placedBetType = "local_full";
                    break;
                case "Double":
                    placedBetType = "local_double";
                    break;
                case "Fold":
                    placedBetType = "fold_btn";
                    break;
            }
            return placedBetType;
        }
    }
}
