/*
 * Decides which game items pass the lobby's money-type and game-type switches. Any relevant switch
 * change calls Filter on the base collection view, which re-evaluates FilterItem for each item.
 * FilterItem returns true when an item fails either test.
 */
using UnityEngine;

namespace QuavoRix
{
    public class GamesFilter : UICollectionViewFiterMethod
    {
        public UISwitch allSwitch;
        public UISwitch cashSwitch;
        public UISwitch chipSwitch;
        public UISwitch gameType1;
        public UISwitch gameType2;

        void OnEnable()
        {
            allSwitch.SwitchedOn += FilterView;
            cashSwitch.SwitchedOn += FilterView;
            chipSwitch.SwitchedOn += FilterView;
            gameType1.SwitchedOn += FilterView;
            gameType2.SwitchedOn += FilterView;
            // The game-type switches also trigger on switching off, because turning both off
            // removes the type restriction.
            gameType1.SwitchedOff += FilterView;
            gameType2.SwitchedOff += FilterView;
        }

        void OnDisable()
        {
            allSwitch.SwitchedOn -= FilterView;
            cashSwitch.SwitchedOn -= FilterView;
            chipSwitch.SwitchedOn -= FilterView;
            gameType1.SwitchedOn -= FilterView;
            gameType2.SwitchedOn -= FilterView;
            gameType1.SwitchedOff -= FilterView;
            gameType2.SwitchedOff -= FilterView;
        }

        public void FilterView()
        {
            Filter();
        }
    
        public override bool FilterItem(UICollectionItemDataBase data, UICollectionItemViewBase view)
        {
            // Throws if the collection holds data that is not GameItemData.
            var gameItemData = (GameItemData)data;
            var moneyFilter = allSwitch.isOn || 
                              (cashSwitch.isOn && GameStatics.MoneyType.IsCashType(gameItemData.moneyType)) 
                              || (chipSwitch.isOn && GameStatics.MoneyType.IsChipType(gameItemData.moneyType));
            // If neither type switch is on, every type passes. For example, with gameType1 on and
            // gameType2 off, an item of type 1 fails, so the method returns true.
            var gameTypeFilter = (!gameType1.isOn && !gameType2.isOn) 
                                 || (gameType1.isOn && gameItemData.gameType == 0) 
                                 || (gameType2.isOn && gameItemData.gameType == 1);

            return !moneyFilter || !gameTypeFilter;
        }
    }
}
