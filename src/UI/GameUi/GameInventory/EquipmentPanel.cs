/*
 * Binds four equipment slot views to the player's equipment inventory. Slot indexes 0 to 3 go to
 * hat, vest, pants and boots, each with the wear point head, body, legs or feet, so each view only
 * accepts clothing for that point. Each view is initialized before its slot and wear point are
 * set, and is then drawn once. UpdateEquipmentView redraws all four from their slots when the
 * equipment changes elsewhere.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.Characters.PlayerControllers;
using Assets.Scripts.UI.UiBaseControllers;

namespace Assets.Scripts.UI.GameUi.GameInventory {
    public class EquipmentPanel : UiBasePanelView {
        public EquipmentSlotViewController HatSlotView;
        public EquipmentSlotViewController VestSlotView;
        public EquipmentSlotViewController PantsSlotView;
        public EquipmentSlotViewController BootsSlotView;

        public DropPlaceController DropPlace;

        protected override void OnInitialize() {
            DropPlace.Init(GameManager);
            var player = GameManager.LevelManager.Player;
            // The equipment inventory must hold at least four slots, since indexes 0 to 3 are read
            // below.
            var equipmentInventory = player.InventoryController.PlayerInventory.EquipmentInventory;

            HatSlotView.Initialize(GameManager);
            HatSlotView.SetInventorySlot(equipmentInventory.Slots[0]);
            HatSlotView.WearPoint = Models.Items.WearPoint.Head;
            HatSlotView.UpdateView();

            VestSlotView.Initialize(GameManager);
            VestSlotView.SetInventorySlot(equipmentInventory.Slots[1]);
            VestSlotView.WearPoint = Models.Items.WearPoint.Body;
            VestSlotView.UpdateView();

            PantsSlotView.Initialize(GameManager);
            PantsSlotView.SetInventorySlot(equipmentInventory.Slots[2]);
            PantsSlotView.WearPoint = Models.Items.WearPoint.Legs;
            PantsSlotView.UpdateView();

            BootsSlotView.Initialize(GameManager);
            BootsSlotView.SetInventorySlot(equipmentInventory.Slots[3]);
            BootsSlotView.WearPoint = Models.Items.WearPoint.Feet;
            BootsSlotView.UpdateView();
        }

        /// <summary>
        /// Only redraws; the slot bindings and wear points set in OnInitialize stay as they are.
        /// </summary>
        public void UpdateEquipmentView() {
            HatSlotView.UpdateView();
            VestSlotView.UpdateView();
            PantsSlotView.UpdateView();
            BootsSlotView.UpdateView();
        }
    }
}
