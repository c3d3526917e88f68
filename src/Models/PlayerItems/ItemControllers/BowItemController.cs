using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World.Base;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Models.PlayerItems.ItemControllers
{
    /// <summary>
    /// Hand controller of the bow.
    /// </summary>
    public class BowItemController : BaseItemController
    {
        protected override void OnItemWasSelected(ItemHolder itemHolder)
        {
            HandsController.InstantiatedWeapon = GameResourcesManager.InstantiateFromReferenceScaleSaving(
                (itemHolder.Item as ItemHandy).InHandPrefab, HandsController.WeaponPlacer);
            HandsController.SetAnimation(HandsAnimationType.Idle);
        }

        public override void AttackClicked()
        {
            throw new System.NotImplementedException();
        }
    }
}
