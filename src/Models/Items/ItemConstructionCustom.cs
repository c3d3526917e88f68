using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Fitting placed on a construction part (window, door, wall or floor object).
    /// </summary>
    public class ItemConstructionCustom : ItemBase
    {
        public string TemplatePrefab;
        public ConstructionCustomType ConstructionType;

        public ItemConstructionCustom(JSONObject json) : base(json)
        {
            TemplatePrefab = MyJsonHelper.GetStringField(json, "template_prefab", string.Empty);
            ConstructionType = MyJsonHelper.GetEnumField<ConstructionCustomType>(json, "construction_type");
        }
    }
}
