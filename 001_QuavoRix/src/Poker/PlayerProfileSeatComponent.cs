/*
 * Opens the player profile panel for this seat's username when either the Unity Button or the
 * UIButton is clicked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace Poker
{
    public class PlayerProfileSeatComponent : SeatComponent
    {
        public Button profileBtn;
        public UIButton profileUiBtn;
        public override GameStatics.GameType gameType { get { return GameStatics.GameType.Undefined; } }

        /// <summary>
        /// Either button may be unassigned, so each is wired only when set; OnDisable removes the
        /// same handler, so re-enabling never adds a second listener.
        /// </summary>
        void OnEnable()
        {
            if (profileUiBtn)
              profileUiBtn.Clicked += ProfileBtnClicked;
            if (profileBtn)
                profileBtn.onClick.AddListener(ProfileBtnClicked);
        }

        void OnDisable()
        {
            if (profileUiBtn)
                profileUiBtn.Clicked -= ProfileBtnClicked;
            if (profileBtn)
                profileBtn.onClick.RemoveListener(ProfileBtnClicked);
        }

        void ProfileBtnClicked()
        {
          
            PlayerProfilePanel.ShowStatic(username, 0);
        }
    

    }
}
