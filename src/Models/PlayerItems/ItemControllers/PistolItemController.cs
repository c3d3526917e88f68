/*
 * Pistol variant of the fire-weapon controller: after the base selection it renames the spawned
 * weapon "gun", and reload plays the reload animation and passes 1.5 to
 * GunController.ReloadWeapon.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.MainManagers.EventBus;
using Assets.Scripts.Controllers.World.Base;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    public class PistolItemController : FireWeaponController
    {
        #region Methods

        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            base.OnItemWasSelected(itemHolder);

            HandsController.InstantiatedWeapon.name = "gun";
        }

        public override void ReloadClicked()
        {
            base.ReloadClicked();

            HandsController.SetAnimation(HandsAnimationType.Reload);
            GunController.ReloadWeapon(1.5f);
        }

        #endregion
    }
}
