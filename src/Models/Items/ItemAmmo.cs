namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Rounds of a firearm; a shot hits with the ammo's DamagePoints.
    /// </summary>
    public class ItemAmmo : ItemBase
    {
        public ItemAmmo(JSONObject json) : base(json)
        {
        }
    }
}
