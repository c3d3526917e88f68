/*
 * Bow model that reads only the keys its base classes read.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemBow : ItemHandy
    {
        public ItemBow(JSONObject json) : base(json)
        {
        }
    }
}
