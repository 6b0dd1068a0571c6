/*
 * Keeps the table's pots as a list of PotData amounts, plus three observable totals. UpdatePots
 * replaces the list and AddToLastPot grows its last entry. Both then recompute mainPotAmount and
 * send the sum of all pots through UpdatePotChips. totalPotAmount is set from outside, and each
 * change makes roundPotAmount its excess over lastPotAmount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Poker
{
    public class PotData : UICollectionItemDataBase
    {
        public double amount;
        public override string GetDumpString()
        {
            return string.Format("{0}. {1}", index, amount);
        }
    }

    /// <summary>
    /// Holds the list of pot amounts and derives the main amount from it; the table's events set the total, and
    /// the current-round amount follows the total.
    /// </summary>
    public class PotsData : UICollectionBase
    {
        /// <summary>
        /// Raised only through ChipsAddToPot, which passes the caller's index and item on
        /// unchanged.
        /// </summary>
        public event Action<int, UICollectionItemDataBase> ChipsAddedToPot;
        private static PotsData _instance;



        public uNumber totalPotAmount;
        public uNumber mainPotAmount;
        public uNumber roundPotAmount;

        /// <summary>
        /// The total pot when the last betting round ended. roundPotAmount is measured from it, and
        /// a total of 0 resets it.
        /// </summary>
        public double lastPotAmount;

        public static PotsData instance
        {
            get
            {
                if (_instance == null)
                {
                     _instance = GameObject.FindObjectOfType<PotsData>();
                }
                return _instance;
            }
        }

        void OnEnable()
        {
            // The totals are zeroed before the ValueChanged handler is attached, so this reset
            // does not run TotalPotAmount_ValueChanged.
            mainPotAmount.Value = 0;
            totalPotAmount.Value = 0;
            roundPotAmount.Value = 0;

            if (PlayersBetData.instance != null)
            {
                PlayersBetData.instance.BettingRoundOver += OnBettingRoundOver;
            }

            totalPotAmount.ValueChanged += TotalPotAmount_ValueChanged;
        }
        void OnDisable()
        {
            if (PlayersBetData.instance != null)
            {
                PlayersBetData.instance.BettingRoundOver -= OnBettingRoundOver;
            }

            totalPotAmount.ValueChanged -= TotalPotAmount_ValueChanged;
        }

        public void UpdatePots(double[] potsAmount)
        {
            List<UICollectionItemDataBase> pots = new List<UICollectionItemDataBase>();
            // A null or empty array clears the list, so the main pot becomes 0 and UpdatePotChips
            // reports 0.
            if (potsAmount != null && potsAmount.Length > 0)
            {
                for (int i = 0; i < potsAmount.Length; i++)
                {
                    pots.Add(new PotData() { amount = potsAmount[i] });
                }
            }

            if (pots.Count > 0)
            {
                UpdateList(pots);
            }
            else
            {
                ClearList();
            }

            UpdatetPotAmounts();
        }

        public void AddToLastPot(double amount)
        {
            // If there are no pots yet, an empty one is created to take the amount. For example,
            // pots of 300 and 120 plus 30 become 300 and 150: the main pot is 150 and 450 is sent.
            if (GetItemsCount() <= 0)
            {
                AddItem(new PotData());
            }
            UpdateItem<PotData>(GetItemsCount() - 1, d => 
            {
                d.amount += amount;
            });

            UpdatetPotAmounts();
        }

        /// <summary>
        /// Records the current total as the baseline, so the next round starts counting from zero.
        /// </summary>
        void OnBettingRoundOver()
        {
            roundPotAmount.Value = 0;
            lastPotAmount = totalPotAmount.Value;
        }

        /// <summary>
        /// Receives the sum of all pot entries. This can differ from totalPotAmount, which this
        /// class never sets from the list.
        /// </summary>
        public event Action<double> UpdatePotChips;

        private void UpdatetPotAmounts()
        {
            // possiblePotAmount is overwritten on each pass, so mainPotAmount becomes the last
            // entry and is 0 when the list is empty. For example, [300, 120] gives main 120.
            double possiblePotAmount = 0;
            double totalPot = 0;
            for (int i = 0; i < list.Count; i++)
            {
                possiblePotAmount = GetItem<PotData>(i).amount;
                totalPot += possiblePotAmount;
            }
            mainPotAmount.Value = possiblePotAmount;
            if (UpdatePotChips != null)
            {
                UpdatePotChips(totalPot);
            }
        }

        public void ChipsAddToPot(int index,UICollectionItemDataBase data)
        {
            if (ChipsAddedToPot != null)
            {
                ChipsAddedToPot(index, data);
            }
        }

        private void TotalPotAmount_ValueChanged()
        {
            // A total of 0 drops the baseline and leaves roundPotAmount as it was. Otherwise, with
            // lastPotAmount 400 and a new total of 550, roundPotAmount becomes 150.
            if(totalPotAmount.Value == 0)
            {
                lastPotAmount = 0;
            }
            else
            {
                roundPotAmount.Value = totalPotAmount.Value - lastPotAmount;
            }
        }
    }
}
