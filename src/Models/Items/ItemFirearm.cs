/*
 * Firearm model that reads ammo, range and sound keys after the base keys. ItemHolderFactory gives
 * it a FireWeaponItemHolder, which is where the current ammo count is kept and saved.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Firearm; Ammo is the item name of its rounds.
    /// </summary>
    public class ItemFirearm : ItemHandy
    {
        public WeaponCategory Category;
        public string Ammo;
        /// <summary>
        /// Falls back to 0 when max_ammo is missing.
        /// </summary>
        public int MaxAmmo;
        public float ShootRange;

        public string ShotSound;
        public string EmptySound;
        public string ReloadSound;

        public ItemFirearm(JSONObject json) : base(json)
        {
            // No default is passed, unlike the other keys.
            Category = MyJsonHelper.GetEnumField<WeaponCategory>(json, "category");
            Ammo = MyJsonHelper.GetStringField(json, "ammo", string.Empty);
            MaxAmmo = MyJsonHelper.GetIntField(json, "max_ammo", 0);
            ShootRange = MyJsonHelper.GetFloatField(json, "shoot_range", 0.0f);
            ShotSound = MyJsonHelper.GetStringField(json, "shot_sound", string.Empty);
            EmptySound = MyJsonHelper.GetStringField(json, "empty_sound", string.Empty);
            ReloadSound = MyJsonHelper.GetStringField(json, "reload_sound", string.Empty);
        }
    }
}
