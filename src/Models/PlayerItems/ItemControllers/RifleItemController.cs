/*
 * Rifle variant of the fire-weapon controller; reload plays the reload animation and passes 3 to
 * GunController.ReloadWeapon, twice the pistol's value.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class RifleItemController : FireWeaponController
    {
        #region Methods

        public override void ReloadClicked()
        {
            base.ReloadClicked();

            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(3f);
        }

        #endregion
    }
}
