using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// Holder of a firearm; AmmoAmount is the number of rounds loaded.
    /// </summary>
    public class FireWeaponItemHolder : ItemHolder
    {
        public int AmmoAmount { get; set; }

        public FireWeaponItemHolder(ItemBase item, int amount, float condition = 1f) : base(item, amount, condition)
        {
        }

        public override ItemHolderSaveModel GetModel()
        {
            var model = base.GetModel();
            model.AmmoAmount = AmmoAmount;
            return model;
        }
    }
}
