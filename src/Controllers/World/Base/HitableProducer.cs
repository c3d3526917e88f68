using System.Collections.Generic;
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    /// <summary>
    /// A world object that gives items when hit. It has no hit points of its own.
    /// </summary>
    public abstract class HitableProducer : BaseWorldObject, IHitable, IProducer
    {
        public abstract List<KeyValuePair<ItemBase, int>> Products { get; set; }
        public abstract int ProductSize { get; set; }

        public abstract void Hit(ItemBase item, float damageCoeff);
        public abstract MaterialType GetMaterialType();
        public abstract ItemHolder Produce(KeyValuePair<ItemBase, int> item, int idx, int count);

        public void SetMaxHp(float newHp)
        {
        }

        public float GetMaxHp()
        {
            return 0;
        }

        public float GetHp()
        {
            return 0;
        }

        public bool NeedShowDamage()
        {
            return false;
        }
    }
}
