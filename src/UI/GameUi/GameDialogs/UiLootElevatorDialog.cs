/*
 * Shows the ticket price of each elevator crate type and reports the player's choice through
 * OnSelectLootType. Prices are read from ElevatorLootController once, when the dialog initializes,
 * and the labels are not refreshed afterwards. Picking a type does not close the dialog; only the
 * close button does, and the subscriber decides what happens next.
 */
using System;
using Assets.Scripts.Controllers.World.Loot;
using Assets.Scripts.UI.UiBaseControllers;
using UnityEngine;

namespace Assets.Scripts.UI.GameUi.GameDialogs
{
    /// <summary>
    /// Dialog of the loot elevator: one button per crate type, priced in tickets.
    /// </summary>
    public class UiLootElevatorDialog : UiBaseDialogView
    {
        public GameObject StandartButton;
        public GameObject PremiumButton;
        public GameObject ExclusiveButton;
        public GameObject CloseButton;
        public UILabel StandartPriceLabel;
        public UILabel PremiumPriceLabel;
        public UILabel ExclusivePriceLabel;

        public Action<ElevatorLootType> OnSelectLootType;

        protected override void OnInitialize()
        {
            StandartPriceLabel.text = ElevatorLootController.GetPriceForLootType(ElevatorLootType.Standart).ToString();
            PremiumPriceLabel.text = ElevatorLootController.GetPriceForLootType(ElevatorLootType.Premium).ToString();
            ExclusivePriceLabel.text = ElevatorLootController.GetPriceForLootType(ElevatorLootType.Exclusive).ToString();

            UIEventListener.Get(StandartButton).onClick += go => SelectLootType(ElevatorLootType.Standart);
            UIEventListener.Get(PremiumButton).onClick += go => SelectLootType(ElevatorLootType.Premium);
            UIEventListener.Get(ExclusiveButton).onClick += go => SelectLootType(ElevatorLootType.Exclusive);
            UIEventListener.Get(CloseButton).onClick += go => Close();
        }

        private void SelectLootType(ElevatorLootType lootType)
        {
            // With no subscriber, a click does nothing.
            if (OnSelectLootType != null)
            {
                OnSelectLootType(lootType);
            }
        }
    }
}
