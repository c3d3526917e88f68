namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Firearm; Ammo is the item name of its rounds.
    /// </summary>
    public class ItemFirearm : ItemHandy
    {
        public WeaponCategory Category;
        public string Ammo;
        public int MaxAmmo;
        public float ShootRange;

        public string ShotSound;
        public string EmptySound;
        public string ReloadSound;
    }
}
