/*
 * Lets an object take a hit from an item with a damage coefficient, report its material and
 * health, and reset its maximum health.
 */
using Assets.Scripts.Models.Items;

namespace Assets.Scripts.Controllers.World.Base
{
    public enum MaterialType
    {
        None,
        Wood,
        Stone,
        Meat,
        Iron
    }

    public interface IHitable
    {
        void Hit(ItemBase item, float damageCoeff);
        MaterialType GetMaterialType();
        void SetMaxHp(float newHp);
        float GetMaxHp();
        float GetHp();
        bool NeedShowDamage();
    }
}
