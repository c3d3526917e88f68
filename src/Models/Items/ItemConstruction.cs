using Assets.Scripts.Tools.WorkWithFiles;

namespace Assets.Scripts.Models.Items
{
    /// <summary>
    /// Construction block: TemplatePrefab is the preview, Prefab the built part.
    /// </summary>
    public class ItemConstruction : ItemBase
    {
        public string TemplatePrefab;
        public ConstructionObjectType ConstructionType;

        public ItemConstruction(JSONObject json) : base(json)
        {
            TemplatePrefab = MyJsonHelper.GetStringField(json, "template_prefab", string.Empty);
            ConstructionType = MyJsonHelper.GetEnumField<ConstructionObjectType>(json, "construction_type");
        }
    }
}
