using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Plan of a base building; BaseBuilding is its key in the BaseBuildings reference.
    /// </summary>
    public class ItemConstructionPlan : ItemBase
    {
        public string BaseBuilding;

        public ItemConstructionPlan(JSONObject json) : base(json)
        {
            BaseBuilding = MyJsonHelper.GetStringField(json, "base_building", string.Empty);
        }
    }
}
