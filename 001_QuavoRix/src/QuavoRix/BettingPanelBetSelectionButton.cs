/*
 * Toggles one bet option's selection on click and keeps it in step with the betting panel, which
 * tracks one selected bet. While this option is selected, tempBetAmt mirrors the panel's selected
 * bet amount; at all other times it is zero. The amount-change handler is subscribed on enable and
 * removed on disable. Disabling the option while it is the panel's selected bet clears that
 * selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace QuavoRix
{
    public class BettingPanelBetSelectionButton : MonoBehaviour, IPointerClickHandler
    {
        public GameSession session;
        public BettingPanel bettingPanel;
        public BetListItem betItem;

        /// <summary>
        /// Equals the panel's selected bet amount while this option is selected, and zero otherwise
        /// or right after enable.
        /// </summary>
        public uNumber tempBetAmt;

        private void OnEnable()
        {
            if (session)
                session.bettingPanel.selectedBetAmount.ValueChanged += OnSelectedAmtChanged;

            tempBetAmt.Value = 0;
        }

        void Update()
        {
            if (betItem.isSelected.Value && bettingPanel.selectedBet != null && bettingPanel.selectedBet != betItem)
            {
            }
        }

        private void OnDisable()
        {
            if (bettingPanel.selectedBet == betItem)
            {
                bettingPanel.SetSelectedBet(null);
            }

            if (session)
                session.bettingPanel.selectedBetAmount.ValueChanged -= OnSelectedAmtChanged;
        }

        private void OnSelectedAmtChanged()
        {
            if (betItem.isSelected.Value)
            {
                tempBetAmt.Value = session.bettingPanel.selectedBetAmount.Value;
            }
            else
            {
                tempBetAmt.Value = 0;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (betItem.isSelected.Value)
            {
                betItem.Deselect();
                bettingPanel.SetSelectedBet(null);
            }
            else
            {
                // The panel's current bet is deselected before this one is selected, so clicks
                // through this button leave only one option selected.
                if(bettingPanel.selectedBet != null)
                    bettingPanel.selectedBet.Deselect();
                
                bettingPanel.SetSelectedBet(null);

                betItem.Select();
                bettingPanel.SetSelectedBet(betItem);
            }
        }
    }
}
