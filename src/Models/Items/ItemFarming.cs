/*
 * Farming model that reads nothing beyond what ItemGroundPlaced reads.
 */
namespace Assets.Scripts.Models.Items
{
    public class ItemFarming : ItemGroundPlaced
    {
        public ItemFarming(JSONObject json) : base(json)
        {
        }
    }
}
