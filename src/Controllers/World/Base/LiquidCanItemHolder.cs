using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.SaveModels;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// Holder of a fluid can; FluidAmount is at most the can's CanVolume.
    /// </summary>
    public class LiquidCanItemHolder : ItemHolder
    {
        public float FluidAmount { get; set; }

        public LiquidCanItemHolder(ItemBase item, int amount, float condition = 1f) : base(item, amount, condition)
        {
        }

        public override ItemHolderSaveModel GetModel()
        {
            var model = base.GetModel();
            model.FluidAmount = FluidAmount;
            return model;
        }
    }
}
