/*
 * Clothing model that also reads the wear point the item goes on.
 */
using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    public class ItemClothing : ItemBase
    {
        public WearPoint WearPointType;

        public ItemClothing(JSONObject json) : base(json)
        {
            // A missing key gives WearPoint.None.
            WearPointType = MyJsonHelper.GetEnumField(json, "wear_point", WearPoint.None);
        }
    }
}
