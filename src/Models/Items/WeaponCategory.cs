/*
 * Classes weapons as pistol or rifle; None comes last, with value 2.
 */
namespace Assets.Scripts.Models.Items
{
    public enum WeaponCategory
    {
        Pistol,
        Rifle,
        None
    }
}
