using Assets.Scripts.Models.Items;

namespace Assets.Scripts.UI.GameUi.HUD
{
    /// <summary>
    /// Ammo counter of the weapon HUD: rounds in the weapon and in the bag.
    /// </summary>
    public class UiAmmoWidget : UiBaseWidget
    {
        public UILabel AmmoLabel;

        protected override void OnInitialize()
        {
            GameManager.LevelManager.Player.PlayerEquipmentController.OnAmmoChange += OnAmmoChange;
        }

        private void OnAmmoChange(ItemFirearm weapon, int inWeapon, int inBag, ItemAmmo ammo)
        {
            AmmoLabel.text = inWeapon + " / " + inBag;
        }
    }
}
